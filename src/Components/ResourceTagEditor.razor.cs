using Microsoft.AspNetCore.Components;
using RackPeek.Domain.Resources;
using RackPeek.Domain.UseCases.Tags;

namespace Shared.Rcl.Components;

/// <summary>
/// Shows a resource's tags, each removable, and a field to add one, through the tag use cases.
/// </summary>
public partial class ResourceTagEditor<TResource> where TResource : Resource
{
    [Inject] private IAddTagUseCase<TResource> AddTag { get; set; } = default!;
    [Inject] private IRemoveTagUseCase<TResource> RemoveTag { get; set; } = default!;

    private string _tag = string.Empty;

    /// <summary>
    /// A blank tag is ignored; the field is cleared only when the use case succeeds.
    /// </summary>
    protected override async Task AddAsync()
    {
        var tag = _tag.Trim();
        if (tag.Length > 0 && await RunAsync(() => AddTag.ExecuteAsync(Resource.Name, tag)))
            _tag = string.Empty;
    }

    private Task RemoveAsync(string tag) => RunAsync(() => RemoveTag.ExecuteAsync(Resource.Name, tag));
}
