using RackPeek.Domain.Persistence;
using RackPeek.Domain.UseCases;

namespace RackPeek.Domain.Resources.Hardware;

/// <summary>
/// The update of firewalls, routers and switches; a null argument leaves its field as it is.
/// </summary>
public abstract class UpdateNetworkDeviceUseCase<T>(IResourceCollection resources) where T : NetworkDevice
{
    public async Task ExecuteAsync(string name, string? model, bool? managed, bool? poe, string? notes)
    {
        var device = await resources.GetRequiredAsync<T>(name);
        device.Model = model ?? device.Model;
        device.Managed = managed ?? device.Managed;
        device.Poe = poe ?? device.Poe;
        device.Notes = notes ?? device.Notes;
        await resources.SaveAsync();
    }
}
