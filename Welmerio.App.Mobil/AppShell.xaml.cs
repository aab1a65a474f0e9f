/*
 * Sets up the root shell: it registers each page and product view type under a route name so Shell
 * navigation can create them by string, then hides both the shell navigation bar and the
 * NavigationPage bar on the shell itself.
 */
using Welmerio.App.Mobil.EvdaVel.FarmaciaWelmerio.Views;
using Welmerio.App.Mobil.EvdaVel.FarmaciaWelmerio.Views.Controls;
using Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.Views;

namespace Welmerio.App.Mobil;

/// <summary>
/// Represents the main shell of the application.
/// </summary>
public partial class AppShell : Shell
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AppShell"/> class.
    /// </summary>
    public AppShell()
    {
        InitializeComponent();

        // Route strings come from nameof, so renaming a class also changes the route that
        // navigation must use.
        Routing.RegisterRoute(nameof(MainApp), typeof(MainApp));
        Routing.RegisterRoute(nameof(pageValidate), typeof(pageValidate));
        Routing.RegisterRoute(nameof(pageInfo), typeof(pageInfo));

        //Localization
        Routing.RegisterRoute(nameof(MainLocalization), typeof(MainLocalization));
        Routing.RegisterRoute(nameof(pageSearch), typeof(pageSearch));

        //Pharmacy
        Routing.RegisterRoute(nameof(MainPharmacy), typeof(MainPharmacy));
        Routing.RegisterRoute(nameof(pageProduct), typeof(pageProduct));
        Routing.RegisterRoute(nameof(viewProducts), typeof(viewProducts));
        Routing.RegisterRoute(nameof(viewProductsSmall), typeof(viewProductsSmall));
        Routing.RegisterRoute(nameof(viewProductsRelational), typeof(viewProductsRelational));
        Routing.RegisterRoute(nameof(MainPharmacyTotem), typeof(MainPharmacyTotem));

        // Lets bindings declared in the shell's XAML resolve against this shell instance.
        BindingContext = this;

        Shell.SetNavBarIsVisible(this, false);
        NavigationPage.SetHasNavigationBar(this, false);
    }
}
