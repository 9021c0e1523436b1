namespace RackPeek.Domain.Resources.Services;

/// <summary>
/// Something a system serves; RunsOn names its systems.
/// </summary>
public class Service : Resource
{
    public Network? Network { get; set; }

    /// <summary>
    /// The URL, else "ip:port" (or the ip alone), else an empty string.
    /// </summary>
    public string NetworkString()
    {
        if (!string.IsNullOrWhiteSpace(Network?.Url))
            return Network.Url;
        if (string.IsNullOrWhiteSpace(Network?.Ip))
            return string.Empty;
        return Network.Port is null ? Network.Ip : $"{Network.Ip}:{Network.Port}";
    }
}

public class Network
{
    public string? Ip { get; set; }
    public int? Port { get; set; }
    public string? Protocol { get; set; }
    public string? Url { get; set; }
}
