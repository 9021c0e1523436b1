/*
 * Creates, renames, clones, deletes and fetches resources of any kind through the shared
 * IResourceCollection, with name checks from ResourceCollectionExtensions. Rename and delete walk
 * every resource to keep RunsOn names in step, matching names while ignoring case. Rename saves
 * once after all its edits, while add, clone and delete end in the collection's own AddAsync or
 * RemoveAsync.
 */
using System.Text.Json;
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources;

namespace RackPeek.Domain.UseCases;

public interface IAddResourceUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, List<string>? runsOn);
}

public interface IRenameResourceUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, string newName);
}

public interface ICloneResourceUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, string newName);
}

public interface IDeleteResourceUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name);
}

public interface IGetResourceByNameUseCase<T> where T : Resource
{
    Task<T> ExecuteAsync(string name);
}

public class AddResourceUseCase<T>(IResourceCollection resources) : IAddResourceUseCase<T> where T : Resource, new()
{
    public async Task ExecuteAsync(string name, List<string>? runsOn)
    {
        // The check looks at resources of every kind, so a system cannot take a server's name.
        // RunsOn is stored as given, and its parents need not exist yet.
        await resources.EnsureNameIsFreeAsync(name);
        await resources.AddAsync(new T { Name = name, RunsOn = runsOn });
    }
}

/// <summary>
/// Carries the new name into every RunsOn that named the old one.
/// </summary>
public class RenameResourceUseCase<T>(IResourceCollection resources) : IRenameResourceUseCase<T> where T : Resource
{
    public async Task ExecuteAsync(string name, string newName)
    {
        var resource = await resources.GetRequiredAsync<T>(name);
        // Passing the resource itself lets it be renamed to a case variant of its own name.
        await resources.EnsureNameIsFreeAsync(newName, resource);

        // The match uses the old name, so resource.Name must change only after this loop. Example:
        // host1 with RunsOn ["SRV1"] ends with ["srv2"] when srv1 is renamed to srv2.
        foreach (var dependant in await resources.GetAllOfTypeAsync<Resource>())
        {
            if (dependant.RunsOn is null) continue;
            dependant.RunsOn = dependant.RunsOn
                .Select(parent => string.Equals(parent, resource.Name, StringComparison.OrdinalIgnoreCase) ? newName : parent)
                .ToList();
        }

        resource.Name = newName;
        await resources.SaveAsync();
    }
}

/// <summary>
/// Copies everything but the name; the copy shares no list or part with the original.
/// </summary>
public class CloneResourceUseCase<T>(IResourceCollection resources) : ICloneResourceUseCase<T> where T : Resource
{
    public async Task ExecuteAsync(string name, string newName)
    {
        var resource = await resources.GetRequiredAsync<T>(name);
        // No exception is passed here, so even a case variant of the source's own name is refused.
        await resources.EnsureNameIsFreeAsync(newName);

        // Serializing as object writes the runtime type's properties. Reading them back into that
        // type yields new lists and parts, which the clone test depends on.
        var copy = (Resource)JsonSerializer.Deserialize(JsonSerializer.Serialize<object>(resource), resource.GetType())!;
        copy.Name = newName;
        await resources.AddAsync(copy);
    }
}

/// <summary>
/// Removes the resource and its name from the RunsOn of its dependants.
/// </summary>
public class DeleteResourceUseCase<T>(IResourceCollection resources) : IDeleteResourceUseCase<T> where T : Resource
{
    public async Task ExecuteAsync(string name)
    {
        var resource = await resources.GetRequiredAsync<T>(name);

        // Entries are removed in place, so a dependant keeps an empty list, not null.
        foreach (var dependant in await resources.GetAllOfTypeAsync<Resource>())
            dependant.RunsOn?.RemoveAll(parent => string.Equals(parent, resource.Name, StringComparison.OrdinalIgnoreCase));

        await resources.RemoveAsync(resource);
    }
}

public class GetResourceByNameUseCase<T>(IResourceCollection resources) : IGetResourceByNameUseCase<T> where T : Resource
{
    public Task<T> ExecuteAsync(string name) => resources.GetRequiredAsync<T>(name);
}
