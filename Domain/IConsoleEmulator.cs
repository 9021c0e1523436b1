namespace RackPeek.Domain;

/// <summary>
/// Runs one command line and returns what it printed.
/// </summary>
public interface IConsoleEmulator
{
    Task<string> Execute(string input);
}
