/*
 * Drives the pharmacy app through the simulated Phone. Each test starts at the menu, enters the
 * pharmacy and checks the screen text that Show, Do and WaitFor return. That text names elements
 * in brackets, quotes label text and puts image sources in parentheses, so asserted strings must
 * match it exactly. Tests that edit the served data or PHARMACY_API_URL undo the change in a
 * finally block. The ServerFixture and the process environment are shared by every test, so a
 * leftover change would break the tests that run later.
 */
using Welmerio.AndroidHost;
using Xunit;

namespace Welmerio.Tests;

/// <summary>
/// The primary constructor receives the shared fixture, so a test can edit the served data and
/// restore it afterwards.
/// </summary>
public class FarmaciaTests(ServerFixture server) : IClassFixture<ServerFixture>
{
    /// <summary>
    /// Returns only after an offer name is on screen, so callers start from a home screen whose
    /// offers have finished loading.
    /// </summary>
    private static async Task<Phone> OpenFarmacia()
    {
        var phone = await PhoneExtensions.StartAtTheMenu();
        await phone.Do("tap ImgFarmacia");
        await phone.Do("tap btnApp");
        await phone.WaitFor("GALLETAS SIN AZUCAR");
        return phone;
    }

    [Fact]
    public async Task Home_ShowsTheSevenOffers_TheGreeting_AndExits()
    {
        var phone = await OpenFarmacia();
        var screen = phone.Show();
        Assert.Contains("Label[LabelProduct] \"PARACETAMOL 500 MG X 16\"", screen);
        // Prices show a dollar sign with a dot as thousands separator, so 4590 shows as "$4.590".
        Assert.Contains("Label[LabelPrice] \"$4.590\"", screen);
        Assert.Contains("ImageButton[ImgProduct] (https://pharmacy-photos.example/appfarma/products/P028.jpg)", screen);
        // The seventh offer has a null uri_photo, so a local image is shown in its place.
        Assert.Contains("ImageButton[ImgProduct] (colinasomostodocolor.png)", screen);
        Assert.Contains("Label[HelloNearbyPharmacy] \"Visita nuestra Farmacia\"", screen);
        Assert.Contains("Label[NameNearbyPharmacy] \"Comunal Welmerio\"", screen);
        // Once the offers are shown, no loading indicator may remain on screen.
        Assert.DoesNotContain("[cargando]", screen);

        // The info image can take longer than the default wait, so the timeout is raised to 20.
        Assert.Contains("sectionA/info1.jpg", await phone.WaitFor("sectionA/info1.jpg", 20));

        // Tapping alertew asks for confirmation before leaving the pharmacy. Answering yes returns
        // to MainApp, and the MainPharmacy page is then gone.
        Assert.Contains("[alerta] Inicio: ¿Deseas Salir de Farmacia Welmerio?", await phone.Do("tap alertew", "[alerta] Inicio: ¿Deseas Salir de Farmacia Welmerio?"));
        await phone.Do("answer yes");
        Assert.DoesNotContain("== MainPharmacy", await phone.WaitFor("== MainApp", 3));
    }

    [Fact]
    public async Task Search_ByName_ByCategory_AndPagesToTheEnd()
    {
        var phone = await OpenFarmacia();
        // Typing in the search entry runs a name search, and "dental" finds the same three
        // products as the API name search.
        await phone.Do("type SearchProducts dental");
        var screen = await phone.WaitFor("Total Productos Encontrados (3)", 5);
        Assert.Contains("List[CollectionViewData] 3 elementos", screen);
        Assert.Contains("Label \"SEDA DENTAL 50 M\"", screen);
        Assert.Contains("Label \"$1.990\"", screen);
        // Cancel empties the entry, and the full count of 30 comes back.
        Assert.Contains("Entry[SearchProducts] \"\"", await phone.Do("tap BtnCancel", "Entry[SearchProducts] \"\""));
        Assert.Contains("Total Productos Encontrados (30)", await phone.WaitFor("Total Productos Encontrados (30)", 5));

        // A category tap filters by type: medicines give 11 matches, loaded five at a time.
        screen = await phone.Do("tap BtnMedicines");
        screen = await phone.WaitFor("Total Productos Seleccionados (11)");
        Assert.Contains("Border[BrdMedecinessB] fondo #D2F0DB", screen);
        Assert.Contains("List[CollectionViewData] 5 elementos", screen);
        // Each "end" scrolls the list to its end and loads the next page, so the count goes 5, 10,
        // 11. A fourth scroll leaves it at 11 because page 3 was the last.
        await phone.Do("end CollectionViewData");
        await phone.WaitFor("List[CollectionViewData] 10 elementos");
        await phone.Do("end CollectionViewData");
        Assert.Contains("List[CollectionViewData] 11 elementos", await phone.WaitFor("List[CollectionViewData] 11 elementos"));
        Assert.Contains("List[CollectionViewData] 11 elementos", await phone.Do("end CollectionViewData", "List[CollectionViewData] 11 elementos"));

        await phone.Do("tap foodB");
        screen = await phone.WaitFor("Total Productos Seleccionados (3)");
        // The selected category's border turns #D2F0DB, and the previously selected one goes back
        // to #FFFFFF.
        Assert.Contains("Border[BrdFoodB] fondo #D2F0DB", screen);
        Assert.Contains("Border[BrdMedecinessB] fondo #FFFFFF", screen);

        await phone.Do("tap BtnProducts");
        Assert.Contains("Total Productos Seleccionados (30)", await phone.WaitFor("Total Productos Seleccionados (30)"));
        // Closing the tab removes the product list sheet; present: false waits for the text to
        // disappear.
        Assert.DoesNotContain("SheeListProducts", await phone.Do("tap BtnCerrarTab", "SheeListProducts", present: false));
    }

