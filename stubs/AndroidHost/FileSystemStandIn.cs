// Stand-in for the phone's storage (Microsoft.Maui.Storage.FileSystem), which throws on plain net10.0.
using System.Reflection;
using Microsoft.Maui.Storage;

namespace Welmerio.AndroidHost;

/// <summary>
/// The app's private folders: the data folder is the setting WELMERIO_DATA_DIR, else a folder under
/// the system temp; package files are read beside the program.
/// </summary>
public class FileSystemStandIn : IFileSystem
{
    public FileSystemStandIn()
    {
        AppDataDirectory = Environment.GetEnvironmentVariable("WELMERIO_DATA_DIR") is { Length: > 0 } dir
            ? dir
            : Path.Combine(Path.GetTempPath(), "welmerio-data");
        Directory.CreateDirectory(AppDataDirectory);
    }

    public string AppDataDirectory { get; }

    public string CacheDirectory => Path.GetTempPath();

    public Task<Stream> OpenAppPackageFileAsync(string filename) =>
        Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

    public Task<bool> AppPackageFileExistsAsync(string filename) =>
        Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));

    /// <summary>
    /// Installs a new stand-in as FileSystem.Current through its internal SetCurrent.
    /// </summary>
    public static void Install() =>
        typeof(FileSystem).GetMethod("SetCurrent", BindingFlags.NonPublic | BindingFlags.Static)!
            .Invoke(null, [new FileSystemStandIn()]);
}
