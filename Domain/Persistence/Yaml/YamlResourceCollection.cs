using RackPeek.Domain.Resources;
using YamlDotNet.Core;
using YamlDotNet.Core.Events;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.BufferedDeserialization.TypeDiscriminators;
using YamlDotNet.Serialization.NamingConventions;

namespace RackPeek.Domain.Persistence.Yaml;

/// <summary>
/// The resources of one YAML file, read on first use and on LoadAsync, written whole on every
/// change. A missing or empty file holds no resources.
/// </summary>
public class YamlResourceCollection(ITextFileStore store, string path) : IResourceCollection
{
    private static readonly IDeserializer Deserializer = new DeserializerBuilder()
        .WithNamingConvention(CamelCaseNamingConvention.Instance)
        .WithCaseInsensitivePropertyMatching()
        .WithTypeConverter(new StorageSizeYamlConverter())
        .WithTypeDiscriminatingNodeDeserializer(options => options.AddTypeDiscriminator(new KindDiscriminator()))
        .Build();

    private static readonly ISerializer Serializer = new SerializerBuilder()
        .WithNamingConvention(CamelCaseNamingConvention.Instance)
        .ConfigureDefaultValuesHandling(DefaultValuesHandling.OmitNull)
        .Build();

    private List<Resource>? _resources;

    public async Task LoadAsync()
    {
        var text = await store.ExistsAsync(path) ? await store.ReadAllTextAsync(path) : string.Empty;
        try
        {
            _resources = string.IsNullOrWhiteSpace(text)
                ? []
                : Deserializer.Deserialize<YamlRoot>(text)?.Resources ?? [];
        }
        catch (YamlException e)
        {
            // YamlDotNet wraps the cause, such as an unknown kind, in a general message.
            throw new InvalidDataException($"{path}: {e.GetBaseException().Message}", e);
        }
    }

    private async Task<List<Resource>> Resources()
    {
        if (_resources is null)
            await LoadAsync();
        return _resources!;
    }

    public async Task<T?> GetByNameAsync<T>(string name) where T : Resource
    {
        return (await Resources()).OfType<T>()
            .FirstOrDefault(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    public async Task<IReadOnlyList<T>> GetAllOfTypeAsync<T>() where T : Resource
    {
        return (await Resources()).OfType<T>().ToList();
    }

    public async Task AddAsync(Resource resource)
    {
        (await Resources()).Add(resource);
        await SaveAsync();
    }

    public async Task RemoveAsync(Resource resource)
    {
        (await Resources()).Remove(resource);
        await SaveAsync();
    }

    public async Task SaveAsync()
    {
        var root = new YamlRoot { Resources = await Resources() };
        await store.WriteAllTextAsync(path, Serializer.Serialize(root));
    }

    /// <summary>
    /// Picks the class from the kind key, as Resource.KindTypes maps it; a kind outside the map
    /// fails with a message that names it.
    /// </summary>
    private sealed class KindDiscriminator : ITypeDiscriminator
    {
        public Type BaseType => typeof(Resource);

        public bool TryDiscriminate(IParser buffer, out Type? suggestedType)
        {
            suggestedType = null;
            if (!buffer.TryFindMappingEntry(key => key.Value == "kind", out _, out var value) || value is not Scalar kind)
                return false;

            suggestedType = Resource.KindTypes.TryGetValue(kind.Value, out var type)
                ? type
                : throw new YamlException(kind.Start, kind.End, $"Unknown kind '{kind.Value}'");
            return true;
        }
    }
}
