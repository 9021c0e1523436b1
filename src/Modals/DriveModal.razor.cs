using RackPeek.Domain.Resources.SubResources;

namespace Shared.Rcl.Modals;

/// <summary>
/// Adds or edits a drive: type and size in GB.
/// </summary>
public partial class DriveModal
{
    protected override Drive Copy(Drive? value) =>
        new() { Type = value?.Type, Size = value?.Size };
}
