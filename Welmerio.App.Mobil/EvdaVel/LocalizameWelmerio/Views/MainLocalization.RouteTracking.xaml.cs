/*
 * Drives the live route-tracking map: service_get_position (one vehicle) and
 * service_get_multi_position (several vehicles) fetch stops and positions from ApiRest, rebuild
 * the map pins and circles, rebind the routes list, and start dispatcher timers whose ticks poll
 * vehicle positions, stop proximity and the user's location. process_get_position glides the
 * vehicle pin with MovePin, and a new glide cancels the one still running through the shared
 * animationTokenSource. Button handlers toggle per-stop favourite and notification flags, keeping
 * routePlannings, the bound items and the local App repositories in step. Map and list changes
 * happen on the main thread after the network calls return.
 */
using System.Collections.ObjectModel;
using System.Threading;
using Acr.UserDialogs;
using CommunityToolkit.Maui.Views;
using Welmerio.App.Controls;
using Welmerio.App.Mobil.Utils;
using Localization.Artifact.Api;
using Localization.Artifact.Model;
using Localization.Artifact.Repository;
using Maui.GoogleMaps;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices.Sensors;
using Location = Microsoft.Maui.Devices.Sensors.Location;
using static Welmerio.App.Mobil.Utils.ExtendedMethod;

namespace Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.Views;

public partial class MainLocalization : ContentPage
{
    #region Pin Animation

    /// <summary>
    /// Glides a pin linearly from its current position to newPosition. t goes from 0 in steps of
    /// 0.007, so there are about 143 steps, each waiting duration/100 ms. With the 5500 passed by
    /// process_get_position, each step waits 55 ms, so the glide lasts about 7.9 s. That is longer
    /// than the 5 s polling interval, so the next tick usually cancels it part way.
    /// </summary>
    public async Task MovePin(Pin pin, Position newPosition, int duration)
    {
        // Cancelling the previous source stops an older glide before this one starts. Without
        // this, two loops would write the same pin's Position and make it jump back and forth.
        animationTokenSource?.Cancel();
        animationTokenSource = new CancellationTokenSource();
        var token = animationTokenSource.Token;

        // The start is read after cancelling, so a new glide begins wherever the interrupted one
        // left the pin.
        var start = pin.Position;

        for (var t = 0.0; t < 1.0; t += 0.007)
        {
            if (token.IsCancellationRequested)
            {
                // A cancelled glide returns without snapping to its target, because the newer
                // glide has taken over the pin.
                return;
            }

            pin.Position = Interpolate(start, newPosition, t);
            await Task.Delay(duration / 100);
        }

        // The loop stops just short of t = 1, so the exact target is set here.
        pin.Position = newPosition;
    }

    /// <summary>
    /// Linear blend of latitude and longitude. For example, start latitude 10, end 20 and t = 0.5
    /// give 10 + 10 × 0.5 = 15.
    /// </summary>
    private Position Interpolate(Position start, Position end, double t)
    {
        var lat = start.Latitude + (end.Latitude - start.Latitude) * t;
        var lng = start.Longitude + (end.Longitude - start.Longitude) * t;
        return new Position(lat, lng);
    }

    #endregion

    #region Configurations

