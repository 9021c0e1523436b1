using Bunit;
using RackPeek.Domain.Resources.Servers;
using RackPeek.Domain.Resources.Services;
using RackPeek.Domain.Resources.Switches;
using RackPeek.Domain.Resources.SystemResources;
using Shared.Rcl.Hardware;
using Shared.Rcl.Systems;

namespace Tests;

public class PageTests : AppFixture
{
    [Fact]
    public async Task The_hardware_page_lists_a_server_with_what_runs_on_it()
    {
        await Add<Server>("srv1");
        await Add<SystemResource>("host1", "srv1");
        await Add<Service>("web", "host1");

        var cut = Render<HardwareTreePage>();

        var group = cut.Find("[data-testid=hardware-group-Server]");
        Assert.Contains("srv1", group.TextContent);
        Assert.NotNull(group.QuerySelector("a[href='resources/systems/host1']"));
        Assert.NotNull(group.QuerySelector("a[href='resources/services/web']"));
    }

    [Fact]
    public async Task The_hardware_details_page_shows_the_card_of_the_kind()
    {
        await Add<Switch>("sw1");

        var cut = Render<HardwareDetailsPage>(p => p.Add(c => c.HardwareName, "SW1"));

        Assert.NotNull(cut.Find("[data-testid=switch-item-sw1]"));
    }

    [Fact]
    public async Task A_system_saved_on_its_details_page_is_stored()
    {
        await Add<SystemResource>("host1");
        var cut = Render<SystemDetailsPage>(p => p.Add(c => c.SystemName, "host1"));

        await cut.Find("[data-testid=edit-system-button]").ClickAsync(new());
        cut.Find("[data-testid=system-os-input]").Change("Debian");
        await cut.Find("[data-testid=save-system-button]").ClickAsync(new());

        Assert.Contains("Debian", cut.Markup);
        Assert.Equal("Debian", (await Stored<SystemResource>("host1"))!.Os);
    }
}
