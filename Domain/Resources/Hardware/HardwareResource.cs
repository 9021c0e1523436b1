namespace RackPeek.Domain.Resources.Hardware;

/// <summary>
/// The base of every hardware kind; systems name hardware in their RunsOn.
/// </summary>
public abstract class HardwareResource : Resource
{
}
