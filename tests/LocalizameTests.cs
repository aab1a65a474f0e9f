/*
 * Drives the bus tracking app through the simulated Phone. Opening it pins every bus on a map, and
 * following routes narrows the map to those buses and their stops. Favourites live in local
 * repositories that tests empty or seed before launch. Served readings are edited through the
 * shared ServerFixture and restored in finally blocks, and LOCALIZATION_API_URL is switched to
 * force connection failures. LocalNotificationCenter.Current.Shown and
 * CrossTextToSpeech.Current.Spoken accumulate across tests, so notification checks count from an
 * index recorded beforehand.
 */
using Localization.Artifact.Repository;
using Plugin.LocalNotification;
using Plugin.TextToSpeech;
using System.Collections.Specialized;
using System.Text.Json.Nodes;
using Welmerio.AndroidHost;
using Favourites = Welmerio.App.Mobil.App;
using Xunit;

namespace Welmerio.Tests;

public class LocalizameTests(ServerFixture server) : IClassFixture<ServerFixture>
{
    /// <summary>
    /// Saves the first screen with buses pinned into arrival, before any later change can move
    /// them.
    /// </summary>
    private static async Task<Phone> OpenLocalizame()
    {
        var phone = await PhoneExtensions.StartAtTheMenu();
        await phone.Do("tap btnApp");
        arrival = await phone.WaitFor("bus_universitario");
        return phone;
    }

    /// <summary>
    /// The screen when the buses were first pinned.
    /// </summary>
    private static string arrival = "";

    /// <summary>
    /// Opens the route search and selects each given entry of CollectionViewPlannings by its
    /// number. It then taps follow and returns the resulting screen.
    /// </summary>
    private static async Task<string> Follow(Phone phone, params int[] routes)
    {
        await phone.Do("tap search");
        await phone.WaitFor("Ruta Municipal Terminal");
        foreach (var route in routes) await phone.Do($"item CollectionViewPlannings {route}");
        return await phone.Do("tap btnFollow");
    }

    /// <summary>
    /// Skips the first from notifications, so only those shown after the recorded count are
    /// returned.
    /// </summary>
    private static List<string> Notified(int from) => LocalNotificationCenter.Current.Shown.Skip(from).Select(n => n.Description!).ToList();

    [Fact]
    public async Task AllBuses_ArePinnedWhereTheServerSays_AndGlideWhenTheyMove()
    {
        var phone = await OpenLocalizame();
        var screen = arrival;
        Assert.Contains("pin \"ABCD12 | En Curso\" (-33.1902, -70.6675) bus_educacion", screen);
        Assert.Contains("pin \"EFGH34 | Detenido\" (-33.1985, -70.6630) bus_salud", screen);
        Assert.Contains("anillos 3", screen);
        Assert.Contains("cámara (-33.1971, -70.6704) zoom 15 inclinación 60", screen);
        Assert.DoesNotContain("[cargando]", screen);
        // Spoken holds everything said so far, so this checks only that the greeting was spoken at
        // some point.
        Assert.Contains("conectando con el servicio de transporte municipal de welmerio", CrossTextToSpeech.Current.Spoken);

        // Adds a reading for device 1 at another place. Within the 7 second wait, the map must
        // move that bus away from its old pin.
        server.Edit(data => data["readings"]!.AsArray().Add(new JsonObject
        {
            ["id_device"] = 1, ["latitude"] = -33.1700, ["longitude"] = -70.6500, ["date"] = "2026-12-14T08:00:00", ["driving"] = true
        }));
        try
        {
            await Task.Delay(7000);
            Assert.DoesNotContain("(-33.1902, -70.6675) bus_educacion", phone.Show());
        }
        finally
        {
            server.Restore();
        }
    }

    [Fact]
    public async Task NoBuses_SayTheServicesAreDone()
    {
        // With no readings there are no buses, and the app reports finished services instead of
        // showing an empty map.
        server.Edit(data => data["readings"] = new JsonArray());
        try
        {
            var phone = await PhoneExtensions.StartAtTheMenu();
            await phone.Do("tap btnApp");
            var screen = await phone.WaitFor("Servicios Completados");
            // Passes the screen as the failure message, so a failed check shows what was rendered.
            Assert.True(screen.Contains("[alerta] Servicios Completados: No hay servicios de rutas programadas para este Horario."), screen);
            Assert.DoesNotContain("[cargando]", screen);
        }
        finally
        {
            server.Restore();
        }
    }

