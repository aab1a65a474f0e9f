using CommunityToolkit.Maui.Views;

namespace Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.Views;

/// <summary>
/// Asks whether to turn notifications on; closes with the answer.
/// </summary>
public partial class NotificationActivePopup : Popup
{
    public NotificationActivePopup()
    {
        InitializeComponent();
    }

    private void BtnYes_Clicked(object sender, EventArgs e) => Close(true);

    private void BtnNo_Clicked(object sender, EventArgs e) => Close(false);
}
