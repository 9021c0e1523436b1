/*
 * Add, update and remove of CPUs for any resource type that implements IHasCpus. The service setup
 * registers each generic class under the open generic of its interface, so asking for
 * IAddCpuUseCase<Server> yields AddCpuUseCase<Server>. Each method hands the work to a shared part
 * helper along with a selector for the Cpus list.
 */
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources;
using RackPeek.Domain.Resources.SubResources;

namespace RackPeek.Domain.UseCases.Cpus;

public interface IAddCpuUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, string? model, int? cores, int? threads);
}

public interface IUpdateCpuUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, int index, string? model, int? cores, int? threads);
}

public interface IRemoveCpuUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, int index);
}

public class AddCpuUseCase<T>(IResourceCollection resources) : IAddCpuUseCase<T> where T : Resource, IHasCpus
{
    /// <summary>
    /// The selector assigns the new empty list to the resource itself, so the list the helper gets
    /// is the one stored on it.
    /// </summary>
    public Task ExecuteAsync(string name, string? model, int? cores, int? threads) =>
        resources.AddPartAsync<T, Cpu>(name, r => r.Cpus ??= [], new Cpu { Model = model, Cores = cores, Threads = threads });
}

public class UpdateCpuUseCase<T>(IResourceCollection resources) : IUpdateCpuUseCase<T> where T : Resource, IHasCpus
{
    /// <summary>
    /// The Cpu is built from the arguments as given, nulls included, and passed with index to
    /// UpdatePartAsync.
    /// </summary>
    public Task ExecuteAsync(string name, int index, string? model, int? cores, int? threads) =>
        resources.UpdatePartAsync<T, Cpu>(name, r => r.Cpus ??= [], index, new Cpu { Model = model, Cores = cores, Threads = threads });
}

public class RemoveCpuUseCase<T>(IResourceCollection resources) : IRemoveCpuUseCase<T> where T : Resource, IHasCpus
{
    public Task ExecuteAsync(string name, int index) =>
        resources.RemovePartAsync<T, Cpu>(name, r => r.Cpus ??= [], index);
}
