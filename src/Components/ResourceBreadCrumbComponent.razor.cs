using Microsoft.AspNetCore.Components;
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources.Hardware;
using RackPeek.Domain.Resources.Services;
using RackPeek.Domain.Resources.SystemResources;

namespace Shared.Rcl.Components;

/// <summary>
/// The route kind a breadcrumb is drawn for.
/// </summary>
public enum ResourceType
{
    Hardware,
    System,
    Service
}

/// <summary>
/// Links from the hardware down to the resource: for a service its systems' hardware, its systems
/// and itself; for a system its hardware and itself; for hardware itself.
/// </summary>
public partial class ResourceBreadCrumbComponent
{
    /// <summary>
    /// One link; Href is relative to the app's base URI.
    /// </summary>
    public class Breadcrumb
    {
        public string Href { get; set; } = string.Empty;
        public string Label { get; set; } = string.Empty;
    }

    [Inject] private IResourceCollection Repo { get; set; } = default!;

    [Parameter] public ResourceType ResourceType { get; set; }

    [Parameter] public string ResourceName { get; set; } = string.Empty;

    private List<List<Breadcrumb>> _levels = new();

    /// <summary>
    /// Empty levels are left out, so a resource with nothing under it shows just its own link. A
    /// name that is not stored still gets its own link.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        var levels = new List<List<Breadcrumb>>();
        switch (ResourceType)
        {
            case ResourceType.Service:
                var service = await Repo.GetByNameAsync<Service>(ResourceName);
                var systemNames = Distinct(service?.RunsOn);
                var hardwareNames = new List<string>();
                foreach (var systemName in systemNames)
                {
                    var system = await Repo.GetByNameAsync<SystemResource>(systemName);
                    hardwareNames.AddRange(system?.RunsOn ?? []);
                }
                levels.Add(Crumbs("hardware", Distinct(hardwareNames)));
                levels.Add(Crumbs("systems", systemNames));
                levels.Add(Crumbs("services", [service?.Name ?? ResourceName]));
                break;
            case ResourceType.System:
                var own = await Repo.GetByNameAsync<SystemResource>(ResourceName);
                levels.Add(Crumbs("hardware", Distinct(own?.RunsOn)));
                levels.Add(Crumbs("systems", [own?.Name ?? ResourceName]));
                break;
            default:
                var hardware = await Repo.GetByNameAsync<HardwareResource>(ResourceName);
                levels.Add(Crumbs("hardware", [hardware?.Name ?? ResourceName]));
                break;
        }

        _levels = levels.Where(l => l.Count > 0).ToList();
    }

    private static List<string> Distinct(IEnumerable<string>? names)
    {
        return (names ?? [])
            .Where(n => !string.IsNullOrWhiteSpace(n))
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToList();
    }

    private static List<Breadcrumb> Crumbs(string segment, IEnumerable<string> names)
    {
        return names
            .Select(n => new Breadcrumb { Href = $"resources/{segment}/{Uri.EscapeDataString(n)}", Label = n })
            .ToList();
    }
}