    /// <summary>
    /// Toggles the favourite state of one stop. Unsaving updates the icon and the in-memory route,
    /// then deletes the stop's local row. If that leaves the route with no saved stops, the route
    /// row is deleted and the route leaves routePlanningsRepository. Saving updates the in-memory
    /// route and persists through UpdateRepository with the parent route.
    /// </summary>
    private async void BtnSave_OnClicked(object sender, EventArgs e)
    {
        if (sender is ImageButton button)
        {
            if (button.BindingContext is WhereaboutsWhitCodeRoute item)
            {
                // Walks up from the button to the RoutesWhereabouts bound on an ancestor, so the
                // stop can be tied to its route.
                var rp = FindParentContext<RoutesWhereabouts>(button);
                if (item.save)
                {
                    button.Source = "favorite.png";
                    item.save = false;
                    routePlannings.FirstOrDefault(x => x.RoutesPlanning.code_route == item.code_route)
                        .UpdateWhereAboutsSave(item.code_route, item.id_whereabouts, false);

                    // The deleted row is kept in wh because its code_route is used below to find
                    // the route row once the stop is gone.
                    var wh = App.WhereRepository.GetItem(x =>
                        x.code_route == item.code_route && x.id_whereabouts == item.id_whereabouts)!;

                    App.WhereRepository.DeleteItem(wh);

                    // The count is taken after the delete, so zero means this was the route's last
                    // saved stop.
                    if (App.WhereRepository.GetItems(x => x.code_route == item.code_route).Count == 0)
                    {
                        App.RouteRepository.DeleteItem(
                            App.RouteRepository.GetItem(x => x.code_route == wh.code_route)!);
                        routePlanningsRepository.Remove(routePlanningsRepository.FirstOrDefault(r =>
                            r.RoutesPlanning.code_route == wh.code_route));
                    }
                }
                else
                {
                    button.Source = "favoriteactive.png";
                    item.save = true;
                    routePlannings.FirstOrDefault(x => x.RoutesPlanning.code_route == item.code_route)
                        .UpdateWhereAboutsSave(item.code_route, item.id_whereabouts, true);

                    await UpdateRepository(rp, item);
                }

                // Brief scale pulse: the button is enlarged by 0.2 and then returns to its current
                // scale.
                await effect(button, button.Scale + 0.2, button.Scale);
            }
        }
    }

    async void BtnNotificationActive_OnClicked(object? sender, EventArgs e)
    {
        if (sender is ImageButton button)
        {
            // Shows the notification popup. The bool result is not used here.
            await Navigation.ShowPopupAsync<bool>(new NotificationActivePopup());
        }
    }

    /// <summary>
    /// Toggles notifications for a stop and copies the new state onto the route-level active flag.
    /// Every entry in routePlannings that matches the parent route on id_route, id_device and
    /// id_entity gets the flag, and so does the parent itself. The per-stop active flag also
    /// decides which stops process_estimated_time considers.
    /// </summary>
    private async void BtnActive_OnClicked(object sender, EventArgs e)
    {
        if (sender is ImageButton button)
        {
            if (button.BindingContext is WhereaboutsWhitCodeRoute item)
            {
                item.active = !item.active;

                button.Source = item.active ? "notificationactive.png" : "notification.png";

                var rp = FindParentContext<RoutesWhereabouts>(button);
                foreach (var plan in routePlannings)
                {
                    if (plan.RoutesPlanning.id_route == rp.RoutesPlanning.id_route &&
                        plan.RoutesPlanning.id_device == rp.RoutesPlanning.id_device &&
                        plan.RoutesPlanning.id_entity == rp.RoutesPlanning.id_entity)
                    {
                        rp.RoutesPlanning.active = item.active;
                        plan.RoutesPlanning.active = item.active;
                    }
                }

                await effect(button, 0.75, 0.65);
            }
        }
    }

    /// <summary>
    /// Closes the stops sheet and reopens the routes sheet only when there is at least one route to
    /// show.
    /// </summary>
    private async void BtnOkWhere_OnClicked(object sender, EventArgs e)
    {
        await effect(btnOkWhere);

        await SheetWhereabouts.CloseBottomSheet();
        if (routePlannings.Count > 0)
        {
            await SheetRoutes.OpenBottomSheetNotVisible();
        }
    }

    /// <summary>
    /// Deletes a single saved stop through DeleteRepository. Nothing happens if no parent
    /// RoutesWhereabouts is found for the button.
    /// </summary>
    private async void BtnDeleteRepository_OnClicked(object sender, EventArgs e)
    {
        if (sender is ImageButton button)
        {
            if (button.BindingContext is WhereaboutsWhitCodeRoute whereabouts)
            {
                await effect(button, 0.65, 0.45);
                var rp = FindParentContext<RoutesWhereabouts>(button);
                if (rp != null)
                {
                    await DeleteRepository(rp, whereabouts);
                }
            }
        }
    }

    /// <summary>
    /// After confirmation, clears every saved route and stop from local storage. The bound items
    /// and icons on screen are left as they are.
    /// </summary>
    private async void BtnDeleteAll_OnClicked(object sender, EventArgs e)
    {
        await effect(btnDeleteAll);

        var answer = await DisplayAlert("Mis Favoritos",
            "Se borrarán todos sus favoritos.", "Aceptar", "Cancelar");
        if (answer)
        {
            App.RouteRepository.DeleteAll();
            App.WhereRepository.DeleteAll();
        }
    }

