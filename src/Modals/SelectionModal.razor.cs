using Microsoft.AspNetCore.Components;
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources;

namespace Shared.Rcl.Modals;

/// <summary>
/// Picks the name of one resource of type TResource, loaded each time the modal opens and
/// prefilled with Value. Accept runs OnAccept with the chosen name.
/// </summary>
public partial class SelectionModal<TResource> where TResource : Resource
{
    private List<string> _names = [];
    private string? _selected;

    [Inject] private IResourceCollection Resources { get; set; } = null!;

    [Parameter] public string Title { get; set; } = "Select";

    [Parameter] public string? Value { get; set; }

    [Parameter] public EventCallback<string> OnAccept { get; set; }

    protected override async Task OnOpenedAsync()
    {
        _names = (await Resources.GetAllOfTypeAsync<TResource>()).Select(r => r.Name).ToList();
        _selected = _names.FirstOrDefault(n => string.Equals(n, Value, StringComparison.OrdinalIgnoreCase))
                    ?? _names.FirstOrDefault();
    }

    public override Task SubmitAsync() =>
        _selected is { } name ? RunAndCloseAsync(() => OnAccept.InvokeAsync(name)) : Task.CompletedTask;
}
