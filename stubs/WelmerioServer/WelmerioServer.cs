// Stand-in for the app's two servers, Localízame's (/localization/) and the pharmacy's (/pharmacy/):
// a minimal API that computes every answer from data.json, read anew on every request.
using System.Reflection;
using System.Text.Json.Nodes;

namespace Welmerio.Server;

public static class WelmerioServer
{
    /// <summary>
    /// Products on one page of a search.
    /// </summary>
    public const int PageSize = 5;

    public static WebApplication Create(string url, string? dataFile = null)
    {
        dataFile ??= typeof(WelmerioServer).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
            .First(a => a.Key == "DataFile").Value!;
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.ClearProviders();
        var app = builder.Build();

        JsonObject Data() => JsonNode.Parse(File.ReadAllText(dataFile))!.AsObject();

        // Localízame
        app.MapGet("/localization/app/version", (int app_version, string evdavel) =>
        {
            var version = Rows(Data(), "app_versions").FirstOrDefault(v => (string)v["os"]! == evdavel);
            var current = version is null ? int.MaxValue : (int)version["current"]!;
            return Json(new JsonObject
            {
                ["AppVersion"] = version is null ? 0 : current,
                ["AppName"] = "Welmerio App Mobil",
                ["AppDescription"] = version?["description"]?.DeepClone(),
                ["AppActive"] = app_version >= current
            });
        });
        app.MapGet("/localization/devices/positions", () =>
        {
            var data = Data();
            return Json(Rows(data, "devices")
                .Select(device => Reading(data, device, withType: true))
                .Where(reading => reading is not null));
        });
        app.MapGet("/localization/devices/{id:int}/position", (int id) =>
        {
            var data = Data();
            var device = Rows(data, "devices").FirstOrDefault(d => (int)d["id_device"]! == id);
            var reading = device is null ? null : Reading(data, device, withType: false);
            return reading is null ? Results.NotFound() : Json(reading);
        });
        app.MapGet("/localization/routes/plannings", () =>
        {
            var data = Data();
            return Json(Rows(data, "plannings").Select(p => Planning(data, p)));
        });
        app.MapPost("/localization/routes/whereabouts", (JsonArray asked) =>
        {
            var data = Data();
            return Json(asked.Select(a => Rows(data, "plannings").FirstOrDefault(p =>
                    (int)p["id_route"]! == (int)a!["id_route"]! && (int)p["id_device"]! == (int)a["id_device"]!))
                .Where(p => p is not null)
                .Select(p => Planning(data, p!))
                .Select(planning => new JsonObject
                {
                    ["RoutesPlanning"] = planning,
                    ["Whereabouts"] = new JsonArray(Rows(data, "routes_scheme")
                        .Where(s => (int)s["id_route"]! == (int)planning["id_route"]!)
                        .Select(s => Find(data, "whereabouts", "id_whereabouts", (int)s["id_whereabouts"]!))
                        .Select(w => (JsonNode)Merge(w, new JsonObject
                        {
                            ["code_route"] = planning["code_route"]!.DeepClone(),
                            ["code_color"] = planning["code_color"]!.DeepClone()
                        })).ToArray())
                }));
        });

        // Farmacia
        app.MapGet("/pharmacy/info", () => Json(Data()["info_photos"]!));
        app.MapGet("/pharmacy/pharmacies", () => Json(Data()["pharmacies"]!));
        app.MapGet("/pharmacy/products/offers", () =>
        {
            var data = Data();
            return Json(data["offers"]!.AsArray().Select(id => Rows(data, "products").First(p => (string)p["id_product"]! == (string)id!)));
        });
        app.MapGet("/pharmacy/products/{id}", (string id) =>
        {
            var product = Rows(Data(), "products").FirstOrDefault(p => (string)p["id_product"]! == id);
            return product is null ? Results.NotFound() : Json(product);
        });
        app.MapGet("/pharmacy/products", (string? types, string? name, int page) =>
        {
            var products = Rows(Data(), "products");
            if (name is not null)
            {
                products = products.Where(p => ((string)p["name"]!).ToUpperInvariant().Contains(name.ToUpperInvariant()));
            }
            else
            {
                var wanted = (types ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
                if (wanted.Count > 0 && !wanted.Contains(0))
                    products = products.Where(p => wanted.Contains((int)p["id_type"]!));
            }
            var found = products.ToList();
            return Json(new JsonObject
            {
                ["PageNumber"] = page,
                ["TotalPages"] = (found.Count + PageSize - 1) / PageSize,
                ["RowCount"] = found.Count,
                ["Products"] = new JsonArray(found.Skip((page - 1) * PageSize).Take(PageSize).Select(p => p.DeepClone()).ToArray())
            });
        });
        return app;
    }

    private static IEnumerable<JsonObject> Rows(JsonObject data, string table) =>
        data[table]!.AsArray().Select(row => row!.AsObject());

    private static JsonObject Find(JsonObject data, string table, string key, int id) =>
        Rows(data, table).First(row => (int)row[key]! == id);

    private static JsonObject Merge(JsonObject row, JsonObject extra)
    {
        var merged = (JsonObject)row.DeepClone();
        foreach (var (key, value) in extra) merged[key] = value?.DeepClone();
        return merged;
    }

    private static IResult Json(JsonNode node) => Results.Text(node.ToJsonString(), "application/json");

    private static IResult Json(IEnumerable<JsonObject?> rows) =>
        Json(new JsonArray(rows.Select(row => row?.DeepClone()).ToArray()));

    /// <summary>
    /// The device's latest reading (by date), or null when it has none.
    /// </summary>
    private static JsonObject? Reading(JsonObject data, JsonObject device, bool withType)
    {
        var id = (int)device["id_device"]!;
        var latest = Rows(data, "readings").Where(r => (int)r["id_device"]! == id).MaxBy(r => (DateTime)r["date"]!);
        if (latest is null) return null;
        var reading = Merge(latest, new JsonObject { ["name"] = device["name"]!.DeepClone(), ["patent"] = device["patent"]!.DeepClone() });
        if (withType)
            reading["id_type_entity"] = Find(data, "entities", "id_entity", (int)device["id_entity"]!)["type"]!.DeepClone();
        return reading;
    }

    /// <summary>
    /// A planning joined with its route, device, entity, entity type and schedule.
    /// </summary>
    private static JsonObject Planning(JsonObject data, JsonObject planning)
    {
        var route = Find(data, "routes", "id_route", (int)planning["id_route"]!);
        var device = Find(data, "devices", "id_device", (int)planning["id_device"]!);
        var entity = Find(data, "entities", "id_entity", (int)planning["id_entity"]!);
        var type = Find(data, "entity_types", "id_type_entity", (int)entity["type"]!);
        var scheduler = Find(data, "schedulers", "id_scheduler", (int)planning["id_scheduler"]!);
        return Merge(planning, new JsonObject
        {
            ["name"] = route["name"]!.DeepClone(),
            ["description"] = route["description"]!.DeepClone(),
            ["code_route"] = route["code_route"]!.DeepClone(),
            ["code_color"] = route["code_color"]!.DeepClone(),
            ["name_device"] = device["name"]!.DeepClone(),
            ["patent"] = device["patent"]!.DeepClone(),
            ["name_entity"] = entity["name"]!.DeepClone(),
            ["type_entity"] = entity["type"]!.DeepClone(),
            ["name_entity_type"] = type["name_entity"]!.DeepClone(),
            ["scheduler"] = scheduler["scheduler"]!.DeepClone(),
            ["scheduler_type"] = scheduler["scheduler_type"]!.DeepClone(),
            ["description_scheduler"] = scheduler["description_scheduler"]!.DeepClone()
        });
    }
}
