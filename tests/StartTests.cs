/*
 * Drives the app with the Phone host through its startup paths: the info popup and then the menu
 * for a current version, the update prompt for an outdated one, the connection alerts, and the
 * pageInfo switch saved to preferences. Do and WaitFor return the screen text after each step, and
 * the assertions read that string. Server data, the probe variable and the Essentials fakes are
 * shared, so tests that change them restore them in finally blocks.
 */
using Welmerio.AndroidHost;
using Xunit;

namespace Welmerio.Tests;

public class StartTests(ServerFixture server) : IClassFixture<ServerFixture>
{
    [Fact]
    public async Task ActiveVersion_OpensTheMenu_WhoseButtonsChooseTheService()
    {
        var phone = Phone.Start();
        var screen = await phone.WaitFor("info1.jpg");
        Assert.Contains("== pagePopupInfo", screen);

        screen = await phone.Do("tap BtnClose");
        Assert.Contains("== MainApp", screen);
        Assert.Contains("Label[LbTitulo] \"LOCALÍZAME WELMERIO\"", screen);

        // Tapping a service image retitles the page and swaps the button text, the logo and the
        // other service's icon.
        screen = await phone.Do("tap ImgFarmacia");
        Assert.Contains("Label[LbTitulo] \"FARMACIA WELMERIO\"", screen);
        Assert.Contains("Button[btnApp] \"Ir a Farmacia Welmerio\"", screen);
        Assert.Contains("Image[ImgLogo] (main_farmacia.png)", screen);
        Assert.Contains("ImageButton[ImgLocalizame] (ico_localizame_bus_gris.png)", screen);

        await phone.Do("tap ImgWelmerio");
        await phone.Do("tap btnApp");
        // The launch is seen through Launcher.Opened, which is polled with Until because it may
        // land after the tap returns.
        Assert.True(await PhoneExtensions.Until(() => Essentials.Launcher.Opened.Contains("https://www.municipio.example/tramites")));
    }

    [Fact]
    public async Task InactiveVersion_ShowsTheUpdatePrompt_ThatCanContinue()
    {
        // The first app_versions entry is given a current of 10, which this test expects to make
        // the running app count as outdated; Restore undoes the edit.
        server.Edit(data => data["app_versions"]![0]!["current"] = 10);
        try
        {
            var phone = Phone.Start();
            var screen = await phone.WaitFor("Nueva versión disponible");
            Assert.DoesNotContain("GridCapa", screen);

            await phone.Do("tap btnUpdate");
            Assert.True(await PhoneExtensions.Until(() => Essentials.Launcher.Opened.Contains("market://details?id=cl.welmerio.somos.todos.runtime")));

            await phone.Do("tap btnContinue");
            Assert.Contains("== pagePopupInfo", await phone.WaitFor("== pagePopupInfo"));
        }
        finally
        {
            server.Restore();
        }
    }

    [Fact]
    public async Task UnreachableServer_AlertsAndOffersToRetry()
    {
        var probe = Environment.GetEnvironmentVariable("CONNECTIVITY_PROBE_URL");
        // Pointing the probe at this local address makes the reachability check fail at startup.
        Environment.SetEnvironmentVariable("CONNECTIVITY_PROBE_URL", "http://127.0.0.1:9/");
        try
        {
            var phone = Phone.Start();
            Assert.Contains("[alerta] Conexión limitada", await phone.WaitFor("Conexión limitada"));
            Essentials.Connectivity.NetworkAccess = NetworkAccess.None;
            // With network access off for eleven seconds, no separate connection-problem alert may
            // appear.
            await Task.Delay(11000);
            Assert.DoesNotContain("Problema de conexión", phone.Show());
            Essentials.Connectivity.NetworkAccess = NetworkAccess.Internet;
            Assert.Contains("[alerta] Reintentar", await phone.Do("answer yes", "[alerta] Reintentar"));

            // Restoring the probe before the second yes lets the retry succeed and reach the info
            // popup.
            Environment.SetEnvironmentVariable("CONNECTIVITY_PROBE_URL", probe);
            Assert.Contains("== pagePopupInfo", (await phone.Do("answer yes")) + await phone.WaitFor("== pagePopupInfo"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("CONNECTIVITY_PROBE_URL", probe);
            Essentials.Connectivity.NetworkAccess = NetworkAccess.Internet;
        }
    }

    [Fact]
    public async Task PageInfo_RemembersTheSwitchInExitInfo()
    {
        var phone = await PhoneExtensions.StartAtTheMenu();
        var screen = await phone.Do("route pageInfo");
        Assert.Contains("== pageInfo", screen);

        // Each tap flips exitInfo, so the second tap sets it back to false.
        await phone.Do("tap switchIsClickable");
        Assert.True(Essentials.Preferences.Get("exitInfo", false));
        await phone.Do("tap switchIsClickable");
        Assert.False(Essentials.Preferences.Get("exitInfo", true));
    }
}