    [Fact]
    public async Task OnAFailingServer_TheBusesAndTheRouteSayConnectionProblem()
    {
        var phone = await PhoneExtensions.StartAtTheMenu();
        var url = Environment.GetEnvironmentVariable("LOCALIZATION_API_URL");
        Environment.SetEnvironmentVariable("LOCALIZATION_API_URL", "http://127.0.0.1:9/");
        try
        {
            await phone.Do("tap btnApp");
            var screen = await phone.WaitFor("Problema de Conexión");
            Assert.Contains("[alerta] Problema de Conexión", screen);
            Assert.DoesNotContain("[cargando]", screen);
            await phone.Do("answer yes");

            // The URL is restored so the route list loads, then broken again just before
            // following. This way the alert comes from the tracking call, not from the list.
            Environment.SetEnvironmentVariable("LOCALIZATION_API_URL", url);
            await phone.Do("tap search");
            await phone.WaitFor("Ruta Municipal Terminal");
            await phone.Do("item CollectionViewPlannings 2");
            Environment.SetEnvironmentVariable("LOCALIZATION_API_URL", "http://127.0.0.1:9/");
            await phone.Do("tap btnFollow");
            screen = await phone.WaitFor("Problema de Conexión");
            Assert.Contains("[alerta] Problema de Conexión", screen);
            Assert.DoesNotContain("[cargando]", screen);
        }
        finally
        {
            Environment.SetEnvironmentVariable("LOCALIZATION_API_URL", url);
        }
    }

    [Fact]
    public async Task OneRoute_IsTracked_AndEachStopUnder160mIsNotifiedOnce()
    {
        var phone = await OpenLocalizame();
        // Records the count before following, because Shown keeps growing over the whole run.
        var before = LocalNotificationCenter.Current.Shown.Count;
        await Follow(phone, 2);
        var screen = await phone.WaitFor("pin \"CESFAM\"");
        Assert.Contains("pin \"EFGH34 | Detenido\" (-33.1985, -70.6630) bus_salud", screen);
        Assert.DoesNotContain("ABCD12", screen);
        Assert.Contains("conectando con el móvil EFGH34 asociado a CESFAM Welmerio", CrossTextToSpeech.Current.Spoken);

        // The 9 second wait covers several tracking rounds. The bus is within 160 m of two stops,
        // so exactly two notifications are expected, one per stop, however many rounds run.
        await Task.Delay(9000);
        var notified = Notified(before);
        Assert.Equal(2, notified.Count);
        Assert.Contains(notified, n => n.EndsWith("se encuentra a 145 Metros del punto Los Aromos"));
        Assert.Contains(notified, n => n.EndsWith("se encuentra a 108 Metros del punto Calle Larga"));
        // The badge shows how many notifications arrived.
        Assert.Contains("Label[badge_number] \"2\"", phone.Show());

        screen = await phone.Do("tap alert", "== pagePopupNotifications");
        Assert.Contains("== pagePopupNotifications", screen);
        // The popup lists each message as NotificationMessage builds it, with the stop and
        // distance in brackets.
        Assert.Contains("llamado [Los Aromos] a una Distancia aproximada de [145]", screen);
    }

    [Fact]
    public async Task SeveralRoutes_AreTrackedTogether()
    {
        var phone = await OpenLocalizame();
        // Following two routes shows both buses and their stops, leaves out the unrelated ABCD12
        // and speaks the multi-route message.
        await Follow(phone, 2, 3);
        var screen = await phone.WaitFor("IJKL56 | En Curso");
        Assert.Contains("pin \"EFGH34 | Detenido\"", screen);
        Assert.Contains("pin \"IJKL56 | En Curso\"", screen);
        Assert.Contains("pin \"Los Aromos\"", screen);
        Assert.DoesNotContain("ABCD12", screen);
        Assert.Contains("Conectando con nuestros móviles e identificando puntos frecuentes de cada ruta Seleccionada", CrossTextToSpeech.Current.Spoken);
    }

