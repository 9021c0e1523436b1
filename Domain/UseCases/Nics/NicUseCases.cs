/*
 * Add, update and remove of network cards for any resource type that implements IHasNics, such as
 * Server or Desktop. Each class is resolved through its open generic interface and delegates to
 * the shared part helpers, with a selector that creates the Nics list on the resource when it has
 * none.
 */
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources;
using RackPeek.Domain.Resources.SubResources;

namespace RackPeek.Domain.UseCases.Nics;

public interface IAddNicUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, string? type, double? speed, int? ports);
}

public interface IUpdateNicUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, int index, string? type, double? speed, int? ports);
}

public interface IRemoveNicUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, int index);
}

public class AddNicUseCase<T>(IResourceCollection resources) : IAddNicUseCase<T> where T : Resource, IHasNics
{
    /// <summary>
    /// speed is in Gbps and ports is the port count of this one card.
    /// </summary>
    public Task ExecuteAsync(string name, string? type, double? speed, int? ports) =>
        resources.AddPartAsync<T, Nic>(name, r => r.Nics ??= [], new Nic { Type = type, Speed = speed, Ports = ports });
}

public class UpdateNicUseCase<T>(IResourceCollection resources) : IUpdateNicUseCase<T> where T : Resource, IHasNics
{
    /// <summary>
    /// The Nic is built from the arguments as given, nulls included, and passed with index to
    /// UpdatePartAsync.
    /// </summary>
    public Task ExecuteAsync(string name, int index, string? type, double? speed, int? ports) =>
        resources.UpdatePartAsync<T, Nic>(name, r => r.Nics ??= [], index, new Nic { Type = type, Speed = speed, Ports = ports });
}

public class RemoveNicUseCase<T>(IResourceCollection resources) : IRemoveNicUseCase<T> where T : Resource, IHasNics
{
    public Task ExecuteAsync(string name, int index) =>
        resources.RemovePartAsync<T, Nic>(name, r => r.Nics ??= [], index);
}
