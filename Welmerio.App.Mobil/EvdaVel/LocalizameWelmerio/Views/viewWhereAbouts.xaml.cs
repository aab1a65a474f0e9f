namespace Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.Views;

/// <summary>
/// Icon of a stop's pin: its name over a point of its route's colour.
/// </summary>
public partial class viewWhereAbouts : ContentView
{
    public viewWhereAbouts(string name, string code_route, string code_color)
    {
        InitializeComponent();
        LbName.Text = name;
        PointRoute.Fill = new SolidColorBrush(Color.FromArgb(code_color));
    }
}