    [Fact]
    public async Task OnAFailingServer_EachLoadSaysConnectionProblem_AndTheOffersLoadOnReturn()
    {
        // The URL changes only after the menu is open, so only the pharmacy's own loads meet the
        // failing address.
        var phone = await PhoneExtensions.StartAtTheMenu();
        await phone.Do("tap ImgFarmacia");
        var url = Environment.GetEnvironmentVariable("PHARMACY_API_URL");
        // Every pharmacy request to this address fails, so each load must end in the connection
        // alert and clear the loading indicator.
        Environment.SetEnvironmentVariable("PHARMACY_API_URL", "http://127.0.0.1:9/");
        try
        {
            await phone.Do("tap btnApp");
            var screen = await phone.WaitFor("Problema de Conexión");
            Assert.Contains("[alerta] Problema de Conexión", screen);
            Assert.DoesNotContain("[cargando]", screen);
            await phone.Do("answer yes");

            // The category filter, the name search and the pharmacy map each raise their own
            // alert, and each alert is dismissed before the next action.
            await phone.Do("tap BtnDental");
            Assert.Contains("[alerta] Problema de Conexión", await phone.WaitFor("Problema de Conexión"));
            await phone.Do("answer yes");
            await phone.Do("type SearchProducts dental");
            Assert.Contains("[alerta] Problema de Conexión", await phone.WaitFor("Problema de Conexión"));
            await phone.Do("answer yes");
            await phone.Do("tap Pharmacy");
            screen = await phone.WaitFor("Problema de Conexión");
            Assert.Contains("[alerta] Problema de Conexión", screen);
            Assert.DoesNotContain("[cargando]", screen);
            await phone.Do("answer yes");

            // With the URL back, opening a product and returning to MainPharmacy reloads the
            // offers from the working server.
            Environment.SetEnvironmentVariable("PHARMACY_API_URL", url);
            await phone.Do("route pageProduct?IdProduct=P010", "OMEPRAZOL");
            await phone.Do("tap BtnBack", "== MainPharmacy");
            Assert.Contains("GALLETAS SIN AZUCAR", await phone.WaitFor("GALLETAS SIN AZUCAR"));
        }
        finally
        {
            // Runs even when an assertion fails, so later tests always see the original URL.
            Environment.SetEnvironmentVariable("PHARMACY_API_URL", url);
        }
    }

    [Fact]
    public async Task Pharmacies_OpenOnAMapWithTheirPins_AndClose()
    {
        var phone = await OpenFarmacia();
        // Tapping Pharmacy opens a bottom sheet with a map that has one pin per pharmacy, and a
        // second tap closes it.
        var screen = await phone.Do("tap Pharmacy");
        screen = await phone.WaitFor("Farmacia Comunal Sur");
        Assert.Contains("BottomSheet[SheePharmacy]", screen);
        Assert.Contains("pin \"Farmacia Comunal Norte\" (-33.1841, -70.6536)", screen);
        Assert.Contains("pin \"Farmacia Comunal Welmerio\" (-33.2061, -70.6704)", screen);
        await phone.Do("tap Pharmacy");
        Assert.DoesNotContain("SheePharmacy", await phone.Do("wait 0.5", "SheePharmacy", present: false));
    }

