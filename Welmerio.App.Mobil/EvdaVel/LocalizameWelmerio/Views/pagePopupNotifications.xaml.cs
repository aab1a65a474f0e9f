using CommunityToolkit.Maui.Views;
using Welmerio.App.Mobil.Utils;

namespace Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.Views;

/// <summary>
/// The notifications given since the map was last cleared, newest first.
/// </summary>
public partial class pagePopupNotifications : Popup
{
    public pagePopupNotifications()
    {
        InitializeComponent();
        CollectionViewNotifications.ItemsSource = ExtendedMethod.listNotificationMessages.AsEnumerable().Reverse().ToList();
    }

    private void BtnClose_Clicked(object sender, EventArgs e)
    {
        Close();
    }
}
