/*
 * Desktop hardware, kind Desktop, with a model, one Ram and lists of CPUs, drives, NICs and GPUs
 * that the generic part use cases edit through its IHas interfaces.
 */
using RackPeek.Domain.Resources.Hardware;
using RackPeek.Domain.Resources.SubResources;

namespace RackPeek.Domain.Resources.Desktops;

public class Desktop : HardwareResource, IHasCpus, IHasDrives, IHasNics, IHasGpus
{
    public string? Model { get; set; }
    public List<Cpu>? Cpus { get; set; }
    public Ram? Ram { get; set; }
    public List<Drive>? Drives { get; set; }
    public List<Nic>? Nics { get; set; }
    public List<Gpu>? Gpus { get; set; }
}
