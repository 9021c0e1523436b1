/*
 * Add, update and remove of GPUs for any resource type that implements IHasGpus, such as Server or
 * Desktop. Each class is resolved through its open generic interface and delegates to the shared
 * part helpers, with a selector that creates the Gpus list on the resource when it has none.
 */
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources;
using RackPeek.Domain.Resources.SubResources;

namespace RackPeek.Domain.UseCases.Gpus;

public interface IAddGpuUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, string? model, double? vram);
}

public interface IUpdateGpuUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, int index, string? model, double? vram);
}

public interface IRemoveGpuUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, int index);
}

public class AddGpuUseCase<T>(IResourceCollection resources) : IAddGpuUseCase<T> where T : Resource, IHasGpus
{
    /// <summary>
    /// vram is in GB; a YAML value of 512MB reads back as 0.5 through the size converter.
    /// </summary>
    public Task ExecuteAsync(string name, string? model, double? vram) =>
        resources.AddPartAsync<T, Gpu>(name, r => r.Gpus ??= [], new Gpu { Model = model, Vram = vram });
}

public class UpdateGpuUseCase<T>(IResourceCollection resources) : IUpdateGpuUseCase<T> where T : Resource, IHasGpus
{
    public Task ExecuteAsync(string name, int index, string? model, double? vram) =>
        resources.UpdatePartAsync<T, Gpu>(name, r => r.Gpus ??= [], index, new Gpu { Model = model, Vram = vram });
}

public class RemoveGpuUseCase<T>(IResourceCollection resources) : IRemoveGpuUseCase<T> where T : Resource, IHasGpus
{
    public Task ExecuteAsync(string name, int index) =>
        resources.RemovePartAsync<T, Gpu>(name, r => r.Gpus ??= [], index);
}
