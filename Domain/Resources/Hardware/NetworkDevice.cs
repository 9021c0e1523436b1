using RackPeek.Domain.Resources.SubResources;

namespace RackPeek.Domain.Resources.Hardware;

/// <summary>
/// What firewalls, routers and switches share.
/// </summary>
public abstract class NetworkDevice : HardwareResource, IHasPorts
{
    public string? Model { get; set; }
    public bool? Managed { get; set; }
    public bool? Poe { get; set; }
    public List<Port>? Ports { get; set; }
}