    [Fact]
    public async Task Favourites_AreSavedUnsavedAndDeleted_RouteWithItsLastStop()
    {
        // Empties both favourite tables so the counts below start from zero.
        new dbRepository<WhereaboutsRepository>().DeleteAll();
        new dbRepository<RoutesPlanningRepository>().DeleteAll();
        var phone = await OpenLocalizame();
        await Follow(phone, 2);
        await phone.WaitFor("pin \"CESFAM\"");
        await phone.Do("tap mobil", "BottomSheet[SheetRoutes]");
        Assert.Contains("[alerta] Guardado en Favoritos", await phone.Do("tap btnSave@1", "[alerta] Guardado en Favoritos"));
        await phone.Do("answer yes");
        // Tapping the same save button a second time unsaves the stop. Only Los Aromos stays
        // stored, and its route is stored once.
        await phone.Do("tap btnSave@2", "[alerta] Guardado en Favoritos");
        await phone.Do("answer yes");
        await phone.Do("tap btnSave@2");
        Assert.Equal(new[] { "Los Aromos" }, Favourites.WhereRepository!.GetItems().Select(w => w.name));
        Assert.Single(Favourites.RouteRepository!.GetItems());

        var screen = await phone.Do("tap btnWhereaboutSeup", "BottomSheet[SheetWhereabouts]");
        Assert.Contains("BottomSheet[SheetWhereabouts]", screen);
        Assert.Contains("Label \"Los Aromos\"", screen);
        // Hooks the favourites list's ItemsSource and records whether each change ran on the UI
        // thread, using IsDispatchRequired.
        var shown = (INotifyCollectionChanged)((Page)phone.Visible!).FindByName<CollectionView>("CollectionViewRepository").ItemsSource;
        var changedOnUiThread = new List<bool>();
        shown.CollectionChanged += (_, _) => changedOnUiThread.Add(!phone.Ui.IsDispatchRequired);
        await phone.Do("tap btnDeleteRepository");
        // Until polls the condition. Deleting the route's last stored stop also removes the route.
        Assert.True(await PhoneExtensions.Until(() => Favourites.WhereRepository!.GetItems().Count == 0));
        Assert.Empty(Favourites.RouteRepository!.GetItems());
        Assert.True(await PhoneExtensions.Until(() => changedOnUiThread.Count > 0));
        // Every change to the shown collection must happen on the UI thread.
        Assert.All(changedOnUiThread, Assert.True);
    }

    [Fact]
    public async Task Favourites_OutlastARestart_AreWatched_AndDeletedAllAfterConfirming()
    {
        new dbRepository<WhereaboutsRepository>().DeleteAll();
        new dbRepository<RoutesPlanningRepository>().DeleteAll();
        // Seeds a route and one of its stops before launch, as an earlier session would leave
        // them.
        new dbRepository<RoutesPlanningRepository>().SaveItem(new RoutesPlanningRepository { code_route = "R2", id_route = 2, id_device = 2, name = "Ruta Salud", patent = "EFGH34", origin = "Villa Los Aromos", type_entity = 2 });
        new dbRepository<WhereaboutsRepository>().SaveItem(new WhereaboutsRepository { code_route = "R2", id_whereabouts = 4, name = "Los Aromos", latitude = -33.1975, longitude = -70.6620 });
        var before = LocalNotificationCenter.Current.Shown.Count;

        var phone = await OpenLocalizame();
        // With favourites stored, the mobil button opens the favourites sheet instead of the
        // routes sheet.
        var screen = await phone.Do("tap mobil", "BottomSheet[SheetWhereabouts]");
        Assert.Contains("BottomSheet[SheetWhereabouts]", screen);
        Assert.Contains("Label \"Los Aromos\"", screen);
        // The saved stop is watched without following its route, so its notification arrives
        // within the 6 second wait.
        await Task.Delay(6000);
        Assert.Contains(Notified(before), n => n.EndsWith("se encuentra a 145 Metros del punto Los Aromos"));

        // Deleting all favourites asks for confirmation before anything is removed.
        Assert.Contains("[alerta] Mis Favoritos: Se borrarán todos sus favoritos.", await phone.Do("tap btnDeleteAll", "[alerta] Mis Favoritos: Se borrarán todos sus favoritos."));
        await phone.Do("answer yes");
        Assert.True(await PhoneExtensions.Until(() => Favourites.WhereRepository!.GetItems().Count == 0));
        Assert.Empty(Favourites.RouteRepository!.GetItems());
    }

