/*
 * Runs a line of text as Spectre.Console.Cli command arguments and returns everything the command
 * wrote, with commands resolved through the supplied service provider.
 */
using RackPeek.Domain;
using Shared.Rcl.Commands.Resource.Get;
using Spectre.Console;
using Spectre.Console.Cli;
using Spectre.Console.Testing;

namespace Shared.Rcl;

public class ConsoleEmulator : IConsoleEmulator
{
    public ConsoleEmulator(IServiceProvider provider)
    {
        var registrar = new TypeRegistrar(provider);
        App = new CommandApp(registrar);
        CliBootstrap.BuildApp(App);
    }

    public CommandApp App { get; }

    public async Task<string> Execute(string input)
    {
        var testConsole = new TestConsole();
        testConsole.Width(120);
        AnsiConsole.Console = testConsole; // needed for Spectre to use the test console
        App.Configure(c => { c.Settings.Console = testConsole; });
        // Splitting is on single spaces only, so quoted text is not kept together; whitespace-only
        // input gives an empty argument array.
        var args = input.Split(" ", StringSplitOptions.RemoveEmptyEntries);
        await App.RunAsync(args);

        return testConsole.Output;
    }
}