    [Fact]
    public async Task ProductDetail_FromAnOfferOrTheList_ShowsItAndItsRelated()
    {
        // Points P010's photo at a fixture URL so the detail page loads an image from the server;
        // Restore in the finally block undoes the edit.
        server.Edit(data => data["products"]!.AsArray().First(p => (string)p!["id_product"]! == "P010")!["uri_photo"] = server.Url + "pharmacy/info");
        try
        {
            var phone = await OpenFarmacia();
            await phone.Do("tap ImgProduct@2");
            var screen = await phone.WaitFor("Productos Relacionados");
            Assert.Contains("== pageProduct", screen);
            screen = await phone.WaitFor("LORATADINA");
            Assert.Contains("Label[LabelName] \"CREMA HIDRATANTE 200 ML\"", await phone.WaitFor("CREMA HIDRATANTE"));

            await phone.Do("tap BtnBack", "== MainPharmacy");
            await phone.Do("type SearchProducts omeprazol");
            await phone.WaitFor("Total Productos Encontrados (1)", 5);
            // "Ver producto" opens the single search result, and its page shows name, price, stock
            // and photo.
            await phone.Do("tap Ver producto");
            screen = await phone.WaitFor("Stock disponible: 45");
            Assert.Contains("Label[LabelName] \"OMEPRAZOL 20 MG X 30\"", screen);
            Assert.Contains("Label[LabelPrice] \"$1.590\"", screen);
            Assert.Contains($"Image[ImgMedicament] ({server.Url}pharmacy/info)", await phone.WaitFor("pharmacy/info"));
            // The related products on this page include PARACETAMOL, which the next tap opens.
            Assert.Contains("Label[LabelProduct] \"PARACETAMOL 500 MG X 16\"", screen);

            await phone.Do("tap ProductRelational@1");
            Assert.Contains("Label[LabelName] \"PARACETAMOL 500 MG X 16\"", await phone.WaitFor("Label[LabelName] \"PARACETAMOL"));
            // Share leaves the user on the product page.
            Assert.Contains("== pageProduct", await phone.Do("tap BtnShare", "== pageProduct"));
        }
        finally
        {
            server.Restore();
        }
    }

    [Fact]
    public async Task Kiosk_ListsEverything_SearchesAndOpensProducts()
    {
        var phone = await PhoneExtensions.StartAtTheMenu();
        // Routing straight to MainPharmacyTotem opens the kiosk view, which lists all 30 products
        // and sets KeepScreenOn.
        await phone.Do("route MainPharmacyTotem");
        var screen = await phone.WaitFor("Total Productos Seleccionados (30)");
        Assert.Contains("List[CollectionViewData] 5 elementos", screen);
        Assert.True(DeviceDisplay.Current.KeepScreenOn);

        await phone.Do("end CollectionViewData");
        Assert.Contains("List[CollectionViewData] 10 elementos", await phone.WaitFor("List[CollectionViewData] 10 elementos"));
        var url = Environment.GetEnvironmentVariable("PHARMACY_API_URL");
        // The failing address is in place only while the third page is requested, so exactly that
        // load fails. The URL is restored before the alert is checked and the scroll retried.
        Environment.SetEnvironmentVariable("PHARMACY_API_URL", "http://127.0.0.1:9/");
        await phone.Do("end CollectionViewData");
        Environment.SetEnvironmentVariable("PHARMACY_API_URL", url);
        Assert.Contains("[alerta] Problema de Conexión", await phone.WaitFor("Problema de Conexión"));
        await phone.Do("answer yes");
        // The retry reaches 15 items, which shows the failed load added nothing and the same page
        // is fetched again.
        await phone.Do("end CollectionViewData");
        Assert.Contains("List[CollectionViewData] 15 elementos", await phone.WaitFor("List[CollectionViewData] 15 elementos"));
        await phone.Do("tap hygieneB");
        Assert.Contains("Total Productos Seleccionados (3)", await phone.WaitFor("Total Productos Seleccionados (3)"));
        await phone.Do("type SearchProducts jabon");
        Assert.Contains("Total Productos Encontrados (1)", await phone.WaitFor("Total Productos Encontrados (1)", 5));
        await phone.Do("tap Ver producto");
        Assert.Contains("Label[LabelName] \"JABON NEUTRO 90 G\"", await phone.WaitFor("JABON NEUTRO 90 G\""));
    }
}
