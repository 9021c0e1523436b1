using Microsoft.Extensions.DependencyInjection;
using RackPeek.Domain;
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources;

namespace Tests;

/// <summary>
/// The program's registration over a new temporary data folder.
/// </summary>
public abstract class DomainFixture
{
    protected DomainFixture()
    {
        Provider = new ServiceCollection().AddDomainServices(Directory.CreateTempSubdirectory().FullName).BuildServiceProvider();
    }

    protected IServiceProvider Provider { get; }

    protected T Get<T>() where T : notnull => Provider.GetRequiredService<T>();

    /// <summary>
    /// Reads the file again and returns the named resource as stored there.
    /// </summary>
    protected async Task<T?> Stored<T>(string name) where T : Resource
    {
        var resources = Get<IResourceCollection>();
        await resources.LoadAsync();
        return await resources.GetByNameAsync<T>(name);
    }
}
