/*
 * Changes a service's network address, RunsOn list and notes on the stored object, then writes the
 * whole file through SaveAsync.
 */
using RackPeek.Domain.Persistence;
using RackPeek.Domain.UseCases;

namespace RackPeek.Domain.Resources.Services.UseCases;

/// <summary>
/// A null argument leaves its field as it is; a RunsOn list replaces the one stored.
/// </summary>
public class UpdateServiceUseCase(IResourceCollection resources)
{
    public async Task ExecuteAsync(string name, string? ip, int? port, string? protocol, string? url,
        List<string>? runsOn, string? notes)
    {
        var service = await resources.GetRequiredAsync<Service>(name);
        // A Network object is created only when at least one network argument is given, so a
        // service without one gains none from a notes-only update; each given field overwrites its
        // own value and the rest stay.
        if (ip is not null || port is not null || protocol is not null || url is not null)
        {
            var network = service.Network ??= new Network();
            network.Ip = ip ?? network.Ip;
            network.Port = port ?? network.Port;
            network.Protocol = protocol ?? network.Protocol;
            network.Url = url ?? network.Url;
        }

        // ToList stores a copy, so later changes to the caller's list do not reach the stored
        // service.
        service.RunsOn = runsOn?.ToList() ?? service.RunsOn;
        service.Notes = notes ?? service.Notes;
        await resources.SaveAsync();
    }
}
