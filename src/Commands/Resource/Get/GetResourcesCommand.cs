using System.ComponentModel;
using RackPeek.Domain.Persistence;
using Spectre.Console;
using Spectre.Console.Cli;
using DomainResource = RackPeek.Domain.Resources.Resource;

namespace Shared.Rcl.Commands.Resource.Get;

/// <summary>
/// get [kind]: prints the stored resources as a table of name, kind and what each runs on. The
/// kind is matched ignoring case; an unknown kind is an error.
/// </summary>
public sealed class GetResourcesCommand(IResourceCollection resources) : AsyncCommand<GetResourcesCommand.Settings>
{
    public sealed class Settings : CommandSettings
    {
        [CommandArgument(0, "[kind]")]
        [Description("Only resources of this kind, e.g. Server, System or Service.")]
        public string? Kind { get; set; }
    }

    public override async Task<int> ExecuteAsync(CommandContext context, Settings settings, CancellationToken cancellationToken)
    {
        Type? kindType = null;
        if (!string.IsNullOrWhiteSpace(settings.Kind))
        {
            var match = DomainResource.KindTypes
                .FirstOrDefault(k => string.Equals(k.Key, settings.Kind, StringComparison.OrdinalIgnoreCase));
            if (match.Value is null)
            {
                AnsiConsole.MarkupLine($"[red]Unknown kind '{Markup.Escape(settings.Kind)}'.[/] Kinds: {string.Join(", ", DomainResource.KindTypes.Keys)}");
                return 1;
            }

            kindType = match.Value;
        }

        var all = await resources.GetAllOfTypeAsync<DomainResource>();

        var table = new Table()
            .AddColumn("Name")
            .AddColumn("Kind")
            .AddColumn("Runs on");

        // Cells are Text, not markup, so names with square brackets print as they are.
        foreach (var resource in all.Where(r => kindType is null || r.GetType() == kindType))
        {
            table.AddRow(
                new Text(resource.Name),
                new Text(resource.Kind),
                new Text(string.Join(", ", resource.RunsOn ?? [])));
        }

        AnsiConsole.Write(table);
        return 0;
    }
}
