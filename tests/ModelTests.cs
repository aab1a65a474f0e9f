/*
 * Unit tests for model classes with no server or UI. They cover stop update and removal in
 * RoutesWhereabouts, the page flags of ProductsPage, per-device deduplication by LogGpsComparer,
 * and the texts of NotificationMessage.
 */
using Localization.Artifact.Model;
using Pharmacy.Artifact.Model;
using Xunit;

namespace Welmerio.Tests;

public class ModelTests
{
    [Fact]
    public void RoutesWhereabouts_UpdatesAndDeletesOnlyTheMatchingStop()
    {
        var route = new RoutesWhereabouts();
        route.Whereabouts.Add(new WhereaboutsWhitCodeRoute { code_route = "R1", id_whereabouts = 1 });
        route.Whereabouts.Add(new WhereaboutsWhitCodeRoute { code_route = "R2", id_whereabouts = 1 });

        // Both stops have id 1 but different routes, so a match needs both code_route and id, and
        // only the R2 stop changes.
        route.UpdateWhereAboutsSave("R2", 1, true);
        Assert.Equal(new[] { false, true }, route.Whereabouts.Select(w => w.save));

        Assert.False(route.DeleteWhereAbouts("R3", 1));
        Assert.True(route.DeleteWhereAbouts("R1", 1));
        Assert.Equal("R2", Assert.Single(route.Whereabouts).code_route);
    }

    [Theory]
    [InlineData(0, 0, false, false)]
    [InlineData(1, 3, false, true)]
    [InlineData(3, 3, true, false)]
    public void ProductsPage_KnowsItsNeighbours(int page, int total, bool previous, bool next)
    {
        // Page 0 of 0 has neither neighbour, page 1 of 3 has only a next one, and page 3 of 3 has
        // only a previous one.
        var products = new ProductsPage { PageNumber = page, TotalPages = total };
        Assert.Equal(previous, products.PreviousPage);
        Assert.Equal(next, products.NextPage);
    }

    [Fact]
    public void LogGpsComparer_KeepsOneReadingPerDevice()
    {
        var readings = new[]
        {
            new LogGps { id_device = 1, patent = "AA11" },
            new LogGps { id_device = 2, patent = "BB22" },
            new LogGps { id_device = 1, patent = "AA11-b" }
        };
        // Distinct keeps the first reading for each id_device, so "AA11-b" is dropped.
        Assert.Equal(new[] { "AA11", "BB22" }, readings.Distinct(new LogGpsComparer()).Select(r => r.patent));
    }

    [Fact]
    public void NotificationMessage_BuildsItsTextFromTheStop()
    {
        var message = new NotificationMessage { Patent = "AB1234", WhereAboust = "Plaza", Distance = "120" };
        // Description reflects WhereAboust as changed after construction, so the text comes from
        // the current values.
        message.WhereAboust = "Escuela";
        Assert.Equal("Móvil con Patente [AB1234]", message.Title);
        Assert.Equal("El Bus transito por el punto Frecuente llamado [Escuela] a una Distancia aproximada de [120]", message.Description);
    }
}
