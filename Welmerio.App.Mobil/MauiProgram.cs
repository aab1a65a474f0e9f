/*
 * Builds the MAUI application: it enables the notification, toolkit, maps and shell libraries,
 * maps font files to the aliases used in XAML, and registers services and pages in the dependency
 * container. App is created by the container, so its constructor receives the repositories and
 * speech service registered here.
 */
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Media;
using Welmerio.App.Mobil.EvdaVel.FarmaciaWelmerio.Views;
using Welmerio.App.Mobil.EvdaVel.FarmaciaWelmerio.Views.Controls;
using Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.Views;
using Localization.Artifact.Api;
using Localization.Artifact.Repository;
using Maui.GoogleMaps.Hosting;
using Pharmacy.Artifact.Api;
using Plugin.LocalNotification;
using SimpleToolkit.Core;
using SimpleToolkit.SimpleShell;
using System.Data.Common;
using System.Globalization;

namespace Welmerio.App.Mobil;

/// <summary>
/// Represents the main program of the mobile application.
/// </summary>
public static class MauiProgram
{
    /// <summary>
    /// Creates and configures the MauiApp.
    /// </summary>
    /// <returns>The configured MauiApp.</returns>
    public static MauiApp CreateMauiApp()
	{
		var builder = MauiApp.CreateBuilder();
		builder
			.UseMauiApp<App>()
            .UseLocalNotification()
            .UseMauiCommunityToolkit()
            .UseGoogleMaps()
            .UseSimpleToolkit()
            .UseSimpleShell()
			.ConfigureFonts(fonts =>
			{
				// The second argument is the alias that FontFamily values must use, not the file
				// name.
				fonts.AddFont("Metropolis-Medium.otf", "Met");
				fonts.AddFont("OpenSans-VariableFontt.ttf", "OpenSansRegular");
                fonts.AddFont("bahnschrift.ttf", "Bah");
            });

        var culture = new CultureInfo("es-CL");
        culture.NumberFormat = new NumberFormatInfo
        {
            NumberGroupSeparator = ".",
            CurrencyGroupSeparator = ".",
            NumberDecimalSeparator = ",",
            CurrencyDecimalSeparator = ","
        };

        // As singletons, the container gives App one shared instance of each repository for the
        // life of the process.
        builder.Services.AddSingleton<dbRepository<RoutesPlanningRepository>>();
        builder.Services.AddSingleton<dbRepository<WhereaboutsRepository>>();

        // Two classes share the name CallApi, so each is registered by its full namespace.
        builder.Services.AddSingleton<Localization.Artifact.Api.CallApi>();
        builder.Services.AddSingleton<Pharmacy.Artifact.Api.CallApi>();

        //Main
        builder.Services.AddSingleton<MainApp>();
        // Pages are singletons, so any resolution from the container returns the same instance;
        // MainApp bypasses this by constructing pages with new.
        builder.Services.AddSingleton<pageValidate>();

        //Localization
        builder.Services.AddSingleton<MainLocalization>();
        builder.Services.AddSingleton<pageSearch>();

        //Pharmacy
        builder.Services.AddSingleton<MainPharmacyTotem>();
        builder.Services.AddSingleton<MainPharmacy>();
        builder.Services.AddSingleton<pageProduct>();

        //Controls
        builder.Services.AddSingleton<viewProducts>();
        builder.Services.AddSingleton<viewProductsSmall>();
        builder.Services.AddSingleton<viewProductsRelational>();

        builder.Services.AddSingleton(Connectivity.Current);
        // Maps ISpeechToText to its implementation; this is the service App's constructor receives
        // and MainApp later passes to MainPharmacy.
        builder.Services.AddSingleton<ISpeechToText, SpeechToTextImplementation>();

        return builder.Build();
    }
}
