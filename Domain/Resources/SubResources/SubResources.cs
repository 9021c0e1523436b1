namespace RackPeek.Domain.Resources.SubResources;

public class Cpu
{
    public string? Model { get; set; }
    public int? Cores { get; set; }
    public int? Threads { get; set; }
}

/// <summary>
/// Size in GB, speed in MT/s.
/// </summary>
public class Ram
{
    public double? Size { get; set; }
    public int? Mts { get; set; }

    /// <summary>
    /// The RAM with the given values set; a null value keeps the one it had.
    /// </summary>
    internal static Ram? With(Ram? ram, double? size, int? mts)
    {
        return size is null && mts is null ? ram : new Ram { Size = size ?? ram?.Size, Mts = mts ?? ram?.Mts };
    }
}

/// <summary>
/// Size in GB.
/// </summary>
public class Drive
{
    public string? Type { get; set; }
    public double? Size { get; set; }
}

/// <summary>
/// Speed in Gbps.
/// </summary>
public class Nic
{
    public string? Type { get; set; }
    public double? Speed { get; set; }
    public int? Ports { get; set; }
}

/// <summary>
/// Vram in GB.
/// </summary>
public class Gpu
{
    public string? Model { get; set; }
    public double? Vram { get; set; }
}

/// <summary>
/// A group of Count ports of one type; speed in Gbps.
/// </summary>
public class Port
{
    public string? Type { get; set; }
    public double? Speed { get; set; }
    public int? Count { get; set; }
}

public interface IHasCpus
{
    List<Cpu>? Cpus { get; set; }
}

public interface IHasDrives
{
    List<Drive>? Drives { get; set; }
}

public interface IHasNics
{
    List<Nic>? Nics { get; set; }
}

public interface IHasGpus
{
    List<Gpu>? Gpus { get; set; }
}

public interface IHasPorts
{
    List<Port>? Ports { get; set; }
}
