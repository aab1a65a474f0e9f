/*
 * Calls the two API clients directly against the shared ServerFixture, with no UI involved, and
 * checks what the served data returns. The checks cover version gating, bus positions, route
 * plannings with their stops, pharmacy offers, and product search by type, by name and by id. Each
 * test builds a new client, so no client state carries from one call to the next.
 */
using System.Collections.ObjectModel;
using Localization.Artifact.Model;
using Xunit;
using LocalizationApi = Localization.Artifact.Api.CallApi;
using PharmacyApi = Pharmacy.Artifact.Api.CallApi;

namespace Welmerio.Tests;

public class CallApiTests : IClassFixture<ServerFixture>
{
    /// <summary>
    /// The fixture reports version "9" as active and "8" as inactive for android, so the cut-off
    /// lies between these two values.
    /// </summary>
    [Theory]
    [InlineData("9", true)]
    [InlineData("8", false)]
    public async Task Version_IsActiveFromTheCurrentOneOn(string version, bool active)
    {
        Assert.Equal(active, await new LocalizationApi().GetInfoAppSomosTodos(version, "android"));
    }

    [Fact]
    public async Task Positions_AreEachBusLatestReading()
    {
        var all = await new LocalizationApi().GetAllDevicesPositionsType();
        // Positions come back one per bus and ordered by id_device, so index 0 is device 1.
        Assert.Equal(new short[] { 1, 2, 3, 4 }, all.Select(d => d.id_device));
        var first = all[0];
        Assert.Equal((-33.1902, -70.6675, "ABCD12", true, (short)1), (first.latitude, first.longitude, first.patent, first.driving, first.id_type_entity));
        Assert.Equal(4, all.Single(d => d.patent == "MNOP78").id_type_entity);

        var one = await new LocalizationApi().GetPosition(3);
        Assert.Equal((-33.1785, -70.644, "IJKL56"), (one.latitude, one.longitude, one.patent));
    }

    [Fact]
    public async Task Routes_ComeWithTheirStops()
    {
        var api = new LocalizationApi();
        var plannings = await api.GetAllRoutesPlanning();
        Assert.Equal(3, plannings.Count);
        var salud = plannings.Single(p => p.code_route == "R2");
        Assert.Equal(("Ruta Salud", "EFGH34", "CESFAM Welmerio", "07:00 - 09:00"), (salud.name, salud.patent, salud.name_entity, salud.scheduler));

        // The stop lookup takes a collection of RoutesWhereabouts wrappers, each carrying a
        // planning. It returns one route per wrapper with its stops filled in, in the order
        // asserted below.
        var routes = await api.GetAllWhereAboutsRouteMulti(new ObservableCollection<RoutesWhereabouts> { new() { RoutesPlanning = salud } });
        var route = Assert.Single(routes);
        Assert.Equal(new[] { "Los Aromos", "Calle Larga", "CESFAM" }, route.Whereabouts.Select(w => w.name));
        Assert.All(route.Whereabouts, w => Assert.Equal(("R2", "#43A047"), (w.code_route, w.code_color)));
    }

    [Fact]
    public async Task Offers_AreTheSevenListedProducts()
    {
        var offers = await new PharmacyApi().GetAllProductsOfffers();
        Assert.Equal(new[] { "P006", "P013", "P016", "P021", "P028", "P020", "P002" }, offers.Select(p => p.id_product));
        Assert.Null(offers[6].uri_photo);
    }

    [Fact]
    public async Task ProductSearch_ByTypes_PagesThroughTheMatches()
    {
        var api = new PharmacyApi();
        var first = await api.GetAllProducts(new short[] { 3, 8 }, 1);
        // Types 3 and 8 match 11 products, and at 5 per page that makes 3 pages holding 5, 5 and 1
        // items. Page 1 therefore has no previous page, and page 3 has no next one.
        Assert.Equal((11, 3, 5, false, true), (first.RowCount, first.TotalPages, first.Products.Count(), first.PreviousPage, first.NextPage));
        Assert.All(first.Products, p => Assert.Contains(p.id_type, new short[] { 3, 8 }));

        var middle = await api.GetAllProducts(new short[] { 3, 8 }, 2);
        Assert.True(middle.PreviousPage && middle.NextPage);
        // No product may appear on two pages, which proves the page number really offsets the
        // query.
        Assert.Empty(first.Products.Select(p => p.id_product).Intersect(middle.Products.Select(p => p.id_product)));

        var last = await api.GetAllProducts(new short[] { 3, 8 }, 3);
        Assert.False(last.NextPage);
        Assert.Single(last.Products);

        // Type 0 on its own counts every product, 30, which is the total the UI tests expect.
        Assert.Equal(30, (await api.GetAllProducts(new short[] { 0 }, 1)).RowCount);
    }

    [Fact]
    public async Task ProductSearch_ByName_MatchesAnywhereInTheName()
    {
        var found = await new PharmacyApi().GetAllProducts("DENTAL", 1);
        Assert.Equal(new[] { "CEPILLO DENTAL SUAVE", "PASTA DENTAL 90 G", "SEDA DENTAL 50 M" }, found.Products.Select(p => p.name));
        Assert.Equal(3, found.RowCount);
    }

    [Fact]
    public async Task Product_ById_AndAnUnknownOneFails()
    {
        var api = new PharmacyApi();
        var product = await api.GetProduct("P016");
        Assert.Equal(("CEPILLO DENTAL SUAVE", 1290d, (short)5), (product.name, product.price, product.id_type));
        // An unknown id fails with HttpRequestException instead of returning a null product.
        await Assert.ThrowsAsync<HttpRequestException>(() => api.GetProduct("P999"));
    }
}
