using RackPeek.Domain.Resources.SubResources;

namespace Shared.Rcl.Modals;

/// <summary>
/// Adds or edits a NIC: type, speed in Gbps and number of ports.
/// </summary>
public partial class NicModal
{
    protected override Nic Copy(Nic? value) =>
        new() { Type = value?.Type, Speed = value?.Speed, Ports = value?.Ports };
}
