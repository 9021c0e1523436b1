/*
 * Tests write YAML into a temporary folder, load it through YamlResourceCollection and check the
 * results. They cover typed lookup by name, converting drive sizes, a write-then-reread round
 * trip, and the error raised for an unknown kind.
 */
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Persistence.Yaml;
using RackPeek.Domain.Resources;
using RackPeek.Domain.Resources.Servers;
using RackPeek.Domain.Resources.Services;
using RackPeek.Domain.Resources.Switches;
using RackPeek.Domain.Resources.SystemResources;

namespace Tests;

public class YamlResourceCollectionTests
{
    private const string Path = "config/config.yaml";
    /// <summary>
    /// xUnit creates a new class instance for each test, so every test gets its own empty temporary
    /// folder.
    /// </summary>
    private readonly FileSystemTextFileStore _store = new(Directory.CreateTempSubdirectory().FullName);

    /// <summary>
    /// The file is written first and then loaded, so the collection reads exactly the given YAML.
    /// </summary>
    private async Task<YamlResourceCollection> Load(string yaml)
    {
        await _store.WriteAllTextAsync(Path, yaml);
        var collection = new YamlResourceCollection(_store, Path);
        await collection.LoadAsync();
        return collection;
    }

    [Fact]
    public async Task Kinds_and_sizes_load_into_their_classes()
    {
        var collection = await Load("""
            resources:
              - kind: Server
                name: srv1
                ram: { size: 64, mts: 3200 }
                drives:
                  - { type: ssd, size: 2TB }
                  - { type: hdd, size: 500 }
              - kind: Switch
                name: sw1
                ports: [{ type: rj45, speed: 1, count: 24 }]
              - kind: System
                name: host1
                runsOn: [srv1]
              - kind: Service
                name: web
                runsOn: [host1]
                network: { ip: 10.0.0.5, port: 80 }
            """);

        // The upper-case name still finds srv1, so lookup by name ignores case.
        var server = await collection.GetByNameAsync<Server>("SRV1");
        // "2TB" is read as 2048 (2 × 1024) and the bare 500 stays 500.
        Assert.Equal([2048, 500], server!.Drives!.Select(d => d.Size!.Value));
        Assert.Equal(3200, server.Ram!.Mts);
        Assert.Equal(24, (await collection.GetByNameAsync<Switch>("sw1"))!.Ports![0].Count);
        Assert.Equal(["srv1"], (await collection.GetByNameAsync<SystemResource>("host1"))!.RunsOn!);
        Assert.Equal("http://10.0.0.5:80", (await collection.GetByNameAsync<Service>("web"))!.NetworkString());
        // A name stored under a different kind returns null instead of a cast error.
        Assert.Null(await collection.GetByNameAsync<Service>("srv1"));
    }

    [Fact]
    public async Task What_is_written_reads_back_the_same()
    {
        var collection = await Load("");
        var server = new Server { Name = "srv1", Tags = ["prod"], Labels = new() { ["env"] = "lab" }, Ram = new() { Size = 0.5 } };
        await collection.AddAsync(server);

        // The second collection reads the same file, so it sees only what AddAsync saved.
        var reread = new YamlResourceCollection(_store, Path);
        var written = await _store.ReadAllTextAsync(Path);
        var copy = Assert.Single(await reread.GetAllOfTypeAsync<Resource>());
        Assert.Contains("kind: Server", written);
        // Saving the reread data again must produce the same text, byte for byte.
        Assert.Equal(written, await SaveAndRead(reread));
        Assert.Equal(0.5, ((Server)copy).Ram!.Size);
    }

    private async Task<string> SaveAndRead(IResourceCollection collection)
    {
        await collection.SaveAsync();
        return await _store.ReadAllTextAsync(Path);
    }

    [Fact]
    public async Task An_unknown_kind_fails_naming_it()
    {
        // ThrowsAnyAsync accepts any exception type, so the test checks only that the message
        // names the kind.
        var error = await Assert.ThrowsAnyAsync<Exception>(() => Load("resources:\n  - kind: Toaster\n    name: t1\n"));
        Assert.Contains("Toaster", error.Message);
    }
}
