/*
 * Drives a map page that shows transport devices and planned routes in real time, with buttons
 * that change how the map looks and behaves. Navigation query values set the map style and load
 * the selected routes. OnNavigatedTo then branches on how many routes are loaded. With none, it
 * starts polling for all devices once. With one or more and a pending reload, it clears the page
 * and starts single- or multi-device tracking. Timers, the per-mode flags, the routePlannings
 * collection and the "sound" preference are shared by the handlers below, and ClearPage resets
 * most of them before tracking restarts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Acr.UserDialogs;
using Welmerio.App.Controls;
using Welmerio.App.Mobil.Utils;
using CommunityToolkit.Maui.Views;
using Localization.Artifact.Api;
using Localization.Artifact.Model;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Storage;
using Plugin.TextToSpeech.Abstractions;
using System.Threading.Tasks;
using Maui.GoogleMaps;
using Microsoft.Maui.Controls.Shapes;
using Plugin.TextToSpeech;
using static System.Net.Mime.MediaTypeNames;
using Application = Microsoft.Maui.Controls.Application;
using MapType = Maui.GoogleMaps.MapType;
using Pin = Maui.GoogleMaps.Pin;
// ReSharper disable InconsistentNaming
// ReSharper disable All

namespace Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.Views;

[QueryProperty(nameof(SetStyleMap), "style")]
[QueryProperty(nameof(ListRoutesPlannings), "RoutesPlannings")]
public partial class MainLocalization : ContentPage
{
    /// <summary>
    /// Style index used by Theme_OnClicked, kept apart from stylemap, so the button cycles from its
    /// own position whatever style the query applied.
    /// </summary>
    private short idxmap;
    private bool flatMap;
    private bool IsReload;
    private ObservableCollection<RoutesWhereabouts> routePlanningsRepository;
    /// <summary>
    /// Routes chosen for tracking. Its count selects the branch in OnNavigatedTo and
    /// Mobil_OnClicked.
    /// </summary>
    private ObservableCollection<RoutesWhereabouts> routePlannings;
    /// <summary>
    /// Set to true after the first ExecuteOnAppearingAsync, so that startup runs once per page
    /// instance.
    /// </summary>
    private bool passive_mode;
    private IDispatcherTimer timer_estimated_time_repository;
    private IDispatcherTimer timer_estimated_time;
    private IDispatcherTimer timer_estimated_times;
    private IDispatcherTimer timer_getposition;
    private IDispatcherTimer timer_getpositions;
    private IDispatcherTimer timer_location;
    private IDispatcherTimer timer_get_devices_all_pisition;
    private LogGps device;
    private IList<LogGpsType> devices;
    private List<Pin> pins;
    private IList<Whereabouts> whereabouts;
    private IList<WhereaboutsWhitCodeRoute> whereaboutsRoute;
    private List<Pin> whereaboutsPin;
    private Pin deviceSchool;
    IEnumerable<CrossLocale> languagesANDROID;
    CrossLocale? languageANDROID;
    IEnumerable<Microsoft.Maui.Media.Locale> languagesIOS;
    Microsoft.Maui.Media.Locale languageIOS;
    CameraPosition camera;
    private double CameraZoom;
    private Microsoft.Maui.Devices.Sensors.Location MyLocation;
    private bool Driving;
    private bool LocationActive;
    private Circle cl1;
    private Circle cl2;
    private Circle cl3;
    private Pin pinLocation;
    private int Iteration;

    /// <summary>
    /// Navigation query setter. When the value is true, it wraps each entry of Constant.currentList
    /// in a new RoutesWhereabouts, stops the all-devices timer and sets IsReload. OnNavigatedTo
    /// acts on these on its next run. When the value is false, only the search icon is reset.
    /// </summary>
    public bool ListRoutesPlannings
    {
        set
        {
            // Undoes the "searchactive.png" icon that Search_OnClicked sets before navigating
            // away.
            search.Source = "searchnormal.png";
            if (value)
            {
                routePlannings = new ObservableCollection<RoutesWhereabouts>();
                foreach (var item in Constant.currentList)
                    routePlannings.Add(new RoutesWhereabouts { RoutesPlanning = item });
                timer_get_devices_all_pisition?.Stop();
                IsReload = true;
            }
        }
    }

    private Maui.GoogleMaps.Position positionTerminal =>
        new Maui.GoogleMaps.Position(-33.17722190231739, -70.63963561270822);

    private int stylemap { get; set; }
    /// <summary>
    /// Applied from the "style" query. It stores the index and loads the JSON that
    /// ExtendedMethod.GetMap returns for it.
    /// </summary>
    public int SetStyleMap
    {
        get => stylemap;
        set
        {
            stylemap = value;
            map.MapStyle = MapStyle.FromJson(ExtendedMethod.GetMap(stylemap));
        }
    }

    /// <summary>
    /// A point counts as inside when its latitude lies between NearRight's and FarLeft's latitudes
    /// and its longitude lies between FarLeft's and NearRight's longitudes. Example: FarLeft
    /// (-33.1, -70.7) and NearRight (-33.2, -70.6) accept (-33.15, -70.65) but reject (-33.05,
    /// -70.65) on the first test.
    /// </summary>
    bool IsPointInsideBounds(Maui.GoogleMaps.Position point)
    {
        Maui.GoogleMaps.Position topRight = map.Region.FarLeft;
        Maui.GoogleMaps.Position bottomLeft = map.Region.NearRight;
        return point.Latitude <= topRight.Latitude && point.Latitude >= bottomLeft.Latitude &&
               point.Longitude >= topRight.Longitude && point.Longitude <= bottomLeft.Longitude;
    }

    /// <summary>
    /// Toggle state of the location button. StartLocationUpdateTimer sets it, StopLocationUpdates
    /// clears it, and _process_get_location does nothing while it is false.
    /// </summary>
    private bool _isLocationActive;
    CancellationTokenSource? animationTokenSource;
    private bool InProcess;
    private bool task_timer_getposition;
    private bool task_timer_getpositions;
    private bool InProcessAll;
    private bool task_timer_get_devices_all_pisition;

    /// <summary>
    /// A new CallApi is built on every access, so no client instance is shared between calls.
    /// </summary>
    private CallApi ApiRest => new CallApi();

    /// <summary>
    /// Holds up to five device pins for multi-route tracking. Alert_OnClicked treats all-null as
    /// "nothing tracked".
    /// </summary>
    private Pin[] multi_devices = new Pin[5];
    private double DistanceThreshold = 160d;

    /// <summary>
    /// The page last built, which the XAML's bindings take as their source.
    /// </summary>
    public static MainLocalization? Current { get; private set; }

    public MainLocalization()
    {
        // Assigned before InitializeComponent, so bindings resolved while the XAML loads already
        // find this page.
        Current = this;
        InitializeComponent();
        Resources["RoutePointTemplate"] = CreateRoutePointTemplate();
        Resources["RepositoryItemTemplate"] = CreateRepositoryItemTemplate();
        BindingContext = this;
        InitializePinsAndRoutes();
        InitializeMapSettings();
        InitializeFlags();
        // InitializeFlags and InitializeDeviceData are also called by ClearPage to return to this
        // starting state.
        InitializeDeviceData();
        InitializePinsAndRoutes();
        InitializeCircles();
    }

    #region FLUJO PRIMARIO DE LA PAGINA

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Hides both the Shell bar and the NavigationPage bar each time the page appears.
        Shell.SetNavBarIsVisible(this, false);
        NavigationPage.SetHasNavigationBar(this, false);
    }

    /// <summary>
    /// Returning true swallows the hardware back press, so the page cannot be left this way.
    /// </summary>
    protected override bool OnBackButtonPressed() => true;

    /// <summary>
    /// Clears both task flags, stops each of the five listed timers if it is running, then resets
    /// flags, device data, pins, circles, the route list and the notification messages. This leaves
    /// the page ready for a new tracking session.
    /// </summary>
    private void ClearPage()
    {
        task_timer_getpositions = false;
        task_timer_get_devices_all_pisition = false;
        if (timer_get_devices_all_pisition != null && timer_get_devices_all_pisition.IsRunning)
            timer_get_devices_all_pisition.Stop();
        if (timer_getpositions != null && timer_getpositions.IsRunning)
            timer_getpositions.Stop();
        if (timer_estimated_time != null && timer_estimated_time.IsRunning)
            timer_estimated_time.Stop();
        if (timer_getposition != null && timer_getposition.IsRunning)
            timer_getposition.Stop();
        if (timer_location != null && timer_location.IsRunning)
            timer_location.Stop();
        InitializeFlags();
        InitializeDeviceData();
        // CLEAR
        map.Pins.Clear();
        map.Circles.Clear();
        map.SelectedPin = null;
        whereaboutsPin = new List<Pin>();
        whereaboutsRoute = new ObservableCollection<WhereaboutsWhitCodeRoute>();
        CollectionViewRoutes.ItemsSource = null;
        badge_notification.ZIndex = 0;
        // LISTADO DE MENSAJES
        ExtendedMethod.listNotificationMessages = new List<NotificationMessage>();
    }


    /// <summary>
    /// Example: navigating here after selecting two routes (IsReload true) clears the page, tilts
    /// the camera, shows the loading mask, speaks the multi-route message and calls
    /// service_get_multi_position. With zero routes, ExecuteOnAppearingAsync runs instead.
    /// </summary>
    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        sound.Source = Preferences.Get("sound", true) ? "sound.png" : "sound_not.png";
        switch (routePlannings.Count)
        {
            case > 0:
            {
                if (IsReload) // RECONDICIONADO - 
                {
                    // The queued work does not read IsReload, so resetting it at the end of this
                    // method does not affect that run.
                    Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        ClearPage();
                        await map.AnimateCamera(CameraUpdateFactory.NewCameraPosition(new CameraPosition(
                            new Maui.GoogleMaps.Position(-33.197111, -70.670425), 15.0, 57.0, 60.0)), TimeSpan.FromSeconds(2.0));
                        UserDialogs.Instance.ShowLoading("Conectado con el Servicio de Transporte",
                            MaskType.Black);
                        if (Preferences.Get("sound", true))
                        {
                            // Not awaited, so speech plays while the position service starts.
                            TextToSpeechOnly(routePlannings.Count > 1);
                        }

                        // A count of 1 tracks a single device, and any higher count uses the
                        // multi-device service.
                        switch (routePlannings.Count)
                        {
                            case 1: service_get_position(); break;
                            case > 1: service_get_multi_position(); break;
                        }
                    });
                }

                break;
            }
            case 0:
                // ACTIVA LA ACTUALIZACION DE UBICACIONES EN TIEMPO REAL DE LOS DISPOSITIVOS CONECTADOS A LA COMUNA
                ExecuteOnAppearingAsync();
                break;
            default:
                break;
        }

        // Reset so that a later navigation without a new RoutesPlannings value does not restart
        // tracking.
        IsReload = false;
    }

    /// <summary>
    /// Runs the active startup only while passive_mode is false. passive_mode is then set to true
    /// even if something threw, so only ReloadPage restarts all-devices polling later. The calls
    /// here are not awaited, so exceptions raised after their first await do not reach this catch.
    /// </summary>
    private void ExecuteOnAppearingAsync()
    {
        try
        {
            if (!passive_mode) // MODO ACTIVO
            {
                UserDialogs.Instance.ShowLoading("Conectando con el Servicio de Transporte Municipal",
                    MaskType.Black);
                if (Preferences.Get("sound", true))
                {
                    TextToSpeechAll(); //Mensaje a voz - PANTALLA INICIAL
                }

                InitialRepository(); // PREVIA DE LA RUTA PLANIFICADA
                service_get_all_devices_positionsAsync();
            }
        }
        catch
        {
        }

        passive_mode = true;
    }

    /// <summary>
    /// Looks for an installed voice whose name is exactly "es-ES" and speaks only if one exists.
    /// The match is stored in languageANDROID, which TextToSpeechOnly reuses, so that method gets
    /// whatever the last run here found.
    /// </summary>
    async Task TextToSpeechAll()
    {
        languagesANDROID = await CrossTextToSpeech.Current.GetInstalledLanguages();
        languageANDROID = languagesANDROID.FirstOrDefault(l => l.ToString() == "es-ES");
        if (languageANDROID != null)
        {
            var speech_notification_text = $"conectando con el servicio de transporte municipal de welmerio";
            await CrossTextToSpeech.Current.Speak(speech_notification_text, languageANDROID, 1.0f,
                1.0f, 1.0f, CancellationToken.None);
        }
    }

    /// <summary>
    /// The single-route message reads patent and name_entity from the first tracked route.
    /// </summary>
    async Task TextToSpeechOnly(bool IsMultiple)
    {
        var speech_notification_text = IsMultiple
            ? "Conectando con nuestros móviles e identificando puntos frecuentes de cada ruta Seleccionada"
            : $"conectando con el móvil {routePlannings[0].RoutesPlanning.patent} asociado a {routePlannings[0].RoutesPlanning.name_entity}";
        await CrossTextToSpeech.Current.Speak(speech_notification_text, languageANDROID, 1.0f,
            1.0f, 1.0f, CancellationToken.None);
    }

    /// <summary>
    /// Same reset as the reload branch of OnNavigatedTo, but with an instant camera move. It always
    /// returns to all-devices polling and bypasses the passive_mode gate.
    /// </summary>
    async Task ReloadPage()
    {
        ClearPage();
        UserDialogs.Instance.ShowLoading("Conectando con el Servicio de Transporte Municipal.",
            MaskType.Black);
        await map.MoveCamera(CameraUpdateFactory.NewCameraPosition(new CameraPosition(
            new Maui.GoogleMaps.Position(-33.197111, -70.670425), 15.0, 57.0, 60.0)));
        if (Preferences.Get("sound", true))
            TextToSpeechAll(); //Mensaje a voz - PANTALLA INICIAL
        service_get_all_devices_positionsAsync(); // PEDIR POSICIONES EN TIEMPO REAL DE TODOS LOS DISPOSITIVOS
    }

    #endregion

    #region MOTODOS DE OPERACION DE VISUALIZACION

    private async void Refresh_Clicked(object sender, EventArgs e)
    {
        await ExtendedMethod.effect(Logo, Logo.Scale + 0.2, Logo.Scale);
        await ReloadPage();
    }

    /// <summary>
    /// Example: with no bus pin and no messages, the first alert shows. Once a device pin exists
    /// but no message has arrived, the second alert shows. Only when messages exist does the popup
    /// open.
    /// </summary>
    private async void Alert_OnClicked(object sender, EventArgs e)
    {
        await ExtendedMethod.effect(alert, alert.Scale + 0.1, alert.Scale);
        // The gate blocks while no route has been tracked (no bus pin in either mode) and no
        // favourite has been notified either.
        if (deviceSchool == null && multi_devices.All(pin => pin == null) && ExtendedMethod.listNotificationMessages.Count == 0)
        {
            await DisplayAlert("Información",
                "Las notificaciones se activan una vez que realice un seguimiento en tiempo real.", "OK");
            return;
        }

        if (ExtendedMethod.listNotificationMessages.Count == 0)
        {
            await DisplayAlert("Información", "Aún no se han registrado Notificaciones", "OK");
            return;
        }

        await this.ShowPopupAsync(new pagePopupNotifications());
    }

    /// <summary>
    /// The index is incremented before it is applied, so the first tap shows style 1. After
    /// TypeMap.Uber is shown, the index resets to 0 and the next tap shows 1 again. Style 0 is
    /// therefore reachable only through SetStyleMap.
    /// </summary>
    private async void Theme_OnClicked(object sender, EventArgs e)
    {
        await ExtendedMethod.effect(theme, theme.Scale + 0.1, theme.Scale);
        idxmap++;
        map.MapStyle = MapStyle.FromJson(ExtendedMethod.GetMap(idxmap));
        if (idxmap == TypeMap.Uber) idxmap = 0;
    }

    private async void Search_OnClicked(object sender, EventArgs e)
    {
        await ExtendedMethod.effect(search, 0.8, 0.61);
        // The icon stays active until the ListRoutesPlannings setter resets it on return.
        search.Source = "searchactive.png";
        await Shell.Current.GoToAsync(nameof(pageSearch)); //AUTO TRACKER
    }

    /// <summary>
    /// Flips the "sound" preference, which defaults to true and is read before every spoken message
    /// on this page.
    /// </summary>
    private async void Sound_OnClicked(object sender, EventArgs e)
    {
        await ExtendedMethod.effect(sound, sound.Scale + 0.1, sound.Scale);
        if (Preferences.Get("sound", true))
        {
            sound.Source = "sound_not.png";
            Preferences.Set("sound", false);
        }
        else
        {
            sound.Source = "sound.png";
            Preferences.Set("sound", true);
        }
    }

    /// <summary>
    /// A tap while tracking is active stops it. Otherwise the tap requests a medium-accuracy fix
    /// within 10 seconds. Only after a non-null result are the overlays redrawn and the 20-second
    /// timer started.
    /// </summary>
    private async void Location_OnClicked(object sender, EventArgs e)
    {
        await ExtendedMethod.effect(location, 0.76, 0.65);

        if (_isLocationActive)
        {
            StopLocationUpdates();
            return;
        }
        if (!await ExtendedMethod.IsButtonLocationEnabled())
        {
            CleanPreviousLocation();
            await DisplayAlert("Ubicación no disponible",
                "Por favor, active la localización en la configuración de su dispositivo.", "OK");
            return;
        }
        try
        {
            var request = new Microsoft.Maui.Devices.Sensors.GeolocationRequest(Microsoft.Maui.Devices.Sensors.GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));
            MyLocation = await Microsoft.Maui.Devices.Sensors.Geolocation.GetLocationAsync(request);

            if (MyLocation == null)
            {
                await DisplayAlert("Error", "No se pudo obtener la ubicación. Por favor, inténtelo de nuevo.", "OK");
                return;
            }

            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                // CleanPreviousLocation also stops any earlier timer before
                // StartLocationUpdateTimer creates a new one.
                CleanPreviousLocation();
                
                // Actualizar mapa
                UpdateMapWithNewLocation();
                
                // Iniciar timer solo después de tener una ubicación válida
                StartLocationUpdateTimer();
            });
        }
        catch (Exception ex)
        {
            await DisplayAlert("Error", $"Ocurrió un error al obtener la ubicación: {ex.Message}", "OK");
        }
    }

    /// <summary>
    /// Removes the three circles and the pin so that adding them again does not duplicate them on
    /// the map.
    /// </summary>
    private void CleanPreviousLocation()
    {
        timer_location?.Stop();
        map.Circles.Remove(cl1);
        map.Circles.Remove(cl2);
        map.Circles.Remove(cl3);
        map.Pins.Remove(pinLocation);
    }

    /// <summary>
    /// Moves the same three circle objects and the pin to the new position, adds them, then
    /// animates to CameraZoom over 2 seconds. cl1, cl2, cl3 and pinLocation must already exist.
    /// </summary>
    private async Task UpdateMapWithNewLocation()
    {
        var position = new Maui.GoogleMaps.Position(MyLocation.Latitude, MyLocation.Longitude);

        cl1.Center = position;
        cl2.Center = position;
        cl3.Center = position;
        pinLocation.Position = position;

        map.Circles.Add(cl1);
        map.Circles.Add(cl2);
        map.Circles.Add(cl3);
        map.Pins.Add(pinLocation);

        await map.AnimateCamera(
            CameraUpdateFactory.NewPositionZoom(position, CameraZoom),
            TimeSpan.FromSeconds(2));
    }

    private void StartLocationUpdateTimer()
    {
        _isLocationActive = true;
        LocationActive = true;
        timer_location = Application.Current.Dispatcher.CreateTimer();
        timer_location.Interval = TimeSpan.FromSeconds(20);
        // Each tick awaits process_get_location and then refreshes the position.
        timer_location.Tick += async (_, _) => 
        {
            await process_get_location();
        };
        timer_location.Start();
    }

    private void StopLocationUpdates()
    {
        timer_location?.Stop();
        CleanPreviousLocation();
        _isLocationActive = false;
    }

    /// <summary>
    /// Keeps the last MyLocation when the fix comes back null. Errors are only written to the
    /// console, so the timer keeps running.
    /// </summary>
    private async Task _process_get_location()
    {
        if (!_isLocationActive) return;

        try
        {
            var request = new Microsoft.Maui.Devices.Sensors.GeolocationRequest(Microsoft.Maui.Devices.Sensors.GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));
            var newLocation = await Microsoft.Maui.Devices.Sensors.Geolocation.GetLocationAsync(request);

            if (newLocation != null)
            {
                MyLocation = newLocation;
                await MainThread.InvokeOnMainThreadAsync(() => UpdateMapWithNewLocation());
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error en process_get_location: {ex.Message}");
        }
    }


    /// <summary>
    /// Centers on the tracked device if there is one, otherwise on the current camera target,
    /// keeping camera.Zoom. Flat mode sets tilt to 0, and the other mode tilts to 60.
    /// </summary>
    private async void Panoramic_OnClicked(object sender, EventArgs e)
    {
        flatMap = !flatMap;
        await ExtendedMethod.effect(panoramic, 0.95, 0.7);
        var position = deviceSchool == null ? camera.Target : deviceSchool.Position;
        await Task.Delay(300);
        if (flatMap)
        {
            await map.MoveCamera(CameraUpdateFactory.NewCameraPosition(new CameraPosition(
                position, camera.Zoom, 00, 00)));
        }
        else
        {
            await map.MoveCamera(CameraUpdateFactory.NewCameraPosition(new CameraPosition(
                position, camera.Zoom, 00, 60)));
        }

        await Task.Delay(300);
    }

    private async void Traffic_OnClicked(object sender, EventArgs e)
    {
        await ExtendedMethod.effect(traffic, 0.7, 0.6);
        map.IsTrafficEnabled = !map.IsTrafficEnabled;
    }

    /// <summary>
    /// With no tracked routes, the whereabouts sheet opens when the repository has entries and the
    /// routes sheet opens otherwise. With tracked routes, the routes sheet always opens.
    /// </summary>
    private async void Mobil_OnClicked(object sender, EventArgs e)
    {
        await ExtendedMethod.effect(mobil, mobil.Scale + 0.1, mobil.Scale);
        switch (routePlannings.Count)
        {
            case 0:
            {
                if (routePlanningsRepository.Count != 0)
                {
                    if (routePlanningsRepository.Count > 0)
                    {
                        await SheetWhereabouts.OpenBottomSheetNotVisible();
                    }
                }
                else
                {
                    await SheetRoutes.OpenBottomSheetNotVisible();
                }

                break;
            }
            case > 0:
            {
                await SheetRoutes.OpenBottomSheetNotVisible();
                break;
            }
        }
    }

    async void
        OnCollectionViewSelectionChangedRoutes(object sender,
            SelectionChangedEventArgs e) // MUESTRA LAS PLANIFICACIONES EXISTENTE
    {
        // Only the first selected item's route, entity and device ids go to the popup.
        var selectedItems = e.CurrentSelection.Cast<RoutesPlanning>().ToList();
        await this.ShowPopupAsync(new pagePopupWhereAbouts(selectedItems[0].id_route, selectedItems[0].id_entity,
            selectedItems[0].id_device));
        // The handler is detached while the selection is cleared. Otherwise the clearing would
        // raise this handler again with an empty selection.
        CollectionViewRoutes.SelectionChanged -= OnCollectionViewSelectionChangedRoutes;
        CollectionViewRoutes.SelectedItem = null;
        CollectionViewRoutes.SelectionChanged += OnCollectionViewSelectionChangedRoutes;
    }

    async void BtnRouteSetup_OnClicked(object? sender, EventArgs e)
    {
        await ExtendedMethod.effect(btnRouteSetup);
        await SheetRoutes.CloseBottomSheet();
    }

    async void BtnWhereaboutSeup_OnClicked(object? sender, EventArgs e)
    {
        await ExtendedMethod.effect(btnWhereaboutSeup);
        // Awaited so the repository is loaded before the whereabouts sheet opens.
        await InitialRepository(); // PREVIA DE CONFIGURACION DE RUTA PLANIFICADA   
        await SheetRoutes.CloseBottomSheet();
        await SheetWhereabouts.OpenBottomSheetNotVisible();
    }

    #endregion
}
