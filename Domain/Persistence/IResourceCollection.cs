using RackPeek.Domain.Resources;

namespace RackPeek.Domain.Persistence;

/// <summary>
/// Every stored resource. Names are unique ignoring case; the objects handed out are the stored
/// ones, so a use case changes one and then calls SaveAsync.
/// </summary>
public interface IResourceCollection
{
    /// <summary>
    /// Reads the store again, dropping what was held.
    /// </summary>
    Task LoadAsync();

    /// <summary>
    /// The resource of that name ignoring case, or null when there is none of type T.
    /// </summary>
    Task<T?> GetByNameAsync<T>(string name) where T : Resource;

    Task<IReadOnlyList<T>> GetAllOfTypeAsync<T>() where T : Resource;

    Task AddAsync(Resource resource);

    Task RemoveAsync(Resource resource);

    /// <summary>
    /// Writes every resource to the store.
    /// </summary>
    Task SaveAsync();
}
