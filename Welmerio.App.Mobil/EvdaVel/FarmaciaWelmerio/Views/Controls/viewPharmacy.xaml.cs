/*
 * Builds a map that shows three fixed pharmacy locations. The constructor sets the map's gestures,
 * traffic layer and a style JSON from ExtendedMethod.GetMap, then starts GetPharmacy without
 * awaiting it. GetPharmacy shows a loading mask and calls the location API on a background thread.
 * When that call returns, it queues pin creation on the main thread, which also hides the mask.
 * Each pin's icon is a viewPinMap rendered to a bitmap. If the API call throws, the mask is hidden
 * and a connection alert is shown instead.
 */
using Pharmacy.Artifact.Api;
using Pharmacy.Artifact.Model;
using Maui.GoogleMaps;
using Acr.UserDialogs;
using Welmerio.App.Mobil.Utils;

namespace Welmerio.App.Mobil.EvdaVel.FarmaciaWelmerio.Views.Controls;

public partial class viewPharmacy : Grid
{
    /// <summary>
    /// Each access creates a new CallApi instance.
    /// </summary>
    private CallApi endPoint => new CallApi();
    public viewPharmacy()
    {
        InitializeComponent();
        map.UiSettings.ZoomControlsEnabled = false;
        map.UiSettings.ZoomGesturesEnabled = true;
        map.UiSettings.CompassEnabled = false;
        map.IsTrafficEnabled = true;
        map.MapStyle = Maui.GoogleMaps.MapStyle.FromJson(ExtendedMethod.GetMap(TypeMap.Uber));
        // Not awaited, so the constructor returns at once; failures of the API call are handled
        // inside GetPharmacy.
        GetPharmacy();
    }

    private async Task GetPharmacy()
    {
        UserDialogs.Instance.ShowLoading("Cargando Localización de las Farmacias Comunales.",MaskType.Clear);
        try
        {
            await Task.Run(async () => {
                // Pins are added only after this call completes without throwing; if it throws,
                // the catch below runs instead.
                await endPoint.GetLocationPharmacy();
                // Pins and the loading dialog belong to the UI, so they are changed on the main
                // thread.
                MainThread.BeginInvokeOnMainThread(async () => {
                    // The icon is drawn from a 260 by 95 view holding a viewPinMap at image scale
                    // 1, aligned to the bottom.
                    Pin pinOne = new Pin
                    {
                        Position = new Position(-33.184056339644705, -70.65358501167545),
                        Label = "Farmacia Comunal Norte",
                        Icon = BitmapDescriptorFactory.FromView(() => new ContentView { WidthRequest = 260, HeightRequest = 95, Margin = new Thickness(0, 0, 0, 0), VerticalOptions = LayoutOptions.End, Content = new viewPinMap("Norte", "Calle Uno 123, \nParadero 10", "pharmacy_map.png", 1) }),
                    };
                    Pin pinTwo = new Pin
                    {
                        Position = new Position(-33.206071866894234, -70.67042519413775),
                        Label = "Farmacia Comunal Welmerio",
                        Icon = BitmapDescriptorFactory.FromView(() => new ContentView { WidthRequest = 260, HeightRequest = 95, Margin = new Thickness(0, 0, 0, 0), VerticalOptions = LayoutOptions.End, Content = new viewPinMap("Welmerio", "Calle Dos 456", "pharmacy_map.png", 1) }),
                    };
                    Pin pinThree = new Pin
                    {
                        Position = new Position(-33.28714596651116, -70.69998930371963),
                        Label = "Farmacia Comunal Sur",
                        Icon = BitmapDescriptorFactory.FromView(() => new ContentView { WidthRequest = 260, HeightRequest = 95, Margin = new Thickness(0, 0, 0, 0), VerticalOptions = LayoutOptions.End, Content = new viewPinMap("Sur", "(Avda. Tres #789), Edif. Central Local 01A", "pharmacy_map.png", 1) }),
                    };

                    map.Pins.Add(pinOne);
                    map.Pins.Add(pinTwo);
                    map.Pins.Add(pinThree);

                    // Hiding the mask here keeps it visible until all three pins are on the map.
                    UserDialogs.Instance.HideLoading();
                });
            });
        }
        catch (Exception)
        {
            UserDialogs.Instance.HideLoading();
            await Application.Current.MainPage.DisplayAlert("Problema de Conexión", "Parece que no estás conectado a internet. Por favor, verifica tu conexión y vuelve a intentarlo.", "OK");
        }
    }

    /// <summary>
    /// Draws a circle with the given radius in metres around position, tagged "cc".
    /// </summary>
    private void AddCircleToMap(Position position, float radius)
    {
        Circle circle = CreateCircle(radius, "cc");
        circle.Center = position;
        map.Circles.Add(circle);
    }
    /// <summary>
    /// The circle has a purple 2-wide outline and a blue fill with alpha 32 of 255, about 12
    /// percent opaque. No centre is set, so callers must set Center.
    /// </summary>
    private Circle CreateCircle(float radius, string tag)
    {
        return new Circle
        {
            Radius = Distance.FromMeters(radius),
            StrokeColor = Colors.Purple,
            StrokeWidth = 2,
            FillColor = Color.FromRgba(0, 0, 255, 32),
            Tag = tag
        };
    }

    
}
