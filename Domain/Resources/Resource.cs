using RackPeek.Domain.Resources.AccessPoints;
using RackPeek.Domain.Resources.Desktops;
using RackPeek.Domain.Resources.Firewalls;
using RackPeek.Domain.Resources.Laptops;
using RackPeek.Domain.Resources.Routers;
using RackPeek.Domain.Resources.Servers;
using RackPeek.Domain.Resources.Services;
using RackPeek.Domain.Resources.Switches;
using RackPeek.Domain.Resources.SystemResources;
using RackPeek.Domain.Resources.UpsUnits;
using YamlDotNet.Serialization;

namespace RackPeek.Domain.Resources;

/// <summary>
/// One entry of the YAML file; the kind key names the concrete class.
/// </summary>
public abstract class Resource
{
    /// <summary>
    /// The value of the kind key for each class, as config/config.yaml spells it.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, Type> KindTypes = new Dictionary<string, Type>
    {
        ["Server"] = typeof(Server),
        ["Switch"] = typeof(Switch),
        ["Firewall"] = typeof(Firewall),
        ["Router"] = typeof(Router),
        ["Desktop"] = typeof(Desktop),
        ["Laptop"] = typeof(Laptop),
        ["AccessPoint"] = typeof(AccessPoint),
        ["Ups"] = typeof(Ups),
        ["System"] = typeof(SystemResource),
        ["Service"] = typeof(Service),
    };

    protected Resource()
    {
        Kind = GetKind(GetType());
    }

    public static string GetKind<T>() where T : Resource => GetKind(typeof(T));

    private static string GetKind(Type type) => KindTypes.First(k => k.Value == type).Key;

    [YamlMember(Order = -2)]
    public string Kind { get; set; }

    [YamlMember(Order = -1)]
    public string Name { get; set; } = string.Empty;

    public List<string>? Tags { get; set; }

    public Dictionary<string, string>? Labels { get; set; }

    public string? Notes { get; set; }

    /// <summary>
    /// Names of the resources this one runs on: hardware for a system, systems for a service.
    /// </summary>
    public List<string>? RunsOn { get; set; }
}
