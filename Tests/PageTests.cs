/*
 * Renders whole pages with bUnit over resources set up through the use cases and checks the
 * groups, counts, links and fields they show. Each test first builds its own small graph of
 * hardware, systems and services linked by RunsOn.
 */
using AngleSharp.Html.Dom;
using Bunit;
using RackPeek.Domain.Resources.Servers;
using RackPeek.Domain.Resources.Services;
using RackPeek.Domain.Resources.Services.UseCases;
using RackPeek.Domain.Resources.Switches;
using RackPeek.Domain.Resources.SystemResources;
using Shared.Rcl;
using Shared.Rcl.Hardware;
using Shared.Rcl.Services;
using Shared.Rcl.Systems;

namespace Tests;

/// <summary>
/// xUnit creates a new fixture per test, so each test starts from its own empty temporary data
/// folder.
/// </summary>
public class PageTests : AppFixture
{
    [Fact]
    public async Task The_hardware_page_lists_a_server_with_what_runs_on_it()
    {
        await Add<Server>("srv1");
        await Add<SystemResource>("host1", "srv1");
        await Add<Service>("web", "host1");
        // The address, port and https set here are what the page turns into the link checked
        // below.
        await Get<UpdateServiceUseCase>().ExecuteAsync("web", "10.0.0.5", 8443, "https", null, null, null);

        var cut = Render<HardwareTreePage>();

        // Hardware is grouped by kind, and each group's testid ends in the kind name.
        var group = cut.Find("[data-testid=hardware-group-Server]");
        Assert.Contains("srv1", group.TextContent);
        Assert.NotNull(group.QuerySelector("a[href='resources/systems/host1']"));
        Assert.NotNull(group.QuerySelector("a[href='resources/services/web']"));
        Assert.NotNull(group.QuerySelector("a[href='https://10.0.0.5:8443']"));
    }

    [Fact]
    public async Task The_home_page_counts_hardware_systems_and_services()
    {
        await Add<Server>("srv1");
        await Add<Switch>("sw1");
        await Add<SystemResource>("host1");

        var cut = Render<Home>();

        // The server and the switch both count as hardware.
        Assert.Equal("2", cut.Find("[data-testid=home-hardware-count] div").TextContent);
        Assert.Equal("1", cut.Find("[data-testid=home-systems-count] div").TextContent);
        Assert.Equal("0", cut.Find("[data-testid=home-services-count] div").TextContent);
    }

    [Fact]
    public async Task The_services_list_groups_by_system_with_one_group_for_services_on_none()
    {
        await Add<SystemResource>("host1");
        await Add<Service>("web", "host1");
        await Add<Service>("never-placed");
        await Add<Service>("unplaced", "host1");
        // Passing an empty list as the sixth argument clears RunsOn, so unplaced now runs on
        // nothing.
        await Get<UpdateServiceUseCase>().ExecuteAsync("unplaced", null, null, null, null, [], null);

        var cut = Render<ServicesListPage>();

        Assert.Contains("services-list-item-web", cut.Find("[data-testid=services-group-host1]").InnerHtml);
        // Services with a null RunsOn and services with an empty one both land in the Unknown
        // group.
        var unknown = cut.Find("[data-testid=services-group-Unknown]").InnerHtml;
        Assert.Contains("services-list-item-never-placed", unknown);
        Assert.Contains("services-list-item-unplaced", unknown);
        // Only two groups exist: host1 and Unknown.
        Assert.Equal(2, cut.FindAll("[data-testid^=services-group-]").Count);
    }

    [Fact]
    public async Task The_service_details_page_shows_its_card_and_a_port_out_of_range_as_text()
    {
        await Add<Service>("web");
        // 70000 is above 65535, the highest TCP port, so the page is expected to show it as text
        // rather than a link.
        await Get<UpdateServiceUseCase>().ExecuteAsync("web", "10.0.0.5", 70000, null, null, null, null);

        var cut = Render<ServiceDetailsPage>(p => p.Add(c => c.ServiceName, "web"));

        Assert.NotNull(cut.Find("[data-testid=service-item-web]"));
        var port = cut.Find("[data-testid=service-port-value]");
        Assert.Equal(("DIV", "70000"), (port.TagName, port.TextContent));
    }

    [Fact]
    public async Task Editing_a_system_without_a_type_shows_no_type()
    {
        await Add<SystemResource>("host1");
        var cut = Render<SystemDetailsPage>(p => p.Add(c => c.SystemName, "host1"));

        await cut.Find("[data-testid=edit-system-button]").ClickAsync(new());

        // A system with no type leaves the type select on its empty option.
        Assert.Equal("", ((IHtmlSelectElement)cut.Find("[data-testid=system-type-select]")).Value);
    }

    [Fact]
    public void The_docs_page_draws_its_markdown()
    {
        var cut = Render<Docs>();

        // The heading comes from the markdown the page renders.
        Assert.Equal("The YAML file", cut.Find("[data-testid=docs-content] h1").TextContent);
    }

    [Fact]
    public async Task The_hardware_details_page_shows_the_card_of_the_kind()
    {
        await Add<Switch>("sw1");

        // SW1 in upper case still finds sw1, and the card's testid uses the stored name.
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
        // The reloaded file holds the OS saved on the page.
        Assert.Equal("Debian", (await Stored<SystemResource>("host1"))!.Os);
    }
}
