/*
 * Changes a server's RAM, IPMI flag and notes on the stored object, then writes the whole file
 * through SaveAsync.
 */
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources.SubResources;
using RackPeek.Domain.UseCases;

namespace RackPeek.Domain.Resources.Servers;

/// <summary>
/// A null argument leaves its field as it is.
/// </summary>
public class UpdateServerUseCase(IResourceCollection resources)
{
    /// <summary>
    /// Since a null ipmi keeps the stored flag, this method can set the flag true or false but
    /// cannot clear it back to null; RAM merges as Ram.With does.
    /// </summary>
    public async Task ExecuteAsync(string name, double? ramSize, int? ramMts, bool? ipmi, string? notes = null)
    {
        var server = await resources.GetRequiredAsync<Server>(name);
        server.Ram = Ram.With(server.Ram, ramSize, ramMts);
        server.Ipmi = ipmi ?? server.Ipmi;
        server.Notes = notes ?? server.Notes;
        await resources.SaveAsync();
    }
}
