/*
 * Adds or removes a single tag on a named resource and saves after each call, whether or not the
 * list changed.
 */
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources;

namespace RackPeek.Domain.UseCases.Tags;

public interface IAddTagUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, string tag);
}

public interface IRemoveTagUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, string tag);
}

/// <summary>
/// A tag the resource already carries is not added again.
/// </summary>
public class AddTagUseCase<T>(IResourceCollection resources) : IAddTagUseCase<T> where T : Resource
{
    public async Task ExecuteAsync(string name, string tag)
    {
        var resource = await resources.GetRequiredAsync<T>(name);
        // The list is created on first use, so a resource with no tags can take one.
        resource.Tags ??= [];
        if (!resource.Tags.Contains(tag))
            resource.Tags.Add(tag);
        await resources.SaveAsync();
    }
}

public class RemoveTagUseCase<T>(IResourceCollection resources) : IRemoveTagUseCase<T> where T : Resource
{
    public async Task ExecuteAsync(string name, string tag)
    {
        var resource = await resources.GetRequiredAsync<T>(name);
        // With no list, or with a tag that is not present, nothing changes but the save still
        // runs.
        resource.Tags?.Remove(tag);
        await resources.SaveAsync();
    }
}
