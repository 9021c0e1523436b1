namespace RackPeek.Domain.Persistence;

/// <summary>
/// Text files on disk; a relative path is taken from the base folder the program sets.
/// </summary>
public class FileSystemTextFileStore(string baseFolder) : ITextFileStore
{
    private string Resolve(string path) => Path.Combine(baseFolder, path);

    public Task<bool> ExistsAsync(string path) => Task.FromResult(File.Exists(Resolve(path)));

    public Task<string> ReadAllTextAsync(string path) => File.ReadAllTextAsync(Resolve(path));

    public Task WriteAllTextAsync(string path, string text)
    {
        var fullPath = Resolve(path);
        Directory.CreateDirectory(Path.GetDirectoryName(fullPath)!);
        return File.WriteAllTextAsync(fullPath, text);
    }
}
