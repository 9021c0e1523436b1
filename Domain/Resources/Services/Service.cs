namespace RackPeek.Domain.Resources.Services;

/// <summary>
/// Something a system serves; RunsOn names its systems.
/// </summary>
public class Service : Resource
{
    public Network? Network { get; set; }

    /// <summary>
    /// The URL, else an absolute address "scheme://ip[:port]" (https for protocol https, else
    /// http), else an empty string.
    /// </summary>
    public string NetworkString()
    {
        if (!string.IsNullOrWhiteSpace(Network?.Url))
            return Network.Url;
        if (string.IsNullOrWhiteSpace(Network?.Ip))
            return string.Empty;
        var scheme = Network.Protocol?.Trim().ToLowerInvariant() == "https" ? "https" : "http";
        return Network.Port is null ? $"{scheme}://{Network.Ip}" : $"{scheme}://{Network.Ip}:{Network.Port}";
    }
}

public class Network
{
    public string? Ip { get; set; }
    public int? Port { get; set; }
    public string? Protocol { get; set; }
    public string? Url { get; set; }
}
