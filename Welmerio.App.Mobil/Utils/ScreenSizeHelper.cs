namespace Welmerio.App.Mobil.Utils;

public static class ScreenSizeHelper
{
    /// <summary>
    /// A screen under 700 points high, where the logos are pulled up.
    /// </summary>
    public static bool IsSmallScreen()
    {
        var display = DeviceDisplay.Current.MainDisplayInfo;
        return display.Height / display.Density < 700;
    }
}
