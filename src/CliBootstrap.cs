using Shared.Rcl.Commands.Resource.Get;
using Spectre.Console.Cli;

namespace Shared.Rcl;

/// <summary>
/// Registers the command-line commands on an app; the commands themselves are resolved from the
/// service provider (see AddCommands).
/// </summary>
public static class CliBootstrap
{
    public static void BuildApp(CommandApp app)
    {
        app.Configure(config =>
        {
            config.AddCommand<GetResourcesCommand>("get")
                .WithDescription("List the stored resources, optionally only those of one kind.")
                .WithExample("get")
                .WithExample("get", "server");
        });
    }
}
