using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources;

namespace RackPeek.Domain.UseCases;

/// <summary>
/// The lookups every use case shares; each fails with a message the pages show.
/// </summary>
public static class ResourceCollectionExtensions
{
    public static async Task<T> GetRequiredAsync<T>(this IResourceCollection resources, string name) where T : Resource
    {
        return await resources.GetByNameAsync<T>(name)
               ?? throw new InvalidOperationException($"{Resource.GetKind<T>()} '{name}' not found.");
    }

    /// <summary>
    /// Names are unique ignoring case; except is the resource that may keep its own name.
    /// </summary>
    public static async Task EnsureNameIsFreeAsync(this IResourceCollection resources, string name, Resource? except = null)
    {
        var taken = await resources.GetByNameAsync<Resource>(name);
        if (taken is not null && taken != except)
            throw new InvalidOperationException($"A resource named '{taken.Name}' already exists.");
    }
}
