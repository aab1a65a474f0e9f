namespace Welmerio.App.Mobil.Utils;

public static class Continue
{
    /// <summary>
    /// Leaves the start page for the menu without asking the server about the version.
    /// </summary>
    public static Task effect() => Shell.Current.GoToAsync(nameof(MainApp));
}
