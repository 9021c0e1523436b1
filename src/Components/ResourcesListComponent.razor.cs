using Microsoft.AspNetCore.Components;
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources;

namespace Shared.Rcl.Components;

/// <summary>
/// An add form over every resource of type TResource, each drawn by ItemTemplate, optionally in
/// groups keyed by GroupBy. The list is read again whenever the parameters are set.
/// </summary>
public partial class ResourcesListComponent<TResource> where TResource : Resource
{
    [Inject] private IResourceCollection Repo { get; set; } = default!;

    [Parameter] public string Title { get; set; } = string.Empty;

    [Parameter] public string TestId { get; set; } = "resources";

    [Parameter] public Func<TResource, string?>? GroupBy { get; set; }

    [Parameter] public bool ShouldGroup { get; set; }

    /// <summary>
    /// Raised with the new name after the add form creates a resource and the list is reloaded.
    /// </summary>
    [Parameter] public EventCallback<string> OnCreated { get; set; }

    [Parameter, EditorRequired] public RenderFragment<TResource> ItemTemplate { get; set; } = default!;

    private IReadOnlyList<TResource>? _resources;

    /// <summary>
    /// Runs on every render of the parent, so a delete the parent hears of drops out of the list.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        await Load();
    }

    private async Task Load()
    {
        _resources = await Repo.GetAllOfTypeAsync<TResource>();
    }

    private async Task HandleCreated(string name)
    {
        await Load();
        await OnCreated.InvokeAsync(name);
    }

    /// <summary>
    /// Groups ordered by key ignoring case, with the group of a null key last.
    /// </summary>
    private IEnumerable<IGrouping<string?, TResource>> Groups()
    {
        return _resources!
            .GroupBy(GroupBy!)
            .OrderBy(g => g.Key is null)
            .ThenBy(g => g.Key, StringComparer.OrdinalIgnoreCase);
    }
}
