using Microsoft.AspNetCore.Components;
using RackPeek.Domain.Resources;
using RackPeek.Domain.UseCases.Labels;

namespace Shared.Rcl.Components;

/// <summary>
/// Shows a resource's key=value labels, each removable, and a key and a value field to add one,
/// through the label use cases.
/// </summary>
public partial class ResourceLabelEditor<TResource> where TResource : Resource
{
    [Inject] private IAddLabelUseCase<TResource> AddLabel { get; set; } = default!;
    [Inject] private IRemoveLabelUseCase<TResource> RemoveLabel { get; set; } = default!;

    private string _key = string.Empty;
    private string _value = string.Empty;

    /// <summary>
    /// Both key and value must be non-blank; an existing key gets the new value. The fields are
    /// cleared only when the use case succeeds.
    /// </summary>
    protected override async Task AddAsync()
    {
        var key = _key.Trim();
        var value = _value.Trim();
        if (key.Length > 0 && value.Length > 0 && await RunAsync(() => AddLabel.ExecuteAsync(Resource.Name, key, value)))
        {
            _key = string.Empty;
            _value = string.Empty;
        }
    }

    private Task RemoveAsync(string key) => RunAsync(() => RemoveLabel.ExecuteAsync(Resource.Name, key));
}
