/*
 * Add, update and remove of drives for any resource type that implements IHasDrives, such as
 * Server, Desktop or SystemResource. Each class is resolved through its open generic interface and
 * delegates to the shared part helpers, with a selector that creates the Drives list on the
 * resource when it has none.
 */
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources;
using RackPeek.Domain.Resources.SubResources;

namespace RackPeek.Domain.UseCases.Drives;

public interface IAddDriveUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, string? type, double? size);
}

public interface IUpdateDriveUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, int index, string? type, double? size);
}

public interface IRemoveDriveUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, int index);
}

public class AddDriveUseCase<T>(IResourceCollection resources) : IAddDriveUseCase<T> where T : Resource, IHasDrives
{
    /// <summary>
    /// size is a number of GB; the YAML converter writes it back as a plain number, so a size read
    /// from the file as 2TB is saved as 2048.
    /// </summary>
    public Task ExecuteAsync(string name, string? type, double? size) =>
        resources.AddPartAsync<T, Drive>(name, r => r.Drives ??= [], new Drive { Type = type, Size = size });
}

public class UpdateDriveUseCase<T>(IResourceCollection resources) : IUpdateDriveUseCase<T> where T : Resource, IHasDrives
{
    /// <summary>
    /// Type and size pass to UpdatePartAsync as given, nulls included, together with the index.
    /// </summary>
    public Task ExecuteAsync(string name, int index, string? type, double? size) =>
        resources.UpdatePartAsync<T, Drive>(name, r => r.Drives ??= [], index, new Drive { Type = type, Size = size });
}

public class RemoveDriveUseCase<T>(IResourceCollection resources) : IRemoveDriveUseCase<T> where T : Resource, IHasDrives
{
    public Task ExecuteAsync(string name, int index) =>
        resources.RemovePartAsync<T, Drive>(name, r => r.Drives ??= [], index);
}
