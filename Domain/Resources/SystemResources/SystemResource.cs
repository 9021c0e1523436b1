using RackPeek.Domain.Resources.SubResources;

namespace RackPeek.Domain.Resources.SystemResources;

/// <summary>
/// An operating system, VM or container; RunsOn names its hardware. Ram is in GB.
/// </summary>
public class SystemResource : Resource, IHasDrives
{
    public static readonly IReadOnlyList<string> ValidSystemTypes =
        ["baremetal", "hypervisor", "vm", "container", "embedded", "cloud", "other"];

    public string? Type { get; set; }
    public string? Os { get; set; }
    public int? Cores { get; set; }
    public double? Ram { get; set; }
    public List<Drive>? Drives { get; set; }
}
