/*
 * Sets up the Google map on the localization page and handles its user events: map settings, the
 * pin and route collections, radius circles, a zoom cap when the camera stops, leaving the page,
 * and switching notifications on or off per route. The initialization methods reset shared fields
 * (pin lists, route collections, the static notification message list) that the rest of the class
 * works with. The exit handler clears the polling flags and stops every timer and location updates
 * before returning to the root page.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Maui.Behaviors;
using Localization.Artifact.Model;
using Maui.GoogleMaps;
using Microsoft.Maui.Platform;
using Welmerio.App.Mobil.Utils;

namespace Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.Views;

public partial class MainLocalization : ContentPage
{
    void InitializeMapSettings()
    {
        map.UiSettings.ZoomControlsEnabled = false;
        map.UiSettings.ZoomGesturesEnabled = true;
        map.IsTrafficEnabled = true;
        map.MapStyle = MapStyle.FromJson(ExtendedMethod.GetMap(TypeMap.Uber));
        // Each time the camera comes to rest, Map_CameraIdled runs and enforces the zoom ceiling.
        map.CameraIdled += Map_CameraIdled;
    }
    void InitializePinsAndRoutes()
    {
        pins = new List<Pin>();
        whereaboutsPin = new List<Pin>();
        routePlannings = new ObservableCollection<RoutesWhereabouts>();
        routePlanningsRepository = new ObservableCollection<RoutesWhereabouts>();
        ExtendedMethod.listNotificationMessages = new List<NotificationMessage>();
        // Clearing ItemsSource detaches the list from any earlier routes; the new collections
        // created above are not bound to it here.
        CollectionViewRoutes.ItemsSource = null;
        pinLocation = new Pin
        {
            Icon = BitmapDescriptorFactory.FromBundle("mylocation"),
            Label = "Mi Localización",
        };
    }
    /// <summary>
    /// Every circle gets the same purple 2-unit stroke and a translucent blue fill (alpha 32 of
    /// 255); the radius is in meters and the center is left for the caller to set.
    /// </summary>
    Circle CreateCircle(float radius, string tag)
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
    /// <summary>
    /// Three templates of 40, 80 and 120 m, told apart by tag; they get no center and are not added
    /// to the map here.
    /// </summary>
    void InitializeCircles()
    {
        cl1 = CreateCircle(40, "cl1");
        cl2 = CreateCircle(80, "cl2");
        cl3 = CreateCircle(120, "cl3");
    }
    void AddCircleToMap(Position position, float radius)
    {
        // Unlike cl1 to cl3, this circle gets a center and is added to the map at once, always
        // tagged "cc".
        var circle = CreateCircle(radius, "cc");
        circle.Center = position;
        map.Circles.Add(circle);
    }
    async void Map_CameraIdled(object sender, CameraIdledEventArgs e)
    {
        camera = e.Position;
        CameraZoom = camera.Zoom;

        // Example: the camera stops at zoom 18, so it animates back to 16.7 over one second on the
        // same target; when that animation ends, the idle event sees 16.7 and does nothing.
        if (CameraZoom > 16.7)
        {
            await map.AnimateCamera(CameraUpdateFactory.NewPositionZoom(camera.Target, 16.7), TimeSpan.FromSeconds(1));
        }
    }
    async void BtnMain_Clicked(object sender, EventArgs e)
    {
        // Pulses the button, growing by 0.2 and returning to its current scale.
        await ExtendedMethod.effect(alertew, alertew.Scale + 0.2, alertew.Scale);
        if (await DisplayAlert("Inicio", "¿Deseas Salir de Localízame Welmerio?", "Aceptar", "Cancelar"))
        {
            task_timer_getpositions = false;
            task_timer_get_devices_all_pisition = false;
            // The null-conditional calls skip timers that were never created.
            timer_get_devices_all_pisition?.Stop();
            timer_getpositions?.Stop();
            timer_estimated_time?.Stop();
            timer_getposition?.Stop();
            timer_location?.Stop();
            timer_estimated_time_repository?.Stop();
            StopLocationUpdates();
            await Shell.Current.Navigation.PopToRootAsync();
        }
    }
  
    async void btnAlert(object sender, EventArgs e)
    {
        if (sender is ImageButton button)
        {
            await ExtendedMethod.effect(button, button.Scale + 0.2, button.Scale);

            if (button.BindingContext is RoutesWhereabouts data)
            {
                // The current icon file decides the direction: the active icon turns every
                // whereabout off, the plain icon turns them on, and any other source changes
                // neither the icon nor the data.
                switch ((button.Source as FileImageSource)?.File)
                {
                    case "notificationactive.png":
                        button.Source = ImageSource.FromFile("notification.png");
                        await Task.Run(() =>
                        {
                            data.Whereabouts.ToList().ForEach(y => y.active = false);
                        });
                        break;
                    case "notification.png":
                        button.Source = ImageSource.FromFile("notificationactive.png");
                        await Task.Run(() =>
                        {
                            data.Whereabouts.ToList().ForEach(y => y.active = true);
                        });
                        break;
                }
            }
        }
    }
}
