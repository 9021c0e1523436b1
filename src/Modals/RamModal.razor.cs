using RackPeek.Domain.Resources.SubResources;

namespace Shared.Rcl.Modals;

/// <summary>
/// Sets the RAM: size in GB and speed in MT/s.
/// </summary>
public partial class RamModal
{
    protected override Ram Copy(Ram? value) =>
        new() { Size = value?.Size, Mts = value?.Mts };
}
