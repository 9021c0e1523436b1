/*
 * Adds, replaces and removes the ports of any resource type that has a Ports list. Each call hands
 * a list selector and a new Port to the shared part helpers in SubResourceListExtensions. Each
 * selector creates the Ports list when it is null, so the first port needs no setup. An update
 * builds a fresh Port from its arguments, so a null type, speed or count clears that field rather
 * than keeping the old value.
 */
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources;
using RackPeek.Domain.Resources.SubResources;

namespace RackPeek.Domain.UseCases.Ports;

public interface IAddPortUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, string? type, double? speed, int? count);
}

public interface IUpdatePortUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, int index, string? type, double? speed, int? count);
}

public interface IRemovePortUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, int index);
}

public class AddPortUseCase<T>(IResourceCollection resources) : IAddPortUseCase<T> where T : Resource, IHasPorts
{
    public Task ExecuteAsync(string name, string? type, double? speed, int? count) =>
        resources.AddPartAsync<T, Port>(name, r => r.Ports ??= [], new Port { Type = type, Speed = speed, Count = count });
}

public class UpdatePortUseCase<T>(IResourceCollection resources) : IUpdatePortUseCase<T> where T : Resource, IHasPorts
{
    public Task ExecuteAsync(string name, int index, string? type, double? speed, int? count) =>
        resources.UpdatePartAsync<T, Port>(name, r => r.Ports ??= [], index, new Port { Type = type, Speed = speed, Count = count });
}

public class RemovePortUseCase<T>(IResourceCollection resources) : IRemovePortUseCase<T> where T : Resource, IHasPorts
{
    public Task ExecuteAsync(string name, int index) =>
        resources.RemovePartAsync<T, Port>(name, r => r.Ports ??= [], index);
}
