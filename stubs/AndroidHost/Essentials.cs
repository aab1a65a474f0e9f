// Stand-ins for the phone's services that MAUI Essentials only has on a platform (they throw on plain
// net10.0): preferences, network, GPS, launcher, device, display and share sheet. Each is installed
// through the internal setter of its Essentials class.
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Networking;

namespace Welmerio.AndroidHost;

public static class Essentials
{
    public static PreferencesStandIn Preferences { get; private set; } = null!;
    public static GeolocationStandIn Geolocation { get; } = new();
    public static LauncherStandIn Launcher { get; } = new();
    public static ConnectivityStandIn Connectivity { get; } = new();

    public static void Install()
    {
        FileSystemStandIn.Install();
        Preferences = new PreferencesStandIn(Path.Combine(FileSystem.AppDataDirectory, "preferences.json"));
        Set(typeof(Microsoft.Maui.Storage.Preferences), "SetDefault", Preferences);
        Set(typeof(Microsoft.Maui.Networking.Connectivity), "SetCurrent", Connectivity);
        Set(typeof(Microsoft.Maui.Devices.Sensors.Geolocation), "SetDefault", Geolocation);
        Set(typeof(Microsoft.Maui.ApplicationModel.Launcher), "SetDefault", Launcher);
        Set(typeof(DeviceInfo), "SetCurrent", new DeviceInfoStandIn());
        Set(typeof(DeviceDisplay), "SetCurrent", new DeviceDisplayStandIn());
        Set(typeof(Share), "SetDefault", new ShareStandIn());
    }

    private static void Set(Type essentials, string setter, object standIn) =>
        essentials.GetMethod(setter, BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, [standIn]);
}

/// <summary>
/// The app's preferences, kept in a JSON file of its data folder.
/// </summary>
public class PreferencesStandIn(string file) : IPreferences
{
    private readonly Dictionary<string, string> values =
        File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))! : new();

    /// <summary>
    /// sharedName is ignored, so every shared container uses the same keys. MAUI Preferences keeps
    /// each sharedName separate.
    /// </summary>
    public bool ContainsKey(string key, string? sharedName = null) => values.ContainsKey(key);

    public void Remove(string key, string? sharedName = null) => Save(() => values.Remove(key));

    public void Clear(string? sharedName = null) => Save(values.Clear);

    public void Set<T>(string key, T value, string? sharedName = null) =>
        Save(() => values[key] = Convert.ToString(value, CultureInfo.InvariantCulture)!);

    public T Get<T>(string key, T defaultValue, string? sharedName = null) =>
        values.TryGetValue(key, out var value) ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture) : defaultValue;

    private void Save(Action change)
    {
        lock (values)
        {
            change();
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }
    }
}

/// <summary>
/// The network: on Wi-Fi with Internet, unless a test takes the Internet away.
/// </summary>
public class ConnectivityStandIn : IConnectivity
{
    public IEnumerable<ConnectionProfile> ConnectionProfiles => [ConnectionProfile.WiFi];
    public NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    /// <summary>
    /// Subscribers are dropped and the event never fires, even when a test changes NetworkAccess.
    /// MAUI raises ConnectivityChanged when the network changes.
    /// </summary>
    public event EventHandler<ConnectivityChangedEventArgs>? ConnectivityChanged { add { } remove { } }
}

/// <summary>
/// The GPS: a fix set by the phone's user (the command gps), or off.
/// </summary>
public class GeolocationStandIn : IGeolocation
{
    public Location? Fix { get; set; } = new(-33.1950, -70.6700);

    public Task<Location?> GetLastKnownLocationAsync() => Task.FromResult(Current());

    public Task<Location?> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult(Current());

    private Location? Current() => Fix is null
        ? throw new FeatureNotEnabledException("Location services are not enabled on device.")
        : new Location(Fix.Latitude, Fix.Longitude, DateTimeOffset.Now);

    public bool IsListeningForeground => false;
    public bool IsEnabled => Fix is not null;
    public event EventHandler<GeolocationLocationChangedEventArgs>? LocationChanged { add { } remove { } }
    public event EventHandler<GeolocationListeningFailedEventArgs>? ListeningFailed { add { } remove { } }
    /// <summary>
    /// Listening never starts and LocationChanged never fires. In MAUI this call starts foreground
    /// updates and reports each new location.
    /// </summary>
    public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request) => Task.FromResult(false);
    public void StopListeningForeground() { }
}

/// <summary>
/// Opens nothing: it prints and keeps each address the app asks to open.
/// </summary>
public class LauncherStandIn : ILauncher
{
    public List<string> Opened { get; } = new();

    /// <summary>
    /// Always true, whatever the address. MAUI answers false when no app can open it.
    /// </summary>
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

    public Task<bool> OpenAsync(Uri uri)
    {
        lock (Opened) Opened.Add(uri.OriginalString);
        Console.WriteLine($"[abre] {uri.OriginalString}");
        return Task.FromResult(true);
    }

    public Task<bool> OpenAsync(OpenFileRequest request) => OpenAsync(new Uri(request.File!.FullPath));

    public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
}

public class DeviceInfoStandIn : IDeviceInfo
{
    public string Model => "AndroidHost";
    public string Manufacturer => "Welmerio";
    public string Name => "Teléfono de pruebas";
    public string VersionString => "14";
    public Version Version => new(14, 0);
    public DevicePlatform Platform => DevicePlatform.Android;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Virtual;
}

public class DeviceDisplayStandIn : IDeviceDisplay
{
    private bool keepScreenOn;

    public bool KeepScreenOn
    {
        get => keepScreenOn;
        set
        {
            keepScreenOn = value;
            Console.WriteLine($"[pantalla] siempre encendida: {(value ? "sí" : "no")}");
        }
    }

    public DisplayInfo MainDisplayInfo => new(1080, 2340, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
    public event EventHandler<DisplayInfoChangedEventArgs>? MainDisplayInfoChanged { add { } remove { } }
}

public class ShareStandIn : IShare
{
    public Task RequestAsync(ShareTextRequest request) => Print(request.Text);
    public Task RequestAsync(ShareFileRequest request) => Print(request.File?.FullPath);
    public Task RequestAsync(ShareMultipleFilesRequest request) => Print(string.Join(", ", request.Files!.Select(f => f.FullPath)));

    private static Task Print(string? what)
    {
        Console.WriteLine($"[compartir] {what}");
        return Task.CompletedTask;
    }
}
