/*
 * Changes a desktop's model, RAM and notes on the stored object, then writes the whole file
 * through SaveAsync.
 */
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources.SubResources;
using RackPeek.Domain.UseCases;

namespace RackPeek.Domain.Resources.Desktops;

/// <summary>
/// A null argument leaves its field as it is.
/// </summary>
public class UpdateDesktopUseCase(IResourceCollection resources)
{
    /// <summary>
    /// RAM merges field by field: a stored 16 GB at 3200 MT/s with ramSize 32 and ramMts null gives
    /// 32 GB at 3200; with both null the stored Ram is kept as it is, even when absent.
    /// </summary>
    public async Task ExecuteAsync(string name, string? model, double? ramSize, int? ramMts, string? notes = null)
    {
        var desktop = await resources.GetRequiredAsync<Desktop>(name);
        desktop.Model = model ?? desktop.Model;
        desktop.Ram = Ram.With(desktop.Ram, ramSize, ramMts);
        desktop.Notes = notes ?? desktop.Notes;
        await resources.SaveAsync();
    }
}
