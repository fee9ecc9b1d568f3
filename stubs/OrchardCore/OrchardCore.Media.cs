// Stand-in: the host's media store, the folder Cms:MediaPath.

namespace OrchardCore.Media;

public interface IMediaFileStore
{
    Task<Stream> GetFileStreamAsync(string path);

    Task CreateFileFromStreamAsync(string path, Stream inputStream, bool overwrite = false);

    string Combine(params string[] paths);
}

public sealed class MediaFileStore(IConfiguration configuration) : IMediaFileStore
{
    public Task<Stream> GetFileStreamAsync(string path) => Task.FromResult<Stream>(File.OpenRead(FullPath(path)));

    public async Task CreateFileFromStreamAsync(string path, Stream inputStream, bool overwrite = false)
    {
        var fullPath = FullPath(path);
        if (!overwrite && File.Exists(fullPath))
        {
            // Throws IOException, not OrchardCore's FileStoreException.
            throw new IOException($"Cannot create the media file '{path}' because it already exists.");
        }

        Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
        using var file = File.Create(fullPath);
        await inputStream.CopyToAsync(file);
    }

    /// <summary>
    /// Joins with the OS separator, a backslash on Windows, unlike OrchardCore's Combine, which
    /// always uses '/'.
    /// </summary>
    public string Combine(params string[] paths) => Path.Join(paths);

    private string FullPath(string path) => Path.Combine(configuration["Cms:MediaPath"], path.TrimStart('/'));
}
