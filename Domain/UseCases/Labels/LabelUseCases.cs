/*
 * Sets and removes one key/value label on a resource, then writes the whole file through
 * SaveAsync. The constraint is only T : Resource, so every kind can carry labels, unlike the part
 * use cases.
 */
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources;

namespace RackPeek.Domain.UseCases.Labels;

public interface IAddLabelUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, string key, string value);
}

public interface IRemoveLabelUseCase<T> where T : Resource
{
    Task ExecuteAsync(string name, string key);
}

/// <summary>
/// Sets the label; a key the resource already has gets the new value.
/// </summary>
public class AddLabelUseCase<T>(IResourceCollection resources) : IAddLabelUseCase<T> where T : Resource
{
    /// <summary>
    /// A Labels dictionary is created on first use; keys compare case-sensitively, so env and Env
    /// are separate labels.
    /// </summary>
    public async Task ExecuteAsync(string name, string key, string value)
    {
        var resource = await resources.GetRequiredAsync<T>(name);
        (resource.Labels ??= [])[key] = value;
        await resources.SaveAsync();
    }
}

public class RemoveLabelUseCase<T>(IResourceCollection resources) : IRemoveLabelUseCase<T> where T : Resource
{
    public async Task ExecuteAsync(string name, string key)
    {
        var resource = await resources.GetRequiredAsync<T>(name);
        // Removing an absent key, or from a resource with no labels, changes nothing but still
        // writes the file.
        resource.Labels?.Remove(key);
        await resources.SaveAsync();
    }
}
