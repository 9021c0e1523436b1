namespace Shared.Rcl;

/// <summary>
/// A placeholder class with an empty body.
/// </summary>
public class _Imports
{
    protected void Execute()
    {
    }
}
