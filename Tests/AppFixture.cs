using Bunit;
using Microsoft.Extensions.DependencyInjection;
using RackPeek.Domain;
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources;
using RackPeek.Domain.UseCases;
using Shared.Rcl;

namespace Tests;

/// <summary>
/// The program's registrations over a new temporary data folder, for use cases and components.
/// </summary>
public abstract class AppFixture : BunitContext
{
    protected AppFixture()
    {
        Services.AddDomainServices(Directory.CreateTempSubdirectory().FullName);
        Services.AddCommands();
        Services.AddScoped<IConsoleEmulator, ConsoleEmulator>();
    }

    protected T Get<T>() where T : notnull => Services.GetRequiredService<T>();

    protected Task Add<T>(string name, params string[] runsOn) where T : Resource =>
        Get<IAddResourceUseCase<T>>().ExecuteAsync(name, runsOn.Length == 0 ? null : [.. runsOn]);

    /// <summary>
    /// The named resource as the program holds it, for handing to a component.
    /// </summary>
    protected async Task<T> Held<T>(string name) where T : Resource =>
        (await Get<IResourceCollection>().GetByNameAsync<T>(name))!;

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
