using Microsoft.Extensions.DependencyInjection;
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Persistence.Yaml;

namespace RackPeek.Domain;

public static class DomainServiceCollectionExtensions
{
    /// <summary>
    /// The YAML file every use case works on, relative to the data folder.
    /// </summary>
    public const string ConfigPath = "config/config.yaml";

    /// <summary>
    /// Registers the text store over dataFolder, the one resource collection over its
    /// config/config.yaml, and every use case class of this assembly (generic ones as open
    /// generics under their interfaces).
    /// </summary>
    public static IServiceCollection AddDomainServices(this IServiceCollection services, string dataFolder)
    {
        services.AddSingleton<ITextFileStore>(new FileSystemTextFileStore(dataFolder));
        services.AddSingleton<IResourceCollection>(provider =>
            new YamlResourceCollection(provider.GetRequiredService<ITextFileStore>(), ConfigPath));

        var useCaseTypes = typeof(DomainServiceCollectionExtensions).Assembly.GetTypes()
            .Where(t => t is { IsClass: true, IsAbstract: false } && t.Name.Contains("UseCase"));

        foreach (var type in useCaseTypes)
        {
            if (!type.IsGenericTypeDefinition)
                services.AddTransient(type);
            else
                foreach (var contract in type.GetInterfaces())
                    services.AddTransient(contract.GetGenericTypeDefinition(), type);
        }

        return services;
    }
}
