/*
 * Builds, for one hardware name, the systems whose RunsOn names it and, under each, the services
 * whose RunsOn names that system. The name is not checked against stored hardware, so an unknown
 * name gives an empty Systems list. Both lists keep stored order, and a service running on two
 * matching systems appears under each.
 */
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources.Services;
using RackPeek.Domain.Resources.SystemResources;

namespace RackPeek.Domain.Resources.Hardware;

/// <summary>
/// The systems that run on one hardware item, each with the services that run on it.
/// </summary>
public record HardwareDependencyTree(IReadOnlyList<SystemDependencyTree> Systems);

public record SystemDependencyTree(SystemResource System, IReadOnlyList<Service> Services);

public class GetHardwareDependencyTreeUseCase(IResourceCollection resources)
{
    public async Task<HardwareDependencyTree> ExecuteAsync(string hardwareName)
    {
        // Services are read once before the system query, then filtered per system.
        var services = await resources.GetAllOfTypeAsync<Service>();
        var systems = (await resources.GetAllOfTypeAsync<SystemResource>())
            .Where(system => RunsOn(system, hardwareName))
            .Select(system => new SystemDependencyTree(system, services.Where(s => RunsOn(s, system.Name)).ToList()));
        return new HardwareDependencyTree(systems.ToList());
    }

    /// <summary>
    /// A resource without a RunsOn list runs on nothing; RunsOn ["NAS"] matches parent "nas" since
    /// the comparison ignores case.
    /// </summary>
    private static bool RunsOn(Resource resource, string parent) =>
        resource.RunsOn?.Contains(parent, StringComparer.OrdinalIgnoreCase) == true;
}
