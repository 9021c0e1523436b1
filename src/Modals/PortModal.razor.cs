using RackPeek.Domain.Resources.SubResources;

namespace Shared.Rcl.Modals;

/// <summary>
/// Adds or edits a group of ports: type, speed in Gbps and count.
/// </summary>
public partial class PortModal
{
    protected override Port Copy(Port? value) =>
        new() { Type = value?.Type, Speed = value?.Speed, Count = value?.Count };
}
