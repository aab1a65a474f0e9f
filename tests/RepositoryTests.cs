/*
 * Tests the local storage helpers. dbRepository must save, filter, update and delete rows in the
 * database at Constants.DatabasePath. The reader and list extensions must read typed values and
 * build a DataTable. The assembly attribute turns off parallel tests, because tests share
 * environment variables, the server fixture and this database.
 */
using System.Data;
using Localization.Artifact.Repository;
using Welmerio.AndroidHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welmerio.Tests;

public class RepositoryTests
{
    [Fact]
    public void DbRepository_SavesFiltersAndDeletesFavourites()
    {
        // Points WELMERIO_DATA_DIR at a fresh temp folder before FileSystemStandIn.Install and the
        // repositories run, so the database file is created there.
        Environment.SetEnvironmentVariable("WELMERIO_DATA_DIR", Directory.CreateTempSubdirectory().FullName);
        FileSystemStandIn.Install();
        var routes = new dbRepository<RoutesPlanningRepository>();
        var stops = new dbRepository<WhereaboutsRepository>();

        routes.SaveItem(new RoutesPlanningRepository { code_route = "R1", name = "Ruta Norte" });
        stops.SaveItem(new WhereaboutsRepository { code_route = "R1", id_whereabouts = 1, name = "Plaza" });
        stops.SaveItem(new WhereaboutsRepository { code_route = "R1", id_whereabouts = 2, name = "Escuela" });
        stops.SaveItem(new WhereaboutsRepository { code_route = "R2", id_whereabouts = 1, name = "Otra" });

        Assert.Equal(2, stops.GetItems(x => x.code_route == "R1").Count);
        var plaza = stops.GetItem(x => x.code_route == "R1" && x.id_whereabouts == 1);
        Assert.Equal("Plaza", plaza!.name);
        Assert.Null(stops.GetItem(x => x.code_route == "R9"));

        plaza.name = "Plaza Mayor";
        // Saving an item that already has an id updates it in place, so the count stays at 3.
        stops.SaveItem(plaza);
        Assert.Equal(3, stops.GetItems().Count);
        Assert.Equal("Plaza Mayor", stops.GetItem(x => x.id == plaza.id)!.name);

        stops.DeleteItem(plaza);
        Assert.Equal(new[] { "Escuela", "Otra" }, stops.GetItems().Select(x => x.name).Order());

        // DeleteAll clears only the stops table, and the routes table keeps its one row.
        stops.DeleteAll();
        Assert.Empty(stops.GetItems());
        Assert.Single(new dbRepository<RoutesPlanningRepository>().GetItems());
        Assert.True(File.Exists(Constants.DatabasePath));
    }

    [Fact]
    public void DataNull_ReadsNullsAndValues_AndBuildsTables()
    {
        // ToDataTable makes one column per property, in declaration order.
        var table = new[] { new Row { id = 7, name = null } }.ToList().ToDataTable();
        Assert.Equal(new[] { "id", "name" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));

        using var reader = table.CreateDataReader();
        reader.Read();
        Assert.Equal(7, reader.value<int>("id"));
        Assert.Null(reader.value<string>("name"));
        // Reading the null name column by index as int gives the default, 0.
        Assert.Equal(0, reader.value<int>(1));
        // An int column read as long throws InvalidCastException instead of converting.
        Assert.Throws<InvalidCastException>(() => reader.value<long>("id"));
    }

    private class Row
    {
        public int id { get; set; }
        public string? name { get; set; }
    }
}
