/*
 * Gives the part use cases one way to change a list inside a named resource. Each helper looks the
 * resource up, takes the list through the caller's selector, changes it and saves. A missing
 * resource fails in GetRequiredAsync before any list is touched.
 */
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources;
using RackPeek.Domain.Resources.SubResources.Validation;

namespace RackPeek.Domain.UseCases;

/// <summary>
/// Adds, replaces and removes one part in a list of a resource's parts, and saves.
/// </summary>
public static class SubResourceListExtensions
{
    public static async Task AddPartAsync<T, TPart>(this IResourceCollection resources, string name,
        Func<T, List<TPart>> parts, TPart part) where T : Resource
    {
        parts(await resources.GetRequiredAsync<T>(name)).Add(part);
        await resources.SaveAsync();
    }

    public static async Task UpdatePartAsync<T, TPart>(this IResourceCollection resources, string name,
        Func<T, List<TPart>> parts, int index, TPart part) where T : Resource
    {
        var list = parts(await resources.GetRequiredAsync<T>(name));
        // The check runs before the write, so a bad index fails with nothing changed or saved.
        SubResourceIndex.Check(list, index);
        list[index] = part;
        await resources.SaveAsync();
    }

    public static async Task RemovePartAsync<T, TPart>(this IResourceCollection resources, string name,
        Func<T, List<TPart>> parts, int index) where T : Resource
    {
        var list = parts(await resources.GetRequiredAsync<T>(name));
        SubResourceIndex.Check(list, index);
        // Later parts shift down one index: removing index 0 from [A, C] leaves [C].
        list.RemoveAt(index);
        await resources.SaveAsync();
    }
}
