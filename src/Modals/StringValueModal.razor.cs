using Microsoft.AspNetCore.Components;

namespace Shared.Rcl.Modals;

/// <summary>
/// Asks for one string, such as the new name for a rename or a clone.
/// </summary>
public partial class StringValueModal
{
    private string _draft = "";

    [Parameter] public string Title { get; set; } = "";

    [Parameter] public string? Description { get; set; }

    [Parameter] public string? Label { get; set; }

    [Parameter] public string Value { get; set; } = "";

    [Parameter] public EventCallback<string> OnSubmit { get; set; }

    protected override Task OnOpenedAsync()
    {
        _draft = Value;
        return Task.CompletedTask;
    }

    public override Task SubmitAsync() => RunAndCloseAsync(() => OnSubmit.InvokeAsync(_draft));
}
