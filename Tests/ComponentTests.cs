/*
 * Renders the YAML file editor, the console emulator, the Ansible inventory page and the
 * add-resource form with bUnit. Each is checked against the text file and the resource collection
 * behind it. Path is the config file the domain services read, so writing it sets up what the
 * components load.
 */
using Bunit;
using Microsoft.AspNetCore.Components.Web;
using RackPeek.Domain;
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources.Servers;
using RackPeek.Domain.UseCases.Tags;
using Shared.Rcl;
using Shared.Rcl.Components;
using Shared.Rcl.Console;

namespace Tests;

/// <summary>
/// The YAML editor, the console, the inventory page and the add form.
/// </summary>
public class ComponentTests : AppFixture
{
    private const string Path = DomainServiceCollectionExtensions.ConfigPath;

    [Fact]
    public async Task The_yaml_editor_saves_only_text_that_passes_its_check()
    {
        await Get<ITextFileStore>().WriteAllTextAsync(Path, "resources: []\n");
        var cut = Render<YamlFileComponent>(p => p.Add(c => c.Path, Path));
        // The file text may appear only after the component's async load, so the check retries
        // until it passes.
        cut.WaitForAssertion(() => Assert.Contains("resources: []", cut.Find("pre").TextContent));

        await cut.FindAll("button").Single(b => b.TextContent.Trim() == "Edit").ClickAsync(new());
        // Toaster is not a known kind, so this text fails validation and the file keeps its
        // earlier contents.
        cut.Find("textarea").Change("resources:\n- kind: Toaster\n  name: t1\n");
        await cut.FindAll("button").Single(b => b.TextContent.Trim() == "Save").ClickAsync(new());

        Assert.Contains("YAML validation failed", cut.Markup);
        Assert.Equal("resources: []\n", await Get<ITextFileStore>().ReadAllTextAsync(Path));

        cut.Find("textarea").Change("resources:\n- kind: Server\n  name: srv1\n");
        await cut.FindAll("button").Single(b => b.TextContent.Trim() == "Save").ClickAsync(new());

        // Held reads the collection without reloading, so this shows that a valid save also
        // refreshed the resources.
        Assert.NotNull(await Held<Server>("srv1"));
        Assert.Contains("name: srv1", cut.Find("pre").TextContent);
    }

    [Fact]
    public async Task Deleting_the_yaml_file_empties_it_and_the_resources()
    {
        await Add<Server>("srv1");
        var cut = Render<YamlFileComponent>(p => p.Add(c => c.Path, Path));
        cut.WaitForAssertion(() => Assert.Contains("srv1", cut.Find("pre").TextContent));

        await cut.FindAll("button").Single(b => b.TextContent.Trim() == "Delete").ClickAsync(new());
        // Delete asks for confirmation in a modal, and its submit button does the deleting.
        await cut.Find("[data-testid=File-submit]").ClickAsync(new());

        Assert.Equal("", cut.Find("pre").TextContent);
        Assert.Equal("", await Get<ITextFileStore>().ReadAllTextAsync(Path));
        // Both the file and the in-memory resources are emptied.
        Assert.Empty(await Get<IResourceCollection>().GetAllOfTypeAsync<Server>());
    }

    [Fact]
    public async Task The_console_prints_the_resources_and_an_error_for_an_unknown_kind()
    {
        await Add<Server>("srv1");
        var cut = Render<ConsoleEmulatorComponent>();

        cut.Find("input").Input("get server");
        // Each command runs on an Enter key press and prints into its own pre block, hence two
        // outputs.
        await cut.Find("input").KeyDownAsync(new KeyboardEventArgs { Key = "Enter" });
        cut.Find("input").Input("get toaster");
        await cut.Find("input").KeyDownAsync(new KeyboardEventArgs { Key = "Enter" });

        var outputs = cut.FindAll("pre").Select(p => p.TextContent).ToList();
        Assert.Equal(2, outputs.Count);
        Assert.Contains("srv1", outputs[0]);
        Assert.Contains("toaster", outputs[1]);
        // The error for the unknown kind names it and lists nothing from the servers.
        Assert.DoesNotContain("srv1", outputs[1]);
    }

    [Fact]
    public async Task The_inventory_page_shows_a_tag_group()
    {
        await Add<Server>("srv1");
        await Get<IAddTagUseCase<Server>>().ExecuteAsync("srv1", "prod");
        var cut = Render<AnsibleInventory>();

        await cut.Find("[data-testid=generate-inventory-button]").ClickAsync(new());

        // Line endings are normalized so the compare passes whatever the platform writes.
        Assert.Contains("[prod]\nsrv1", cut.Find("[data-testid=inventory-output]").TextContent.ReplaceLineEndings("\n"));
    }

    [Fact]
    public async Task The_add_form_refuses_a_blank_name()
    {
        var cut = Render<AddResourceComponent<Server>>();

        // Whitespace alone counts as blank, so nothing is added.
        cut.Find("[data-testid=add-server-input]").Input("  ");
        await cut.Find("[data-testid=add-server-button]").ClickAsync(new());

        Assert.Equal("name is required", cut.Find("[data-testid=add-server-error]").TextContent);
        Assert.Empty(await Get<IResourceCollection>().GetAllOfTypeAsync<Server>());
    }
}
