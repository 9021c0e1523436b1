namespace RackPeek.Domain.Persistence;

/// <summary>
/// Reads and writes whole text files; a relative path is resolved by the implementation.
/// </summary>
public interface ITextFileStore
{
    Task<bool> ExistsAsync(string path);
    Task<string> ReadAllTextAsync(string path);
    Task WriteAllTextAsync(string path, string text);
}
