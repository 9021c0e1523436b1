/*
 * Calls the domain use cases directly, without components, and checks their rules against the file
 * reloaded by Stored. The rules covered are: names unique ignoring case across kinds, RunsOn kept
 * in step on rename and delete, clones independent of their source, parts changed by index, and
 * partial updates. The hardware dependency tree and the Ansible inventory are checked too.
 */
using RackPeek.Domain.Resources.Hardware;
using RackPeek.Domain.Resources.Servers;
using RackPeek.Domain.Resources.Services;
using RackPeek.Domain.Resources.Services.UseCases;
using RackPeek.Domain.Resources.SystemResources;
using RackPeek.Domain.Resources.SystemResources.UseCases;
using RackPeek.Domain.UseCases;
using RackPeek.Domain.UseCases.Ansible;
using RackPeek.Domain.UseCases.Cpus;
using RackPeek.Domain.UseCases.Labels;
using RackPeek.Domain.UseCases.Tags;

namespace Tests;

public class UseCaseTests : AppFixture
{
    [Fact]
    public async Task A_name_is_unique_ignoring_case()
    {
        await Add<Server>("srv1");

        // A system may not take a server's name in another case, and the message quotes the stored
        // name, srv1.
        var error = await Assert.ThrowsAsync<InvalidOperationException>(() => Add<SystemResource>("SRV1"));
        Assert.Contains("srv1", error.Message);
        // Clone refuses even a case variant of its own source's name.
        await Assert.ThrowsAsync<InvalidOperationException>(() => Get<ICloneResourceUseCase<Server>>().ExecuteAsync("srv1", "Srv1"));
        // A missing source fails with a not-found error before any name check.
        await Assert.ThrowsAsync<InvalidOperationException>(() => Get<IRenameResourceUseCase<Server>>().ExecuteAsync("nope", "x"));
        // None of the failed calls changed the stored server.
        Assert.NotNull(await Stored<Server>("srv1"));
    }

    [Fact]
    public async Task Rename_carries_the_new_name_into_dependants()
    {
        await Add<Server>("srv1");
        await Add<SystemResource>("host1", "srv1");

        await Get<IRenameResourceUseCase<Server>>().ExecuteAsync("srv1", "srv2");

        Assert.Null(await Stored<Server>("srv1"));
        Assert.NotNull(await Stored<Server>("srv2"));
        // host1's RunsOn now names srv2.
        Assert.Equal(["srv2"], (await Stored<SystemResource>("host1"))!.RunsOn!);
    }

    [Fact]
    public async Task Delete_detaches_dependants()
    {
        await Add<SystemResource>("host1");
        await Add<Service>("web", "host1");

        await Get<IDeleteResourceUseCase<SystemResource>>().ExecuteAsync("host1");

        Assert.Null(await Stored<SystemResource>("host1"));
        // The dependant keeps an empty RunsOn list rather than null.
        Assert.Empty((await Stored<Service>("web"))!.RunsOn!);
    }

    [Fact]
    public async Task Changing_a_clone_leaves_the_original_alone()
    {
        await Add<Server>("srv1");
        await Get<IAddCpuUseCase<Server>>().ExecuteAsync("srv1", "Xeon", 8, 16);
        await Get<IAddTagUseCase<Server>>().ExecuteAsync("srv1", "prod");

        await Get<ICloneResourceUseCase<Server>>().ExecuteAsync("srv1", "srv2");
        // Index 0 is the single CPU the clone copied from srv1.
        await Get<IUpdateCpuUseCase<Server>>().ExecuteAsync("srv2", 0, "Epyc", 32, 64);
        await Get<IRemoveTagUseCase<Server>>().ExecuteAsync("srv2", "prod");

        var original = (await Stored<Server>("srv1"))!;
        Assert.Equal("Xeon", original.Cpus!.Single().Model);
        // The clone's tag removal did not reach the original's list.
        Assert.Equal(["prod"], original.Tags!);
        Assert.Equal("Epyc", (await Stored<Server>("srv2"))!.Cpus!.Single().Model);
    }

