using Localization.Artifact.Model;

namespace Welmerio.App.Mobil.Utils;

public static class ExtendedMethod
{
    /// <summary>
    /// Notifications given since the map was last cleared; a stop in this list is not announced
    /// again.
    /// </summary>
    public static List<NotificationMessage> listNotificationMessages = new();

    public static Task effect(this Button button) => effect((VisualElement)button);

    /// <summary>
    /// Press animation: the element shrinks a little and comes back.
    /// </summary>
    public static Task effect(VisualElement element) => effect(element, element.Scale * 0.9, element.Scale);

    /// <summary>
    /// Press animation: the element scales to scaleUp, then settles at scaleBack.
    /// </summary>
    public static async Task effect(VisualElement element, double scaleUp, double scaleBack)
    {
        await element.ScaleTo(scaleUp, 100);
        await element.ScaleTo(scaleBack, 100);
    }

    /// <summary>
    /// Map style as JSON: 0 the map's own, then TypeMap.Light, TypeMap.Gold and TypeMap.Uber.
    /// </summary>
    public static string GetMap(int style) => style switch
    {
        TypeMap.Light => """[{"elementType":"geometry","stylers":[{"color":"#f5f5f5"}]},{"featureType":"poi","stylers":[{"visibility":"off"}]},{"featureType":"water","stylers":[{"color":"#c9c9c9"}]}]""",
        TypeMap.Gold => """[{"elementType":"geometry","stylers":[{"color":"#ebe3cd"}]},{"featureType":"road","elementType":"geometry","stylers":[{"color":"#f5f1e6"}]},{"featureType":"water","stylers":[{"color":"#b9d3c2"}]}]""",
        TypeMap.Uber => """[{"elementType":"geometry","stylers":[{"color":"#1d2c4d"}]},{"elementType":"labels.text.fill","stylers":[{"color":"#8ec3b9"}]},{"featureType":"road","elementType":"geometry","stylers":[{"color":"#304a7d"}]},{"featureType":"water","stylers":[{"color":"#0e1626"}]}]""",
        _ => "[]"
    };

    /// <summary>
    /// Whether the phone's location is turned on and may be read.
    /// </summary>
    public static async Task<bool> IsButtonLocationEnabled()
    {
        try
        {
            await Geolocation.Default.GetLastKnownLocationAsync();
            return true;
        }
        catch (Exception e) when (e is FeatureNotEnabledException or FeatureNotSupportedException or PermissionException)
        {
            return false;
        }
    }

    public static Task<Location?> GetCurrentLocation() =>
        Geolocation.Default.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10)));

    /// <summary>
    /// Shares a picture of the view through the phone's share sheet.
    /// </summary>
    public static async Task ShareImage(View view)
    {
        var picture = await view.CaptureAsync();
        var file = Path.Combine(FileSystem.CacheDirectory, "producto.png");
        using (var stream = File.Create(file))
            await picture!.CopyToAsync(stream);
        await Share.Default.RequestAsync(new ShareFileRequest { Title = "Farmacia Welmerio", File = new ShareFile(file) });
    }
}
