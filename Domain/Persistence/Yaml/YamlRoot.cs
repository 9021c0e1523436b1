using RackPeek.Domain.Resources;

namespace RackPeek.Domain.Persistence.Yaml;

/// <summary>
/// The whole YAML file: a resources list.
/// </summary>
public class YamlRoot
{
    public List<Resource>? Resources { get; set; }
}