    [Fact]
    public async Task Parts_are_added_updated_and_removed_by_index()
    {
        await Add<Server>("srv1");
        var add = Get<IAddCpuUseCase<Server>>();
        await add.ExecuteAsync("srv1", "A", 4, 8);
        await add.ExecuteAsync("srv1", "B", 4, 8);

        // Trace: [A, B] becomes [A, C] here, then [C] after index 0 is removed.
        await Get<IUpdateCpuUseCase<Server>>().ExecuteAsync("srv1", 1, "C", 6, 12);
        await Get<IRemoveCpuUseCase<Server>>().ExecuteAsync("srv1", 0);

        var cpu = Assert.Single((await Stored<Server>("srv1"))!.Cpus!);
        Assert.Equal(("C", 6), (cpu.Model, cpu.Cores));
        // With one CPU left, index 1 is past the end and -1 is negative, so both are refused.
        await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => Get<IRemoveCpuUseCase<Server>>().ExecuteAsync("srv1", 1));
        await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => Get<IUpdateCpuUseCase<Server>>().ExecuteAsync("srv1", -1, "D", 1, 1));
    }

    [Fact]
    public async Task An_update_with_nulls_keeps_the_other_fields()
    {
        // RunsOn may name srv1 before srv1 exists, and srv1 is added further down.
        await Add<SystemResource>("host1", "srv1");
        var update = Get<UpdateSystemUseCase>();
        await update.ExecuteAsync("host1", "vm", "Debian", 4, 8, null, "notes");

        // Nulls leave those fields as they were, so only the OS changes.
        await update.ExecuteAsync("host1", null, "Ubuntu", null, null, null, null);

        var system = (await Stored<SystemResource>("host1"))!;
        Assert.Equal(("vm", "Ubuntu", 4, 8.0, "notes"), (system.Type, system.Os, system.Cores, system.Ram, system.Notes));
        // The update did not touch RunsOn.
        Assert.Equal(["srv1"], system.RunsOn!);

        await Add<Server>("srv1");
        await Get<UpdateServerUseCase>().ExecuteAsync("srv1", 64, null, true);
        // The two calls set different fields, and the second keeps what the first set.
        await Get<UpdateServerUseCase>().ExecuteAsync("srv1", null, 3200, null, "rack 2");
        var server = (await Stored<Server>("srv1"))!;
        Assert.Equal((64.0, 3200, true, "rack 2"), (server.Ram!.Size, server.Ram.Mts, server.Ipmi, server.Notes));
    }

    [Fact]
    public async Task The_tree_holds_the_systems_on_the_hardware_and_their_services()
    {
        await Add<Server>("srv1");
        // SRV1 matches srv1 ignoring case, so host1 counts as running on it.
        await Add<SystemResource>("host1", "SRV1");
        // elsewhere runs on nothing and must stay out of the tree.
        await Add<SystemResource>("elsewhere");
        await Add<Service>("web", "host1");
        await Get<UpdateServiceUseCase>().ExecuteAsync("web", "10.0.0.5", 443, "https", null, null, null);

        var tree = await Get<GetHardwareDependencyTreeUseCase>().ExecuteAsync("srv1");

        var system = Assert.Single(tree.Systems);
        Assert.Equal("host1", system.System.Name);
        // The service in the tree keeps the address, port and protocol set above.
        Assert.Equal("https://10.0.0.5:443", Assert.Single(system.Services).NetworkString());
    }

    [Fact]
    public async Task The_inventory_groups_by_tag_and_label_and_warns_of_unused_ones()
    {
        await Add<Server>("srv1");
        await Add<SystemResource>("host1");
        await Get<IAddTagUseCase<Server>>().ExecuteAsync("srv1", "prod");
        await Get<IAddTagUseCase<SystemResource>>().ExecuteAsync("host1", "prod");
        await Get<IAddLabelUseCase<SystemResource>>().ExecuteAsync("host1", "env", "lab");

        var result = await Get<AnsibleInventoryGeneratorUseCase>().ExecuteAsync(new InventoryOptions
        {
            GroupByTags = ["prod", "staging"],
            GroupByLabelKeys = ["env"],
            GlobalVars = new Dictionary<string, string> { ["ansible_user"] = "ansible" }
        });

        // Tag groups come first in option order, then label groups named key_value, then the
        // global vars. An unused tag yields no group.
        Assert.Equal("[prod]\nsrv1\nhost1\n\n[env_lab]\nhost1\n\n[all:vars]\nansible_user=ansible\n",
            result.InventoryText.ReplaceLineEndings("\n"));
        // staging matches no resource, so it gives the one warning.
        Assert.Contains("staging", Assert.Single(result.Warnings));
    }
}
