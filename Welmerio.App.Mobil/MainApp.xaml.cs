using CommunityToolkit.Maui.Views;
using Welmerio.App.Mobil.EvdaVel.FarmaciaWelmerio.Views;
using Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.Views;
using Welmerio.App.Mobil.Utils;
using Microsoft.Maui.Platform;
using Plugin.LocalNotification;
using System;
using System.Runtime.CompilerServices;

namespace Welmerio.App.Mobil;

/// <summary>
/// Represents the main application page.
/// </summary>
public partial class MainApp : ContentPage
{
    private int id_aplication;

    private Image ImgCorouse;

    /// <summary>
    /// Initializes a new instance of the <see cref="MainApp"/> class.
    /// </summary>
    public MainApp()
	{
		InitializeComponent();
        // Starts on service 1 so the screen and btnApp target agree with the coloured bus icon set
        // below.
        id_aplication = 1;

        GetInfo(id_aplication);

        // Initial icons: bus coloured, the others grey, matching id 1.
        ImgLocalizame.Source = "ico_localizame_bus.png";
        ImgFarmacia.Source = "ico_farmacia_capsula_gris.png";
        ImgWelmerio.Source = "colinasomostodocolor_small_grey.png";
        ImgTarjeta.Source = "caja_vecina_grey.png";
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        Shell.SetNavBarIsVisible(this, false);
        NavigationPage.SetHasNavigationBar(this, false);
    }

