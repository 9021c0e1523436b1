using RackPeek.Domain.Resources.SystemResources;

namespace Shared.Rcl.Systems;

/// <summary>
/// The working copy of a system's editable fields while its card is in edit mode.
/// </summary>
public class SystemEditModel
{
    public string? Type { get; set; }
    public string? Os { get; set; }
    public int? Cores { get; set; }
    public double? Ram { get; set; }
    public List<string>? RunsOn { get; set; }
    public string? Notes { get; set; }

    /// <summary>
    /// RunsOn is copied into a new list, so editing the model never changes the system.
    /// </summary>
    public static SystemEditModel From(SystemResource system)
    {
        return new SystemEditModel
        {
            Type = system.Type,
            Os = system.Os,
            Cores = system.Cores,
            Ram = system.Ram,
            RunsOn = system.RunsOn?.ToList(),
            Notes = system.Notes
        };
    }
}
