/*
 * Renders the cards from Shared.Rcl with bUnit over resources set up through the use cases, then
 * drives them by their data-testid elements. Each test checks both the rendered markup and the
 * file reloaded by Stored, so a change that shows on screen but is never saved fails. Cards
 * receive the instance the collection holds, from Held, so their edits land on the program's own
 * objects.
 */
using Bunit;
using RackPeek.Domain;
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources.Desktops;
using RackPeek.Domain.Resources.Hardware;
using RackPeek.Domain.Resources.Servers;
using RackPeek.Domain.Resources.Services;
using RackPeek.Domain.Resources.SystemResources;
using Shared.Rcl.Desktops;
using Shared.Rcl.Firewalls;
using Shared.Rcl.Routers;
using Shared.Rcl.Servers;
using Shared.Rcl.Services;
using Shared.Rcl.Switches;
using Shared.Rcl.Systems;

namespace Tests;

/// <summary>
/// The cards as the pages render them, over the stored resources.
/// </summary>
public class CardTests : AppFixture
{
    [Fact]
    public async Task The_server_card_stores_a_cpu_added_through_its_modal()
    {
        await Add<Server>("srv1");
        var server = await Held<Server>("srv1");
        var cut = Render<ServerCardComponent>(p => p.Add(c => c.Server, server));

        // ClickAsync is awaited so the handler, including its save, finishes before the next input
        // is found.
        await cut.Find("[data-testid=add-cpu-button]").ClickAsync(new());
        cut.Find("[data-testid=server-cpu-model-input]").Change("Xeon");
        cut.Find("[data-testid=server-cpu-cores-input]").Change("8");
        await cut.Find("[data-testid=server-cpu-submit]").ClickAsync(new());

        Assert.Contains("Xeon — 8 cores", cut.Markup);
        // Stored reloads the file, so this proves the modal's submit was saved, not only rendered.
        Assert.Equal(8, (await Stored<Server>("srv1"))!.Cpus!.Single().Cores);
    }

    [Fact]
    public async Task Tags_and_labels_are_added_and_removed_on_a_card()
    {
        await Add<Server>("srv1");
        var server = await Held<Server>("srv1");
        var cut = Render<ServerCardComponent>(p => p.Add(c => c.Server, server));

        // Tag and label fields are driven with Input, which raises oninput, while the modal fields
        // elsewhere use Change, which raises onchange.
        cut.Find("[data-testid=server-tag-input]").Input("prod");
        await cut.Find("[data-testid=server-tag-add]").ClickAsync(new());
        cut.Find("[data-testid=server-label-key-input]").Input("env");
        cut.Find("[data-testid=server-label-value-input]").Input("lab");
        await cut.Find("[data-testid=server-label-add]").ClickAsync(new());
        // The remove button's testid carries the tag text, here prod.
        await cut.Find("[data-testid=server-tag-prod-remove]").ClickAsync(new());

        Assert.Empty(cut.FindAll("[data-testid=server-tag-prod]"));
        // The label's text includes its remove glyph, which is stripped before the compare.
        Assert.Equal("env=lab", cut.Find("[data-testid=server-label-env]").TextContent.Replace("✕", "").Trim());
        var stored = (await Stored<Server>("srv1"))!;
        // Removing the only tag leaves an empty stored list, not null.
        Assert.Empty(stored.Tags!);
        Assert.Equal("lab", stored.Labels!["env"]);
    }

    [Fact]
    public async Task The_desktop_card_sets_ram()
    {
        await Add<Desktop>("desk1");
        var desktop = await Held<Desktop>("desk1");
        var cut = Render<DesktopCardComponent>(p => p.Add(c => c.Desktop, desktop));

        await cut.Find("[data-testid=edit-ram-button]").ClickAsync(new());
        cut.Find("[data-testid=desktop-size-input]").Change("32");
        cut.Find("[data-testid=desktop-mts-input]").Change("3600");
        await cut.Find("[data-testid=desktop-submit]").ClickAsync(new());

        Assert.Contains("32 GB 3600 MT/s", cut.Markup);
        Assert.Equal(32, (await Stored<Desktop>("desk1"))!.Ram!.Size);
    }