    [Fact]
    public async Task Favourites_StopSavingPastTheLimit()
    {
        new dbRepository<WhereaboutsRepository>().DeleteAll();
        // Seeds 11 stops under route "X". One more save exceeds the allowed amount, so the count
        // stays at 11.
        for (short i = 1; i <= 11; i++)
            new dbRepository<WhereaboutsRepository>().SaveItem(new WhereaboutsRepository { code_route = "X", id_whereabouts = i });
        var phone = await OpenLocalizame();
        await Follow(phone, 2);
        await phone.WaitFor("pin \"CESFAM\"");
        await phone.Do("tap mobil", "BottomSheet[SheetRoutes]");
        Assert.Contains("[alerta] Favoritos: Excede la cantidad permitida", await phone.Do("tap btnSave@1", "[alerta] Favoritos: Excede la cantidad permitida"));
        Assert.Equal(11, Favourites.WhereRepository!.GetItems().Count);
        // Clears the seeded stops so the limit does not carry into other tests.
        Favourites.WhereRepository.DeleteAll();
    }

    [Fact]
    public async Task MapControls_ChangeTheMap_AndExitStopsTracking()
    {
        var phone = await OpenLocalizame();
        var styles = new HashSet<string>();
        // Reads the current style from the screen. Each theme tap waits until that style text is
        // gone and records the new one, and three taps must give three different styles.
        var style = System.Text.RegularExpressions.Regex.Match(phone.Show(), @"estilo \d+").Value;
        for (var i = 0; i < 3; i++)
            styles.Add(style = System.Text.RegularExpressions.Regex.Match(await phone.Do("tap theme", style, present: false), @"estilo \d+").Value);
        Assert.Equal(3, styles.Count);
        Assert.Contains("tráfico no", await phone.Do("tap traffic", "tráfico no"));
        Assert.Contains("inclinación 60", await phone.Do("tap Logo", "inclinación 60"));
        await phone.Do("tap panoramic");
        Assert.Contains("inclinación 0", await phone.WaitFor("inclinación 0", 3));

        Assert.Contains("ImageButton[sound] (sound_not.png)", await phone.Do("tap sound", "ImageButton[sound] (sound_not.png)"));
        // The sound setting is kept in Preferences under "sound" with true as default, and the
        // next tap turns it back on for later tests.
        Assert.False(Essentials.Preferences.Get("sound", true));
        await phone.Do("tap sound");

        // Location toggles the user's pin. With GPS off, the tap alerts instead, and the gps
        // command then restores the fixed position.
        Assert.Contains("pin \"Mi Localización\" (-33.1950, -70.6700)", await phone.Do("tap location", "pin \"Mi Localización\" (-33.1950, -70.6700)"));
        Assert.DoesNotContain("Mi Localización", await phone.Do("tap location", "Mi Localización", present: false));
        await phone.Do("gps off");
        Assert.Contains("[alerta] Ubicación no disponible", await phone.Do("tap location", "[alerta] Ubicación no disponible"));
        await phone.Do("answer yes");
        await phone.Do("gps -33.1950 -70.6700");

        Assert.Contains("[alerta] Inicio: ¿Deseas Salir de Localízame Welmerio?", await phone.Do("tap Salir", "[alerta] Inicio: ¿Deseas Salir de Localízame Welmerio?"));
        await phone.Do("answer yes");
        Assert.DoesNotContain("== MainLocalization", await phone.WaitFor("== MainApp", 3));
    }
}