    /// <summary>
    /// Maps type_entity 1–4 to a bundled icon name. Any other value makes the switch expression
    /// throw SwitchExpressionException.
    /// </summary>
    private String GetImgBus(RoutesPlanning routesPlanning)
    {
        return routesPlanning.type_entity switch
        {
            1 => "bus_educacion",
            2 => "bus_salud",
            3 => "bus_municipalidad",
            4 => "bus_universitario"
        };
    }

    /// <summary>
    /// Same mapping as the RoutesPlanning overload, taking the raw type value used in the
    /// multi-device path.
    /// </summary>
    private String GetImgBus(short type)
    {
        return type switch
        {
            1 => "bus_educacion",
            2 => "bus_salud",
            3 => "bus_municipalidad",
            4 => "bus_universitario"
        };
    }


    /// <summary>
    /// Single-vehicle setup. It reads the position of the first route's device and refreshes all
    /// routes with their stops. Then, on the main thread, it redraws the map, rebinds the list and
    /// restarts the position (5 s), proximity (4 s) and, when enabled, location (15 s) timers.
    /// routePlannings must hold at least one route before this is called.
    /// </summary>
    private async Task service_get_position()
    {
        try
        {
            // The selection handler is detached while the collection is rebuilt, so resetting
            // ItemsSource does not fire route selection; it is attached again once rebound.
            CollectionViewRoutes.SelectionChanged -= OnCollectionViewSelectionChangedRoutes;

            // Saved stops are read once up front so each refreshed stop can be matched against
            // them without a query per stop.
            var savedWhereabouts = App.WhereRepository.GetItems();

            device = await ApiRest.GetPosition(routePlannings[0].RoutesPlanning.id_device);
            // routePlannings is replaced by a new collection, so the list must be rebound to it
            // further down.
            routePlannings = new ObservableCollection<RoutesWhereabouts>(await ApiRest.GetAllWhereAboutsRouteMulti(routePlannings));

            MainThread.BeginInvokeOnMainThread(async () =>
            {
                // Clearing pins and circles first keeps a repeated call from stacking duplicates
                // on the map.
                map.Pins.Clear();
                map.Circles.Clear();
                map.SelectedPin = null;

                var devicePosition = new Position(device.latitude, device.longitude);

                // The vehicle icon comes from the first route only, since this path shows a single
                // device.
                var icon = GetImgBus(routePlannings[0].RoutesPlanning);

                deviceSchool = new Pin
                {
                    Position = devicePosition,
                    Icon = BitmapDescriptorFactory.FromBundle(icon),
                    Address = routePlannings[0].RoutesPlanning.name_entity,
                    Label = device.driving
                        ? device.patent + " | En Curso"
                        : device.patent + " | Detenido"
                };

                map.Pins.Add(deviceSchool);

                map.SelectedPin = deviceSchool;
                foreach (var route in routePlannings)
                {
                    route.RoutesPlanning.active = true;
                    foreach (var wh in route.Whereabouts)
                    {
                        wh.active = true;
                        wh.code_route = route.RoutesPlanning.code_route;
                        wh.code_color = route.RoutesPlanning.code_color;

                        // A stop shows as saved only when exactly one stored row matches its route
                        // code and stop id. Zero matches or duplicates leave it unsaved.
                        wh.save = savedWhereabouts.Count(x =>
                            x.code_route == wh.code_route && x.id_whereabouts == wh.id_whereabouts) == 1;

                        var pinMarker = new Pin
                        {
                            Position = new Position(wh.latitude, wh.longitude),
                            Label = wh.name,
                            Icon = BitmapDescriptorFactory.FromView(() => new viewWhereAbouts(wh.name,
                                route.RoutesPlanning.code_route, route.RoutesPlanning.code_color), null)
                        };

                        // Each stop gets two concentric circles, radius 15 and 30, drawn beneath
                        // its pin.
                        AddCircleToMap(pinMarker.Position, 15);
                        AddCircleToMap(pinMarker.Position, 30);

                        map.Pins.Add(pinMarker);

                        // The 300 ms pause makes pins appear one by one. A route with 20 stops
                        // takes about 6 s to finish drawing before the timers below start.
                        await Task.Delay(300);
                    }
                }

                // Three concentric rings mark the terminal position.
                AddCircleToMap(positionTerminal, 150);
                AddCircleToMap(positionTerminal, 80);
                AddCircleToMap(positionTerminal, 30);

                // Clearing ItemsSource before assigning the new collection makes the list rebuild
                // from it.
                CollectionViewRoutes.ItemsSource = null;
                CollectionViewRoutes.ItemsSource = routePlannings;
                CollectionViewRoutes.SelectionChanged += OnCollectionViewSelectionChangedRoutes;
                UserDialogs.Instance.HideLoading();

                // Iteration is 0 in this single-vehicle path and 1 in the multi-device path.
                Iteration = 0;

                // Any earlier timer is stopped before a new one is created, so repeated setup does
                // not leave several timers polling at once.
                timer_getposition?.Stop();
                timer_getposition = Application.Current.Dispatcher.CreateTimer();
                timer_getposition.Interval = TimeSpan.FromSeconds(5);
                timer_getposition.Tick += async (_, _) => { await process_get_position(); };

                // The camera flies to the vehicle over 3 s before polling starts, so the first
                // position tick does not compete with this animation.
                await map.AnimateCamera(CameraUpdateFactory.NewCameraPosition(new CameraPosition(deviceSchool.Position,
                    15d, 0.0d, 60.0d)), TimeSpan.FromSeconds(3.0));

                task_timer_getposition = true;
                timer_getposition.Start();


                timer_estimated_time?.Stop();
                timer_estimated_time = Application.Current.Dispatcher.CreateTimer();
                timer_estimated_time.Interval = TimeSpan.FromSeconds(4);
                timer_estimated_time.Tick += async (_, _) => { await process_estimated_time(); };
                timer_estimated_time.Start();


                // The user's location marker (three circles and a pin) is removed and re-added at
                // MyLocation, because the earlier Clear calls already dropped it. The empty catch
                // ignores removal failures.
                if (LocationActive)
                {
                    timer_location?.Stop();
                    try
                    {
                        map.Circles.Remove(cl1);
                        map.Circles.Remove(cl2);
                        map.Circles.Remove(cl3);
                        map.Pins.Remove(pinLocation);
                    }
                    catch
                    {
                    }

                    cl1.Center = new Position(MyLocation.Latitude, MyLocation.Longitude);
                    cl2.Center = new Position(MyLocation.Latitude, MyLocation.Longitude);
                    cl3.Center = new Position(MyLocation.Latitude, MyLocation.Longitude);
                    pinLocation.Position = new Position(MyLocation.Latitude, MyLocation.Longitude);

                    map.Circles.Add(cl1);
                    map.Circles.Add(cl2);
                    map.Circles.Add(cl3);
                    map.Pins.Add(pinLocation);

                    timer_location?.Stop();
                    timer_location = Application.Current.Dispatcher.CreateTimer();
                    timer_location.Interval = TimeSpan.FromSeconds(15);
                    timer_location.Tick += async (_, _) => { await process_get_location(); };
                    timer_location.Start();
                }
            });
        }
        catch
        {
            // Any failure caught here hides the loading indicator and reports a connection
            // problem. Exceptions thrown inside the queued main-thread block are raised on the
            // main thread, not here.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Problema de Conexión",
                    "Parece que no estás conectado a internet. Por favor, verifica tu conexión y vuelve a intentarlo.", "OK");
            });
        }
    }

    /// <summary>
    /// Timer tick for the single vehicle. It fetches the device's position, relabels the pin only
    /// when the driving state changes, and glides the pin when the position differs. If the vehicle
    /// has left the visible area, it then recentres the camera. Errors are swallowed so a failed
    /// poll just waits for the next tick.
    /// </summary>
    private async Task process_get_position()
    {
        try
        {
            device = await ApiRest.GetPosition(device.id_device);
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                if (device != null)
                {
                    var devicePosition = new Position(device.latitude, device.longitude);
                    // Driving keeps the last seen state, so the label and selection are rewritten
                    // only on a transition between moving and stopped.
                    if (Driving != device.driving)
                    {
                        Driving = device.driving;
                        var message = Driving ? device.patent + " | En Curso" : device.patent + " | Detenido";
                        deviceSchool.Label = message;
                        deviceSchool.ZIndex = 20;
                        map.SelectedPin = deviceSchool;
                    }

                    if (deviceSchool.Position != devicePosition)
                    {
                        deviceSchool.ZIndex = 20;
                        map.SelectedPin = deviceSchool;
                        // This await finishes after the full glide or as soon as a later tick
                        // cancels it.
                        await MovePin(deviceSchool, devicePosition, 5500);

                        // InProcess stops overlapping ticks from starting camera animations at the
                        // same time.
                        if (!InProcess)
                        {
                            InProcess = true;
                            if (!IsPointInsideBounds(deviceSchool.Position))
                            {
                                await map.AnimateCamera(
                                    CameraUpdateFactory.NewPositionZoom(deviceSchool.Position, CameraZoom),
                                    TimeSpan.FromSeconds(1.0));
                            }

                            InProcess = false;
                        }
                    }
                }

                // The vehicle pin is raised and reselected on every tick so its info window stays
                // in front of the stop pins.
                deviceSchool.ZIndex = 20;
                map.SelectedPin = deviceSchool;
            });
        }
        catch
        {
        }
    }

    /// <summary>
    /// Proximity check for the first route. For each active stop it computes the distance from the
    /// vehicle pin in metres and sends a notification when the stop is within DistanceThreshold. A
    /// stop is skipped once listNotificationMessages already holds an entry with its name.
    /// </summary>
    private async Task process_estimated_time()
    {
        try
        {
            var currentLocation = new Location(deviceSchool.Position.Latitude, deviceSchool.Position.Longitude);

            // Distance is rounded to 3 decimals in km and then scaled to metres. For example,
            // 0.45678 km gives 0.457 and then 457 m.
            var data = routePlannings[0].Whereabouts.Where(wh => wh.active)
                .Select(wh => new
                {
                    WHR = wh,
                    Name = wh.name,
                    Idwh = wh.id_whereabouts,
                    Distance = Math.Round(currentLocation.CalculateDistance(new Location(wh.latitude, wh.longitude),
                        DistanceUnits.Kilometers), 3) * 1000,
                    Patent = routePlannings[0].RoutesPlanning.patent,
                    Origin = routePlannings[0].RoutesPlanning.origin
                })
                .Where(data => (data.Distance < DistanceThreshold) &&
                               ExtendedMethod.listNotificationMessages.All(item => item.WhereAboust != data.Name)).ToList();

            // Notifications are sent one at a time, in stop order.
            if (data is { Count: > 0 })
            {
                foreach (var item in data)
                {
                    await SendNotification(item.Distance.ToString("0"), item.Name, item.Patent, item.Idwh, item.Origin);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Multi-vehicle setup. It refreshes all routes, creates one vehicle pin per distinct device
    /// and draws every stop. It then rebinds the list, starts 5 s position polling, restores the
    /// location marker and, after a 4 s pause, starts 5 s proximity checks.
    /// </summary>
    private async Task service_get_multi_position()
    {
        try
        {
            CollectionViewRoutes.SelectionChanged -= OnCollectionViewSelectionChangedRoutes;

            var savedWhereabouts = App.WhereRepository.GetItems();

            routePlannings = new ObservableCollection<RoutesWhereabouts>(await ApiRest.GetAllWhereAboutsRouteMulti(routePlannings));

            // The camera moves at once to a fixed position, without animation, before the
            // main-thread drawing begins.
            await map.MoveCamera(CameraUpdateFactory.NewCameraPosition(new CameraPosition(
                new Position(-33.197111, -70.670425), 15d, 57d, 60d)));

            MainThread.BeginInvokeOnMainThread(async () =>
            {
                var index = 0;
                Iteration = 1;
                InProcess = false;

                whereaboutsPin = new List<Pin>();

                // One slot per distinct device id in Constant.currentList. index advances only
                // when a new device pin is created.
                multi_devices = new Pin[
                    Constant.currentList.Select(rp => rp.id_device)
                        .Distinct()
                        .Count()];
                map.Pins.Clear();

                foreach (var route in routePlannings)
                {
                    route.RoutesPlanning.active = true;
                    var type = route.RoutesPlanning.type_entity;

                    // A device already has a pin when the first segment of some pin's Tag, parsed
                    // as a short, equals this route's id_device. Routes that share a device
                    // therefore share one pin.
                    if (!multi_devices.Any(_pin =>
                            _pin is not null && short.Parse(_pin.Tag.ToString().Split('|')[0]) ==
                            route.RoutesPlanning.id_device))
                    {
                        var icon = GetImgBus(type);

                        // Tag has the form id_device|id_route|type, for example 12|34|2. No
                        // Position is set here, so the pin stays at its default position until
                        // polling places it.
                        multi_devices[index] = new Pin
                        {
                            Label = route.RoutesPlanning.patent,
                            Address = route.RoutesPlanning.name_entity,
                            Icon = BitmapDescriptorFactory.FromBundle(icon),
                            Tag = route.RoutesPlanning.id_device + "|" + route.RoutesPlanning.id_route + "|" + type
                        };
                        map.Pins.Add(multi_devices[index]);
                        map.SelectedPin = multi_devices[index];
                        index++;
                    }

                    foreach (var wh in route.Whereabouts)
                    {
                        wh.code_route = route.RoutesPlanning.code_route;
                        wh.code_color = route.RoutesPlanning.code_color;

                        wh.active = true;

                        wh.save = savedWhereabouts.Count(x =>
                            x.code_route == wh.code_route && x.id_whereabouts == wh.id_whereabouts) == 1;


                        var pinMarker = new Pin
                        {
                            Position = new Position(wh.latitude, wh.longitude),
                            Label = wh.name,
                            Icon = BitmapDescriptorFactory.FromView(() => new viewWhereAbouts(wh.name,
                                route.RoutesPlanning.code_route, route.RoutesPlanning.code_color), null)
                        };
                        // Stop pins are only collected here and are added to the map after the
                        // terminal rings.
                        whereaboutsPin.Add(pinMarker);
                    }
                }


                AddCircleToMap(positionTerminal, 150);
                AddCircleToMap(positionTerminal, 80);
                AddCircleToMap(positionTerminal, 30);

                foreach (var pin in whereaboutsPin)
                {
                    map.Pins.Add(pin);
                    // In this path each stop gets circles of radius 30 and 60.
                    AddCircleToMap(pin.Position, 30);
                    AddCircleToMap(pin.Position, 60);
                    await Task.Delay(300);
                }

                CollectionViewRoutes.ItemsSource = null;
                CollectionViewRoutes.ItemsSource = routePlannings;
                CollectionViewRoutes.SelectionChanged += OnCollectionViewSelectionChangedRoutes;


                timer_getpositions?.Stop();
                timer_getpositions = Application.Current.Dispatcher.CreateTimer();
                timer_getpositions.Interval = TimeSpan.FromSeconds(5);
                timer_getpositions.Tick += async (_, _) => { await process_get_multi_position(); };

                task_timer_getpositions = true;
                timer_getpositions.Start();


                if (LocationActive)
                {
                    timer_location?.Stop();
                    try
                    {
                        map.Circles.Remove(cl1);
                        map.Circles.Remove(cl2);
                        map.Circles.Remove(cl3);
                        map.Pins.Remove(pinLocation);
                    }
                    catch
                    {
                    }

                    cl1.Center = new Position(MyLocation.Latitude, MyLocation.Longitude);
                    cl2.Center = new Position(MyLocation.Latitude, MyLocation.Longitude);
                    cl3.Center = new Position(MyLocation.Latitude, MyLocation.Longitude);
                    pinLocation.Position = new Position(MyLocation.Latitude, MyLocation.Longitude);

                    map.Circles.Add(cl1);
                    map.Circles.Add(cl2);
                    map.Circles.Add(cl3);
                    map.Pins.Add(pinLocation);
                    // The location timer created earlier is restarted here, not recreated.
                    timer_location.Start();
                }


                UserDialogs.Instance.HideLoading();

                // Wait 4 seconds!
                await Task.Delay(4000);


                timer_estimated_times?.Stop();
                timer_estimated_times = Application.Current.Dispatcher.CreateTimer();
                timer_estimated_times.Interval = TimeSpan.FromSeconds(5);
                timer_estimated_times.Tick += async (_, _) =>
                {
                    await process_estimated_time_multi();
                };
                timer_estimated_times.Start();
            });
        }
        catch
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Problema de Conexión",
                    "Parece que no estás conectado a internet. Por favor, verifica tu conexión y vuelve a intentarlo.", "OK");
            });
        }
    }

    #endregion
}