    [Theory]
    [InlineData(typeof(FirewallCardComponent), "Firewall")]
    [InlineData(typeof(RouterCardComponent), "Router")]
    [InlineData(typeof(SwitchCardComponent), "Switch")]
    public async Task A_network_device_card_saves_its_model_and_its_ports(Type card, string kind)
    {
        // The device is written straight into the file so that one test serves three kinds. The
        // kind string is both the YAML kind and, below, the card's parameter name.
        await Get<ITextFileStore>().WriteAllTextAsync(DomainServiceCollectionExtensions.ConfigPath, $"resources:\n- kind: {kind}\n  name: dev1\n");
        var device = (await Stored<NetworkDevice>("dev1"))!;
        var cut = Render(builder =>
        {
            // The card type is a theory argument, so the card is built through the render tree
            // rather than Render<T>.
            builder.OpenComponent(0, card);
            builder.AddAttribute(1, kind, device);
            builder.CloseComponent();
        });
        // Testids use the lower-case kind, such as firewall.
        var prefix = kind.ToLowerInvariant();

        await cut.Find($"[data-testid=edit-{prefix}-button]").ClickAsync(new());
        cut.Find($"[data-testid={prefix}-model-input]").Change("X-1");
        await cut.Find($"[data-testid=save-{prefix}-button]").ClickAsync(new());
        await cut.Find("[data-testid=add-port-button]").ClickAsync(new());
        cut.Find("[data-testid=port-type-input]").Change("rj45");
        cut.Find("[data-testid=port-count-input]").Change("24");
        await cut.Find("[data-testid=port-submit]").ClickAsync(new());

        Assert.Contains("24× rj45", cut.Markup);
        var stored = (await Stored<NetworkDevice>("dev1"))!;
        Assert.Equal(("X-1", 24), (stored.Model, stored.Ports!.Single().Count));

        // The port's edit button is found by a testid built from its type, rj45.
        await cut.Find("[data-testid=edit-port-rj45-]").ClickAsync(new());
        cut.Find("[data-testid=port-count-input]").Change("48");
        await cut.Find("[data-testid=port-submit]").ClickAsync(new());
        // The update replaced the one port in place, so the list still holds one entry.
        Assert.Equal(48, (await Stored<NetworkDevice>("dev1"))!.Ports!.Single().Count);

        await cut.Find("[data-testid=edit-port-rj45-]").ClickAsync(new());
        await cut.Find("[data-testid=port-delete]").ClickAsync(new());
        // Deleting the last port leaves an empty Ports list in the file.
        Assert.Empty((await Stored<NetworkDevice>("dev1"))!.Ports!);
        Assert.DoesNotContain("× rj45", cut.Markup);
    }

    [Fact]
    public async Task The_system_card_picks_the_hardware_it_runs_on()
    {
        await Add<Server>("srv1");
        await Add<Server>("srv2");
        await Add<SystemResource>("host1");
        var system = await Held<SystemResource>("host1");
        var cut = Render<SystemCardComponent>(p => p.Add(c => c.System, system));

        // The Add Runs On button has no testid and is found by its title.
        await cut.Find("button[title='Add Runs On']").ClickAsync(new());
        cut.Find("[data-testid=hardware-selection-name-input]").Change("srv1");
        await cut.Find("[data-testid=hardware-selection-submit]").ClickAsync(new());

        // The chosen parent shows as a link into the hardware pages.
        Assert.Contains("resources/hardware/srv1", cut.Markup);
        Assert.Equal(["srv1"], (await Stored<SystemResource>("host1"))!.RunsOn!);

        // A pick while editing stores the parent alone; Cancel still drops the other edits.
        await cut.Find("[data-testid=edit-system-button]").ClickAsync(new());
        cut.Find("[data-testid=system-os-input]").Change("debian");
        await cut.Find("button[title='Add Runs On']").ClickAsync(new());
        cut.Find("[data-testid=hardware-selection-name-input]").Change("srv2");
        await cut.Find("[data-testid=hardware-selection-submit]").ClickAsync(new());
        await cut.Find("[data-testid=cancel-system-button]").ClickAsync(new());

        var stored = (await Stored<SystemResource>("host1"))!;
        // srv2 was stored at pick time, so Cancel does not undo it.
        Assert.Equal(["srv1", "srv2"], stored.RunsOn!);
        // The unsaved OS edit was dropped, both in the file and on screen.
        Assert.Null(stored.Os);
        Assert.DoesNotContain("debian", cut.Markup);
    }

    [Fact]
    public async Task The_service_card_saves_its_edits()
    {
        await Add<Service>("web");
        var service = await Held<Service>("web");
        var cut = Render<ServiceCardComponent>(p => p.Add(c => c.Service, service));

        await cut.Find("[data-testid=edit-service-button]").ClickAsync(new());
        cut.Find("[data-testid=service-ip-input]").Change("10.0.0.5");
        cut.Find("[data-testid=service-port-input]").Change("8080");
        await cut.Find("[data-testid=save-service-button]").ClickAsync(new());

        // The link's href carries a trailing slash that NetworkString does not.
        Assert.Equal("http://10.0.0.5:8080/", cut.Find("[data-testid=service-port-value]").GetAttribute("href"));
        Assert.Equal("http://10.0.0.5:8080", (await Stored<Service>("web"))!.NetworkString());
    }

    [Fact]
    public async Task A_rename_to_a_taken_name_shows_the_message_in_the_modal()
    {
        await Add<Server>("srv1");
        await Add<Server>("srv2");
        var server = await Held<Server>("srv1");
        var cut = Render<ServerCardComponent>(p => p.Add(c => c.Server, server));

        await cut.Find("[data-testid=rename-server-button]").ClickAsync(new());
        // SRV2 differs from srv2 only in case, which still counts as taken.
        cut.Find("[data-testid=server-rename-value-input]").Change("SRV2");
        await cut.Find("[data-testid=server-rename-submit]").ClickAsync(new());

        Assert.Contains("already exists", cut.Find("[data-testid=server-rename-error]").TextContent);
        // The failed rename left srv1 under its old name.
        Assert.NotNull(await Stored<Server>("srv1"));
    }
}
