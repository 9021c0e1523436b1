using RackPeek.Domain.Persistence;
using RackPeek.Domain.UseCases;

namespace RackPeek.Domain.Resources.SystemResources.UseCases;

/// <summary>
/// A null argument leaves its field as it is; a RunsOn list replaces the one stored.
/// </summary>
public class UpdateSystemUseCase(IResourceCollection resources)
{
    public async Task ExecuteAsync(string name, string? type, string? os, int? cores, double? ram,
        List<string>? runsOn, string? notes)
    {
        var system = await resources.GetRequiredAsync<SystemResource>(name);
        system.Type = type ?? system.Type;
        system.Os = os ?? system.Os;
        system.Cores = cores ?? system.Cores;
        system.Ram = ram ?? system.Ram;
        system.RunsOn = runsOn?.ToList() ?? system.RunsOn;
        system.Notes = notes ?? system.Notes;
        await resources.SaveAsync();
    }
}
