using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using RackPeek.Domain.Resources;
using RackPeek.Domain.UseCases.Tags;

namespace Shared.Rcl.Components;

/// <summary>
/// Shows a resource's tags, each removable, and a field to add one, through the tag use cases.
/// The resource held is the stored object, so a change shows on the next render.
/// </summary>
public partial class ResourceTagEditor<TResource> where TResource : Resource
{
    [Parameter, EditorRequired]
    public TResource Resource { get; set; } = default!;

    [Parameter]
    public string TestIdPrefix { get; set; } = "resource";

    [Inject] private IAddTagUseCase<TResource> AddTag { get; set; } = default!;
    [Inject] private IRemoveTagUseCase<TResource> RemoveTag { get; set; } = default!;

    private string _tag = string.Empty;
    private string? _error;

    private async Task OnKeyDown(KeyboardEventArgs e)
    {
        if (e.Key == "Enter")
            await AddAsync();
    }

    /// <summary>
    /// A blank tag is ignored; the field is cleared only when the use case succeeds.
    /// </summary>
    private async Task AddAsync()
    {
        _error = null;
        var tag = _tag.Trim();
        if (tag.Length == 0)
            return;

        try
        {
            await AddTag.ExecuteAsync(Resource.Name, tag);
            _tag = string.Empty;
        }
        catch (Exception ex)
        {
            _error = ex.Message;
        }
    }

    private async Task RemoveAsync(string tag)
    {
        _error = null;
        try
        {
            await RemoveTag.ExecuteAsync(Resource.Name, tag);
        }
        catch (Exception ex)
        {
            _error = ex.Message;
        }
    }
}
