using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using RackPeek.Domain;

namespace Shared.Rcl.Console;

/// <summary>
/// A command prompt over the console emulator: each command run is listed with its output under
/// the earlier ones.
/// </summary>
public partial class ConsoleEmulatorComponent
{
    private sealed record Entry(string Command, string Output);

    [Inject] private IConsoleEmulator Emulator { get; set; } = default!;

    private readonly List<Entry> _history = new();
    private string _input = string.Empty;
    private bool _isRunning;

    private async Task OnKeyDown(KeyboardEventArgs e)
    {
        if (e.Key == "Enter")
            await RunAsync();
    }

    /// <summary>
    /// A blank line runs nothing. An exception from the emulator is shown as the output.
    /// </summary>
    private async Task RunAsync()
    {
        var command = _input.Trim();
        if (command.Length == 0 || _isRunning)
            return;

        _isRunning = true;
        string output;
        try
        {
            output = await Emulator.Execute(command);
        }
        catch (Exception ex)
        {
            output = ex.Message;
        }
        finally
        {
            _isRunning = false;
        }

        _history.Add(new Entry(command, output));
        _input = string.Empty;
    }
}
