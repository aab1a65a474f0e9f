using Microsoft.Maui.Controls;

namespace Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.Views;

[QueryProperty(nameof(SetStyleMap), "style")]
[QueryProperty(nameof(ListRoutesPlannings), "RoutesPlannings")]
public partial class MainLocalization : ContentPage
{
}
