using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Welmerio.Server;
using Xunit;

namespace Welmerio.Tests;

/// <summary>
/// The server stand-in on a free loopback port, answering from a copy of its data file, with both
/// clients' settings pointed at it.
/// </summary>
public sealed class ServerFixture : IAsyncLifetime
{
    private WebApplication? app;

    public string DataFile { get; } = Path.Combine(Directory.CreateTempSubdirectory().FullName, "data.json");

    public string Url { get; private set; } = "";

    public async Task InitializeAsync()
    {
        File.Copy(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/WelmerioServer/data.json"), DataFile);
        app = WelmerioServer.Create("http://127.0.0.1:0", DataFile);
        await app.StartAsync();
        Url = app.Urls.First() + "/";
        Environment.SetEnvironmentVariable("LOCALIZATION_API_URL", Url + "localization/");
        Environment.SetEnvironmentVariable("PHARMACY_API_URL", Url + "pharmacy/");
        Environment.SetEnvironmentVariable("CONNECTIVITY_PROBE_URL", Url + "localization/routes/plannings");
        Environment.SetEnvironmentVariable("WELMERIO_DATA_DIR", Directory.CreateTempSubdirectory().FullName);
        original = File.ReadAllText(DataFile);
    }

    private string original = "";

    /// <summary>
    /// Changes the server's data until Restore; the next request sees the change.
    /// </summary>
    public void Edit(Action<JsonObject> change)
    {
        var data = JsonNode.Parse(File.ReadAllText(DataFile))!.AsObject();
        change(data);
        File.WriteAllText(DataFile, data.ToJsonString());
    }

    public void Restore() => File.WriteAllText(DataFile, original);

    public async Task DisposeAsync() => await app!.DisposeAsync();
}
