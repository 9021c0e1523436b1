using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using RackPeek.Domain.Resources;
using RackPeek.Domain.UseCases.Labels;

namespace Shared.Rcl.Components;

/// <summary>
/// Shows a resource's key=value labels, each removable, and a key and a value field to add
/// one, through the label use cases. The resource held is the stored object, so a change shows
/// on the next render.
/// </summary>
public partial class ResourceLabelEditor<TResource> where TResource : Resource
{
    [Parameter, EditorRequired]
    public TResource Resource { get; set; } = default!;

    [Parameter]
    public string TestIdPrefix { get; set; } = "resource";

    [Inject] private IAddLabelUseCase<TResource> AddLabel { get; set; } = default!;
    [Inject] private IRemoveLabelUseCase<TResource> RemoveLabel { get; set; } = default!;

    private string _key = string.Empty;
    private string _value = string.Empty;
    private string? _error;

    private async Task OnKeyDown(KeyboardEventArgs e)
    {
        if (e.Key == "Enter")
            await AddAsync();
    }

    /// <summary>
    /// Both key and value must be non-blank; an existing key gets the new value. The fields are
    /// cleared only when the use case succeeds.
    /// </summary>
    private async Task AddAsync()
    {
        _error = null;
        var key = _key.Trim();
        var value = _value.Trim();
        if (key.Length == 0 || value.Length == 0)
            return;

        try
        {
            await AddLabel.ExecuteAsync(Resource.Name, key, value);
            _key = string.Empty;
            _value = string.Empty;
        }
        catch (Exception ex)
        {
            _error = ex.Message;
        }
    }

    private async Task RemoveAsync(string key)
    {
        _error = null;
        try
        {
            await RemoveLabel.ExecuteAsync(Resource.Name, key);
        }
        catch (Exception ex)
        {
            _error = ex.Message;
        }
    }
}
