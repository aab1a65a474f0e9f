/*
 * Runs the map page's polling work: timer ticks fetch bus positions from the REST API and add or
 * move map pins, compare bus positions with stops to raise notifications, and follow the user's
 * own location. Data is fetched first, and pin, circle and list changes are then posted to the
 * main thread. The InProcess flag lets only one pin glide at a time.
 * ExtendedMethod.listNotificationMessages records the stops already announced and is checked
 * before each new notice. Favourite stops are kept in App.WhereRepository and App.RouteRepository
 * and mirrored in routePlanningsRepository, and any change to that collection restarts the
 * favourites timer.
 */
namespace Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.Views;

#region - Libraries
using CommunityToolkit.Maui.Views;
using Welmerio.App.Mobil.Utils;
using Microsoft.Maui.Controls.Shapes;
using Acr.UserDialogs;
using Localization.Artifact.Repository;
using Maui.GoogleMaps;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Dispatching;
using Localization.Artifact.Model;
using Plugin.TextToSpeech;
using Plugin.LocalNotification;
#endregion
public partial class MainLocalization
{
    #region - Methods
    #region - Processes

    #region - Process Get Position Multi Route
    /// <summary>
    /// Moves each pin in multi_devices to the position the REST API reports for the device id in
    /// its tag, and refreshes the pin's icon and status label on the main thread. The API call is
    /// awaited pin by pin, so pins are fetched one after another within a tick. The posted map work
    /// is not awaited.
    /// </summary>
    private async Task process_get_multi_position()
    {
        try
        {
            // While the flag is false, a call returns without touching any pin.
            if (task_timer_getpositions)
            {
                foreach (var pin in multi_devices)
                {
                    try
                    {
                        // Pin tags are split on '|': field 0 is the device id, field 1 the route id
                        // and field 2 the bus image type. A tag with fewer fields or a non-numeric
                        // field throws here, and the catch below skips just this pin.
                        var IdDevice = short.Parse(pin.Tag.ToString().Split('|')[0]);
                        // The position request is awaited before the image type is parsed, so a
                        // malformed third tag field still costs one API call before the pin is
                        // skipped.
                        var deviceCurrent = await ApiRest.GetPosition(IdDevice);
                        var typeImgBus = short.Parse(pin.Tag.ToString().Split('|')[2]);
                        // Pin properties and the camera belong to the UI, so the update is posted
                        // to the main thread. This call returns at once, and the loop moves to the
                        // next pin without waiting for the animation.
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            var markerCurrentPosition = new Position(deviceCurrent.latitude, deviceCurrent.longitude);
                            // Replace the pin icon with a new icon that has a label
                            pin.Icon = BitmapDescriptorFactory.FromBundle(GetImgBus(typeImgBus));
                            // The status text follows the API's driving flag. The branch below
                            // looks for "Curso" in this label, so once the initial snaps are done
                            // only a driving bus glides.
                            pin.Label = !deviceCurrent.driving ? deviceCurrent.patent + " | Detenido" : deviceCurrent.patent + " | En Curso";
                            // Iteration counts snaps across ticks. While it is at most the number
                            // of pins, the pin is placed directly and the camera follows it. With
                            // three pins and Iteration starting at 0, the first four updates snap
                            // (0, 1, 2 and 3 pass the test), and from the fifth update on the
                            // glide branch below is used.
                            if (Iteration <= multi_devices.Length)
                            {
                                Iteration++;
                                pin.Position = markerCurrentPosition;
                                map.SelectedPin = pin;
                                await map.AnimateCamera(CameraUpdateFactory.NewPositionZoom(pin.Position, CameraZoom), TimeSpan.FromSeconds(1));
                            }
                            else if (pin.Position != markerCurrentPosition && pin.Label.Contains("Curso") && !InProcess)
                            {
                                // InProcess is shared with process_get_all_devices_positions.
                                // While one pin glides, other pins that moved are left where they
                                // are and are picked up on a later tick, because in this branch
                                // their position only changes through MovePin.
                                InProcess = true;
                                // A higher ZIndex draws the moving pin above pins with lower
                                // values.
                                pin.ZIndex = 20;
                                map.SelectedPin = pin;
                                await map.AnimateCamera(CameraUpdateFactory.NewPositionZoom(pin.Position, CameraZoom), TimeSpan.FromSeconds(1));
                                // MovePin is awaited so that InProcess stays set for the whole
                                // glide. Clearing the flag earlier would let a second pin start
                                // moving at the same time. The 5500 argument is passed through
                                // unchanged.
                                await MovePin(pin, markerCurrentPosition, 5500);
                                InProcess = false;
                            }
                        });
                    }
                    catch
                    {
                    }
                }
            }
        }
        catch
        {
        }
    }
    #endregion

    #region - Get Estimated Time Multi
    /// <summary>
    /// For each planned route, finds the pin of its device and notifies for every active stop of
    /// that route within DistanceThreshold of the pin's current map position. It measures from the
    /// pin, not from a fresh API fix, so the distance is only as current as the last pin update.
    /// </summary>
    private async Task process_estimated_time_multi()
    {
        try
        {
            foreach (var route in routePlannings)
            {
                //Verifica que la lista de marcadores no venga vacía de coordenada nula
                if (!multi_devices.Any(pin => pin == null))
                {
                    // Every pin's tag is parsed again for each route. A tag with a missing field
                    // or a non-numeric field throws, and the outer catch then ends the whole pass,
                    // skipping the remaining routes. The route id is parsed but not compared; the
                    // first pin whose device id equals id_device is used.
                    var pinBus = multi_devices.Select(pin => new
                    {
                        DeviceId = short.Parse(pin.Tag.ToString().Split('|')[0]),
                        RouteId = short.Parse(pin.Tag.ToString().Split('|')[1]),
                        Pin = pin
                    }).ToList().FirstOrDefault(info => info.DeviceId == route.RoutesPlanning.id_device)?.Pin;

                    // A route whose device has no pin on the map is skipped.
                    if (pinBus != null)
                    {
                        var currentLocation = new Microsoft.Maui.Devices.Sensors.Location(pinBus.Position.Latitude, pinBus.Position.Longitude);

                        // CalculateDistance returns kilometres. Rounding to three decimals and
                        // multiplying by 1000 gives whole metres, so DistanceThreshold is compared
                        // in metres: 0.12345 km becomes 0.123, then 123 m. Stops whose name is
                        // already in listNotificationMessages are dropped, so the check is by stop
                        // name, not by id.
                        var Wheres = route.Whereabouts
                            .Where(wh => wh.active)
                            .Select(wh => new
                            {
                                Whereabouts = wh,
                                Distance =
                                Math.Round(currentLocation.CalculateDistance(
                                    new Microsoft.Maui.Devices.Sensors.Location(
                                    wh.latitude, wh.longitude),
                                    DistanceUnits.Kilometers), 3) * 1000,
                                Patent = route.RoutesPlanning.patent,
                                Origin = route.RoutesPlanning.origin
                            })
                            .Where(data => data.Distance < DistanceThreshold &&
                            ExtendedMethod.listNotificationMessages.All(notify => notify.WhereAboust != data.Whereabouts.name))
                            .ToList();

                        // ToList never returns null, so only the Count test decides.
                        if (Wheres is not null && Wheres.Count > 0)
                        {
                            // Each notification is awaited before the next one. SendNotification
                            // adds the stop to the shared list, but Wheres was filtered before
                            // that, so two entries with the same stop name in one route are both
                            // sent.
                            foreach (var where in Wheres)
                                // SendNotification with Card or Vibrate and Sound
                                await SendNotification(where.Distance.ToString("0"), where.Whereabouts.name, where.Patent, where.Whereabouts.id_whereabouts, where.Origin);

                        }
                    }
                }
            }

        }
        catch
        {
            // ignored
        }
    }
    #endregion

    #region - Get Estimated Time Repository
    /// <summary>
    /// Works like process_estimated_time_multi, but for the favourite routes in
    /// routePlanningsRepository. It asks the REST API for each device's position and runs the loop
    /// on the thread pool, posting only the notifications to the main thread. The returned task
    /// completes when the loop ends, not when the posted notifications have run.
    /// </summary>
    private async Task process_estimated_time_repository()
    {

        await Task.Run(async () =>
         {
             try
             {
                 #region - ProcesEstimatedTime
                 if (routePlanningsRepository.Count > 0)
                 {
                     // ToList takes a snapshot, so routes added or removed on the UI thread while
                     // this loop awaits API calls don't break the enumeration.
                     foreach (var route in routePlanningsRepository.ToList())
                     {
                         // A failed request throws out of the loop, and the catch below drops the
                         // remaining routes for this tick. The next tick starts again from the
                         // first route.
                         var curDevice = await ApiRest.GetPosition(route.RoutesPlanning.id_device);
                         var currentLocation = new Microsoft.Maui.Devices.Sensors.Location(
                             curDevice.latitude,
                             curDevice.longitude);

                         // Uses the same metre calculation as the multi pass: kilometres rounded
                         // to three decimals, then multiplied by 1000. The notification list is
                         // copied with ToArray before the check, because SendNotification appends
                         // to it on the main thread while this code runs on another thread.
                         var Wheres = route.Whereabouts.ToList()
                             .Where(wh => wh.active)
                             .Select(wh => new
                             {
                                 Whereabouts = wh,
                                 Distance =
                             Math.Round(currentLocation.CalculateDistance(
                             new Microsoft.Maui.Devices.Sensors.Location(
                                 wh.latitude, wh.longitude),
                             DistanceUnits.Kilometers), 3) * 1000,
                                 Patent = route.RoutesPlanning.patent,
                                 Origin = route.RoutesPlanning.origin
                             })
                             .Where(data => data.Distance < DistanceThreshold &&
                             ExtendedMethod.listNotificationMessages.ToArray().All(notify => notify.WhereAboust != data.Whereabouts.name))
                             .ToList();

                         // Each dispatched lambda captures its own loop variable. The duplicate
                         // check above runs before SendNotification records the stop, so it is
                         // made again on the UI thread, where two ticks close together meet.
                         foreach (var where in Wheres)
                         {
                             MainThread.BeginInvokeOnMainThread(async () =>
                             {
                                 if (ExtendedMethod.listNotificationMessages.Any(notify => notify.WhereAboust == where.Whereabouts.name))
                                     return;
                                 // SendNotification with Card or Vibrate and Sound
                                 await SendNotification(where.Distance.ToString("0"), where.Whereabouts.name, where.Patent, where.Whereabouts.id_whereabouts, where.Origin);
                             });


                         }
                     }

                 }
                 #endregion
             }
             catch
             {
                 // ignored
             }
         });
    }
    #endregion

    #region - Get Initial All Devices
    /// <summary>
    /// Loads every device once, draws three circles around positionTerminal and one pin per device,
    /// then starts both 4.5-second timers. All map work happens in the posted lambda. The catch
    /// here only covers the API call and shows a connection alert when it throws.
    /// </summary>
    private async Task service_get_all_devices_positionsAsync()
    {
        try
        {
            devices = await ApiRest.GetAllDevicesPositionsType();
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                // With no devices, the loading overlay is closed and the method returns before any
                // timer is created, so no polling starts.
                if (devices == null || devices.Count == 0)
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Servicios Completados", $"No hay servicios de rutas programadas para este Horario.", "Ok");
                    return;
                }
                // Draws three circles centred on the terminal, with radius arguments 150, 80 and
                // 30, before the pins are added.
                AddCircleToMap(positionTerminal, 150);
                AddCircleToMap(positionTerminal, 80);
                AddCircleToMap(positionTerminal, 30);

                foreach (var device in devices)
                {

                    // Pins created here get no Tag, so process_get_all_devices_positions later
                    // finds them by the patent in their label.
                    Pin markerDevice = new()
                    {
                        Position = new Position(device.latitude, device.longitude),
                        Icon = BitmapDescriptorFactory.FromBundle(GetImgBus(device.id_type_entity)),
                        Label = device.driving == true ? device.patent + " | En Curso" : device.patent + " | Detenido"
                    };
                    // Each pin goes both into the page's pins list and onto the map.
                    pins.Add(markerDevice);
                    map.Pins.Add(markerDevice);
                }
                // The old timer is stopped before the field is replaced; otherwise it would keep
                // ticking with no field left to stop it. Its Tick handler is not removed, but a
                // stopped timer raises no ticks.
                timer_estimated_time_repository?.Stop();

                timer_estimated_time_repository = Application.Current.Dispatcher.CreateTimer();

                timer_estimated_time_repository.Interval = TimeSpan.FromSeconds(4.5);   // Establece el intervalo del timer en segundos
                // Repository_CollectionChanged also replaces this timer, with a 5-second interval,
                // so whichever of the two ran last decides the interval.
                timer_estimated_time_repository.Tick += async (_, _) => await process_estimated_time_repository();
                timer_estimated_time_repository.Start();

                timer_get_devices_all_pisition?.Stop();

                timer_get_devices_all_pisition = Application.Current.Dispatcher.CreateTimer();

                timer_get_devices_all_pisition.Interval = TimeSpan.FromSeconds(4.5);   // Establece el intervalo del timer en segundos
                timer_get_devices_all_pisition.Tick += async (_, _) => await process_get_all_devices_positions();
                // The flag is set before Start so that the first tick passes the check in
                // process_get_all_devices_positions.
                task_timer_get_devices_all_pisition = true;
                timer_get_devices_all_pisition.Start();

                // The loading overlay is hidden only after the pins and timers are in place.
                UserDialogs.Instance.HideLoading();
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

    /// <summary>
    /// Polls all device positions and brings the map in line with them. An unknown patent gets a
    /// new pin; a known one gets a new icon and label and, if it moved, a glide to its new
    /// position. The flag is checked before the request and again on the main thread, since it can
    /// change while the request is awaited.
    /// </summary>
    async Task process_get_all_devices_positions()
    {
        try
        {
            if (task_timer_get_devices_all_pisition)
            {
                var devices = await ApiRest.GetAllDevicesPositionsType();
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // Get information for all devices and create map markers
                    foreach (var device in devices ?? [])
                    {
                        // The lookup matches a substring of the label, which reads "patent |
                        // status"; the first pin whose label contains the patent is used.
                        var existingPin = map.Pins.FirstOrDefault(x => x.Label.Contains(device.patent));
                        if (existingPin == null)
                        {
                            var markerDevice = new Pin()
                            {
                                Position = new Position(device.latitude, device.longitude),
                                Icon = BitmapDescriptorFactory.FromBundle(GetImgBus(device.id_type_entity)),
                                Label = device.driving == true ? device.patent + " | En Curso" : device.patent + " | Detenido"
                            };
                            // If the flag was cleared after the request was made, new pins are not
                            // added.
                            if (task_timer_get_devices_all_pisition)
                            {
                                pins.Add(markerDevice);
                                map.Pins.Add(markerDevice);
                            }
                        }
                        else
                        {
                            var markerCurrentPosition = new Position(device.latitude, device.longitude);
                            existingPin.Icon = BitmapDescriptorFactory.FromBundle(GetImgBus(device.id_type_entity));
                            // The label keeps the status suffix. Later lookups find the pin because
                            // they use Contains.
                            existingPin.Label = device.driving == true ? device.patent + " | En Curso" : device.patent + " | Detenido";
                            // When a pin is skipped because InProcess is set, it keeps its old
                            // position until a later tick, even though its icon and label are
                            // already updated.
                            if (existingPin.Position != markerCurrentPosition && !InProcess)
                            {
                                InProcess = true;
                                // Mover el pin hacia markerCurrentPosition lentamente
                                existingPin.ZIndex = 20;
                                // Only the selection follows the moving pin; this pass does not
                                // move the camera.
                                map.SelectedPin = existingPin;
                                await MovePin(existingPin, markerCurrentPosition, 5500);
                                InProcess = false;
                            }

                        }

                    }

                });
            }

        }
        catch
        {
        }
    }

    #endregion

    #region - Get Location
    /// <summary>
    /// Follows the user's position. While the location button check passes, the three circles and
    /// pinLocation move to the current fix. Once the check fails, timer_location is stopped, so no
    /// further updates happen until that timer is started again.
    /// </summary>
    private async Task process_get_location()
    {
        try
        {
            if (await ExtendedMethod.IsButtonLocationEnabled())
            {
                MyLocation = await ExtendedMethod.GetCurrentLocation();

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // A null fix leaves the circles and the pin where they were.
                    if (MyLocation is not null)
                    {
                        cl1.Center = new Position(MyLocation.Latitude, MyLocation.Longitude);
                        cl2.Center = new Position(MyLocation.Latitude, MyLocation.Longitude);
                        cl3.Center = new Position(MyLocation.Latitude, MyLocation.Longitude);
                        pinLocation.Position = new Position(MyLocation.Latitude, MyLocation.Longitude);
                    }

                });
            }
            else
            {
                timer_location?.Stop();
            }
        }
        catch
        {
        }
    }
    #endregion

    #region - Send Notify
    /// <summary>
    /// Notificar en Android
    /// </summary>
    /// <param name="sDistance"></param>
    /// <param name="nameWhereabouts"></param>
    /// <param name="patent"></param>
    /// <param name="idWhereabouts"></param>
    /// <param name="origin"></param>
    private async Task SendNotification(string sDistance, string nameWhereabouts, string patent, int idWhereabouts, string origin)
    {
        // Time is written on a 12-hour clock with an AM/PM designator.
        NotificationMessage notify = new()
        {
            Id = idWhereabouts,
            Patent = patent,
            Time = DateTime.Now.ToString("h:mm:ss tt"),
            Distance = sDistance,
            WhereAboust = nameWhereabouts
        };
        // Both estimated-time passes skip any stop whose name is in this list, so a stop is not
        // announced again while its entry remains.
        ExtendedMethod.listNotificationMessages.Add(notify);
        badge_notification.ZIndex = 5;
        // The badge text shows the number of messages in the list.
        badge_number.Text = ExtendedMethod.listNotificationMessages.Count.ToString();
        string notificationDescription =
            $"Móvil con Patente [{patent}] " +
            $"que tuvo punto de partida {origin}, " +
            $"se encuentra a {sDistance} Metros del punto {nameWhereabouts}";

        // NotificationId and BadgeNumber both take the list count, so the third message gets id 3.
        // Ids stay distinct as long as the list only grows. The request is scheduled half a second
        // ahead.
        await LocalNotificationCenter.Current.Show(new NotificationRequest
        {
            NotificationId = ExtendedMethod.listNotificationMessages.Count,
            Subtitle = $"Estimado Vecino/Vecina",
            Title = $"Móvil {patent} esta Cercano a un Punto de Frecuencia",
            Description = notificationDescription,
            BadgeNumber = ExtendedMethod.listNotificationMessages.Count,
            Schedule = new NotificationRequestSchedule()
            {
                NotifyTime = DateTime.Now.AddSeconds(0.5)
            }
        });
        // The same text is then read aloud in languageANDROID, after the notification request has
        // been handed over.
        await CrossTextToSpeech.Current.Speak(notificationDescription, languageANDROID, 1f, 1f, 1f);
    }
    #endregion

    #region - Repository
    /// <summary>
    /// Rebuilds routePlanningsRepository from the stored routes and stops, only when at least one
    /// stop is stored, and binds it to CollectionViewRepository. When nothing is stored, the
    /// existing collection and binding are left as they are.
    /// </summary>
    private async Task InitialRepository()
    {
        if (App.WhereRepository.GetItems().Count > 0)
        {
            var repositories = App.RouteRepository.GetItems();
            var listWhereabouts = App.WhereRepository.GetItems();
            routePlanningsRepository = [];
            // The handler is attached before the routes are added, so each Add raises
            // CollectionChanged and recreates the estimated-time timer. With three routes the
            // timer is created three times, and the last one stays.
            routePlanningsRepository.CollectionChanged += Repository_CollectionChanged;
            foreach (var repository in repositories)
            {
                RoutesWhereabouts route = new()
                {
                    RoutesPlanning = new RoutesPlanning
                    {
                        id_route = repository.id_route,
                        id_device = repository.id_device,
                        id_entity = repository.id_entity,
                        name = repository.name,
                        description = repository.description,
                        name_device = repository.name_device,
                        patent = repository.patent,
                        name_entity = repository.name_entity,
                        type_entity = repository.type_entity,
                        origin = repository.origin,
                        destination = repository.destination,
                        scheduler = repository.scheduler,
                        scheduler_type = repository.scheduler_type,
                        description_scheduler = repository.description_scheduler,
                        name_entity_type = repository.name_entity_type,
                        code_route = repository.code_route,
                        code_color = repository.code_color
                    }
                };
                // Stops are joined to their route by code_route. A route with no matching stop is
                // still added, with an empty stop list.
                listWhereabouts.Where(x => x.code_route == repository.code_route).ToList().ForEach(w =>
                {
                    WhereaboutsWhitCodeRoute where = new()
                    {
                        id_whereabouts = w.id_whereabouts,
                        name = w.name,
                        description = w.description,
                        code_route = w.code_route,
                        latitude = w.latitude,
                        longitude = w.longitude,
                    };
                    route.Whereabouts.Add(where);
                });

                routePlanningsRepository.Add(route);
            }

            CollectionViewRepository.ItemsSource = routePlanningsRepository;
        }
    }

    /// <summary>
    /// While routePlanningsRepository has items, any change to it replaces the favourites timer
    /// with one on a 5-second interval. When the last route is removed, the timer is stopped and
    /// favourite notifications end.
    /// </summary>
    private void Repository_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (routePlanningsRepository.Count > 0)
        {
            timer_estimated_time_repository?.Stop();
            timer_estimated_time_repository = Application.Current.Dispatcher.CreateTimer();
            timer_estimated_time_repository.Interval = TimeSpan.FromSeconds(5);   // Establece el intervalo del timer en segundos
            timer_estimated_time_repository.Tick += async (_, _) => await process_estimated_time_repository();
            timer_estimated_time_repository.Start();

        }
        else { timer_estimated_time_repository?.Stop(); }
    }

    /// <summary>
    /// Saves a stop as a favourite, and saves its route too if that code_route is not stored yet.
    /// The limit test reads the count before saving, so with 10 stored stops one more is still
    /// accepted, giving 11; from 11 on, the "Excede" alert is shown. Only the stores are written
    /// here; routePlanningsRepository is not touched.
    /// </summary>
    private async Task UpdateRepository(RoutesWhereabouts route, WhereaboutsWhitCodeRoute where)
    {
        var savedWhereabouts = App.WhereRepository.GetItems();
        var savedRoutes = App.RouteRepository.GetItems();
        if (savedWhereabouts.Count <= 10)
        {

            if (savedRoutes.Count(x => x.code_route == route.RoutesPlanning.code_route) == 0)
            {
                App.RouteRepository.SaveItem(new RoutesPlanningRepository
                {
                    code_route = route.RoutesPlanning.code_route,
                    name = route.RoutesPlanning.name,
                    code_color = route.RoutesPlanning.code_color,
                    description = route.RoutesPlanning.description,
                    description_scheduler = route.RoutesPlanning.description_scheduler,
                    destination = route.RoutesPlanning.destination,
                    id_device = route.RoutesPlanning.id_device,
                    id_entity = route.RoutesPlanning.id_entity,
                    id_route = route.RoutesPlanning.id_route,
                    name_device = route.RoutesPlanning.name_device,
                    name_entity = route.RoutesPlanning.name_entity,
                    name_entity_type = route.RoutesPlanning.name_entity_type,
                    origin = route.RoutesPlanning.origin,
                    patent = route.RoutesPlanning.patent,
                    scheduler = route.RoutesPlanning.scheduler,
                    type_entity = route.RoutesPlanning.type_entity,
                    scheduler_type = route.RoutesPlanning.scheduler_type,
                });
            }

            // A stop is matched by its id and code_route together, so the same stop id under
            // another route is saved separately. The confirmation alert appears even when both
            // rows already existed.
            if (savedWhereabouts.Count(y => y.id_whereabouts == where.id_whereabouts && y.code_route == where.code_route) == 0)
            {
                App.WhereRepository.SaveItem(new WhereaboutsRepository
                {
                    id_whereabouts = where.id_whereabouts,
                    name = where.name,
                    description = where.description,
                    code_route = where.code_route,
                    latitude = where.latitude,
                    longitude = where.longitude
                });
            }
            await DisplayAlert("Guardado en Favoritos", "Notificará cuando el móvil se encuentre en el paradero.", "Aceptar");
            return;
        }
        await DisplayAlert("Favoritos", "Excede la cantidad permitida", "Aceptar");

    }

    /// <summary>
    /// Removes a favourite stop on the thread pool and keeps the stores, routePlannings and
    /// routePlanningsRepository in step, posting collection changes to the main thread. The stored
    /// row is found by code_route and stop id.
    /// </summary>
    private async Task DeleteRepository(RoutesWhereabouts route, WhereaboutsWhitCodeRoute where)
    {
        await Task.Run(async () =>
        {
            UserDialogs.Instance.ShowLoading("Actualizando Favoritos", MaskType.None);
            var stored = App.WhereRepository.GetItems().FirstOrDefault(w => w.code_route == where.code_route && w.id_whereabouts == where.id_whereabouts);
            App.WhereRepository.DeleteItem(stored!);
            if (stored is not null)
            {
                if (routePlannings.Count > 0)
                {

                    // Clears the saved mark on the matching planned route. The routes list is then
                    // set to null and back so that it redraws.
                    routePlannings.FirstOrDefault(w => w.RoutesPlanning.code_route == stored.code_route)?
                        .UpdateWhereAboutsSave(stored.code_route, stored.id_whereabouts, false);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        CollectionViewRoutes.ItemsSource = null;
                        CollectionViewRoutes.ItemsSource = routePlannings;
                    });
                }

                // When no stored stop is left for this route, its route row is deleted too, and
                // the route passed in is removed from the favourites collection. That raises
                // CollectionChanged, which stops the favourites timer if it was the last route.
                if (App.WhereRepository.GetItems().Count(x => x.code_route == stored.code_route) == 0)
                {
                    App.RouteRepository.DeleteItem(App.RouteRepository.GetItem(x => x.code_route == stored.code_route));
                    await MainThread.InvokeOnMainThreadAsync(() => routePlanningsRepository.Remove(route));
                }
                else
                {
                    // The in-memory copy is trimmed to match the store, on the UI thread since the
                    // favourites sheet shows it. If that empties the route, the route is dropped
                    // here too.
                    await MainThread.InvokeOnMainThreadAsync(() => routePlanningsRepository.FirstOrDefault(r => r.RoutesPlanning.code_route == stored.code_route)?.DeleteWhereAbouts(stored.code_route, stored.id_whereabouts));
                    // This count is read after the removal above has finished, because
                    // InvokeOnMainThreadAsync is awaited.
                    if (routePlanningsRepository.FirstOrDefault(r => r.RoutesPlanning.code_route == stored.code_route)?.Whereabouts.Count == 0)
                    {
                        App.RouteRepository.DeleteItem(App.RouteRepository.GetItem(x => x.code_route == stored.code_route));
                        await MainThread.InvokeOnMainThreadAsync(() => routePlanningsRepository.Remove(routePlanningsRepository.FirstOrDefault(r => r.RoutesPlanning.code_route == stored.code_route)!));
                    }
                }
            }
            UserDialogs.Instance.HideLoading();
        });

    }


    /// <summary>
    /// Obtain element for send parameter in command
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="element"></param>
    /// <returns></returns>
    private T? FindParentContext<T>(VisualElement element) where T : class
    {
        // Navigate up the visual tree from the element that triggered the command
        Element? parent = element.Parent;

        // The walk starts at the element's parent, not the element itself, and stops at the first
        // ancestor whose BindingContext is a T. If the walk passes the root, null is returned.
        while (parent is not null && parent.BindingContext is not T)
        {
            parent = parent.Parent;
        }

        // Return the first parent that matches the specified type
        return parent?.BindingContext as T;
    }
    #endregion

   
    #endregion
    #region - Initialize

    /// <summary>
    /// Resets the three page flags to false.
    /// </summary>
    void InitializeFlags()
    {
        flatMap = false;
        Driving = false;
        LocationActive = false;
    }
    /// <summary>
    /// Starts with an empty LogGps and an empty device list.
    /// </summary>
    void InitializeDeviceData()
    {
        device = new LogGps();
        devices = [];
    }
    #endregion
    #endregion

}
