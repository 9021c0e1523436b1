/*
 * Server hardware, kind Server: one Ram, an Ipmi flag, and CPU, drive, NIC and GPU lists edited
 * through its IHas interfaces.
 */
using RackPeek.Domain.Resources.Hardware;
using RackPeek.Domain.Resources.SubResources;

namespace RackPeek.Domain.Resources.Servers;

public class Server : HardwareResource, IHasCpus, IHasDrives, IHasNics, IHasGpus
{
    public List<Cpu>? Cpus { get; set; }
    public Ram? Ram { get; set; }
    public List<Drive>? Drives { get; set; }
    public List<Nic>? Nics { get; set; }
    public List<Gpu>? Gpus { get; set; }
    public bool? Ipmi { get; set; }
}