    /// <summary>
    /// Shows the info popup every time the page is navigated to, not only on first launch; Stop
    /// runs after the popup closes.
    /// </summary>
    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);

        pagePopupInfo popup = new pagePopupInfo();
        await this.ShowPopupAsync(popup);

        popup.Stop();
    }

    /// <summary>
    /// Handles the click event of the Localizame button.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event arguments.</param>
    private async void BtnLocalizame_Clicked(object sender, EventArgs e)
    {
        // The selected border is raised above the other three; each handler sets all four ZIndex
        // values and all four icons so only one service looks active.
        BrdLocalizame.ZIndex = 1;
        BrdFarmacia.ZIndex = -1;
        BrdWelmerio.ZIndex = -1;
        BrdTarjeta.ZIndex = -1;

        ImgLocalizame.Source = "ico_localizame_bus.png";
        ImgFarmacia.Source = "ico_farmacia_capsula_gris.png";
        ImgWelmerio.Source = "colinasomostodocolor_small_grey.png";
        ImgTarjeta.Source = "caja_vecina_grey.png";

        // Updates id_aplication, which btnApp_Clicked later reads to decide where to go.
        GetInfo(1);

        // Grows the icon by 0.2 over its current scale and returns it to the original scale.
        await ExtendedMethod.effect(ImgLocalizame, ImgLocalizame.Scale + 0.2, ImgLocalizame.Scale);
    }

    /// <summary>
    /// Handles the click event of the Farmacia button.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event arguments.</param>
    private async void BtnFarmacia_Clicked(object sender, EventArgs e)
    {
        BrdFarmacia.ZIndex = 1;
        BrdLocalizame.ZIndex = -1;
        BrdWelmerio.ZIndex = -1;
        BrdTarjeta.ZIndex = -1;

        ImgLocalizame.Source = "ico_localizame_bus_gris.png";
        ImgFarmacia.Source = "ico_farmacia_capsula.png";
        ImgWelmerio.Source = "colinasomostodocolor_small_grey.png";
        ImgTarjeta.Source = "caja_vecina_grey.png";

        GetInfo(2);

        await ExtendedMethod.effect(ImgFarmacia, ImgFarmacia.Scale + 0.2, ImgFarmacia.Scale);
    }

    /// <summary>
    /// Handles the Clicked event of the BtnWelmerio button.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event arguments.</param>
    private async void BtnWelmerio_Clicked(object sender, EventArgs e)
    {
        BrdWelmerio.ZIndex = 1;
        BrdLocalizame.ZIndex = -1;
        BrdFarmacia.ZIndex = -1;
        BrdTarjeta.ZIndex = -1;

        ImgLocalizame.Source = "ico_localizame_bus_gris.png";
        ImgFarmacia.Source = "ico_farmacia_capsula_gris.png";
        ImgWelmerio.Source = "colinasomostodocolor_small.png";
        ImgTarjeta.Source = "caja_vecina_grey.png";

        GetInfo(3);

        await ExtendedMethod.effect(ImgWelmerio, ImgWelmerio.Scale + 0.2, ImgWelmerio.Scale);
    }

    /// <summary>
    /// Event handler for the Clicked event of the BtnTarjeta button.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event arguments.</param>
    private async void BtnTarjeta_Clicked(object sender, EventArgs e)
    {
        BrdTarjeta.ZIndex = 1;
        BrdLocalizame.ZIndex = -1;
        BrdWelmerio.ZIndex = -1;
        BrdFarmacia.ZIndex = -1;

        ImgLocalizame.Source = "ico_localizame_bus_gris.png";
        ImgFarmacia.Source = "ico_farmacia_capsula_gris.png";
        ImgWelmerio.Source = "colinasomostodocolor_small_grey.png";
        ImgTarjeta.Source = "caja_vecina.png";

        GetInfo(4);

        await ExtendedMethod.effect(ImgTarjeta, ImgTarjeta.Scale + 0.2, ImgTarjeta.Scale);
    }

    /// <summary>
    /// Retrieves the information based on the specified ID.
    /// </summary>
    /// <param name="id">The ID of the application.</param>
    private void GetInfo(int id)
    {
        // Stored even when id is outside 1-4; then the labels stay as they were and btnApp does
        // nothing.
        id_aplication = id;

        switch (id)
        {
            case 1:
                LbTitulo.Text = "LOCALÍZAME WELMERIO";
                btnApp.Text = "Ir a Localízame Welmerio";
                ImgLogo.Source = "main_localizame.png";
                // On small screens the logo is pulled up by a negative top margin; each service
                // uses its own offset (40, 10, 35, 10) tuned to its image.
                ImgLogo.Margin = ScreenSizeHelper.IsSmallScreen() ? new Thickness(0, -40, 0, 0) : new Thickness(0);
                break;

            case 2:
                LbTitulo.Text = "FARMACIA WELMERIO";
                btnApp.Text = "Ir a Farmacia Welmerio";
                ImgLogo.Source = "main_farmacia.png";
                ImgLogo.Margin = ScreenSizeHelper.IsSmallScreen() ? new Thickness(0, -10, 0, 0) : new Thickness(0);
                break;

            case 3:
                LbTitulo.Text = "TRÁMITES DESDE LA WEB MUNICIPAL";
                btnApp.Text = "Ir a Trámites Welmerio";
                ImgLogo.Source = "main_tramite.png";
                ImgLogo.Margin = ScreenSizeHelper.IsSmallScreen() ? new Thickness(0, -35, 0, 0) : new Thickness(0);
                break;

            case 4:
                LbTitulo.Text = "TARJETA VECINA";
                btnApp.Text = "Ir a Tarjeta Vecina";
                ImgLogo.Source = "main_tarjeta.png";
                ImgLogo.Margin = ScreenSizeHelper.IsSmallScreen() ? new Thickness(0, -10, 0, 0) : new Thickness(0);
                break;
        }

    }

    /// <summary>
    /// Handles the click event of the application button.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event arguments.</param>
    private async void btnApp_Clicked(object sender, EventArgs e)
    {
        // The press animation is awaited before navigating so it finishes on this page.
        await ExtendedMethod.effect(btnApp);

        switch (id_aplication)
        {
            case 1:
                // Pages are built with new here, not resolved from the singleton registrations, so
                // each tap gets a fresh instance.
                await Shell.Current.Navigation.PushAsync(new MainLocalization());
                break;

            case 2:
                // MainPharmacy needs the speech service, taken from the App instance that received
                // it by injection.
                var speechToText = ((App)App.Current!).GetSpeechToTextService();
                await Shell.Current.Navigation.PushAsync(new MainPharmacy(speechToText));
                break;

            case 3:
                // Opens the procedures website in the external browser rather than inside the app.
                await Launcher.OpenAsync("https://www.municipio.example/tramites");
                break;

            case 4:
#if ANDROID
                string paquete = "cl.tarjetavecino.com.welmerio.welmerio_app";
                var context = Android.App.Application.Context;

                // Returns null when the package is not installed, which triggers the store
                // fallback.
                var intent = context.PackageManager.GetLaunchIntentForPackage(paquete);

                if (intent != null)
                {
                    context.StartActivity(intent);
                }
                else
                {
                    var i = new Android.Content.Intent(Android.Content.Intent.ActionView);
                    i.SetData(Android.Net.Uri.Parse("market://details?id=" + paquete));
                    // Restricts the market: link to the Play Store app.
                    i.SetPackage("com.android.vending");
                    // NewTask is required because the activity is started from the application
                    // context, not an Activity.
                    i.AddFlags(Android.Content.ActivityFlags.NewTask);
                    context.StartActivity(i);
                }
#endif
                break;
        }
    }

    private async void BtnInfo_Clicked(object sender, EventArgs e)
    {
        await ExtendedMethod.effect(BtnInfo, BtnInfo.Scale + 0.2, BtnInfo.Scale);

        pagePopupInfo popup = new pagePopupInfo();
        await this.ShowPopupAsync(popup);

        popup.Stop();
    }
}
