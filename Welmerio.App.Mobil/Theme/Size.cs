namespace Welmerio.App.Mobil.Theme;

/// <summary>
/// Font and icon sizes shared by the pages.
/// </summary>
public static class Size
{
    public const double Header7 = 14;
    public const double Body0 = 12;
    public const double SizeIconH1 = 70;
    public const double SizeIconH2 = 60;
    public const double SizeIconH3 = 50;
    public const double SizeIconH4 = 44;
}
