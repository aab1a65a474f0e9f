using System.Collections.ObjectModel;
using System.Net.Http.Json;
using System.Text.Json;
using Localization.Artifact.Model;

namespace Localization.Artifact.Api
{
    /// <summary>
    /// Client of Localízame's server, at the base URL in the setting LOCALIZATION_API_URL. A request
    /// that fails throws HttpRequestException, and one that takes too long TaskCanceledException.
    /// </summary>
    public class CallApi
    {
        private static readonly HttpClient client = new() { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>
        /// The models' own member names, with no naming policy.
        /// </summary>
        private static readonly JsonSerializerOptions json = new();

        private static string BaseUrl =>
            Environment.GetEnvironmentVariable("LOCALIZATION_API_URL") is { Length: > 0 } url
                ? url
                : "https://localizame.welmerio.example/api/";

        private static async Task<T> Get<T>(string path) => (await client.GetFromJsonAsync<T>(BaseUrl + path, json))!;

        /// <summary>
        /// Whether this version of the app may run on this OS (evdavel).
        /// </summary>
        public async Task<bool> GetInfoAppSomosTodos(string app_version, string evdavel)
        {
            var info = await Get<InfoApp>($"app/version?app_version={Uri.EscapeDataString(app_version)}&evdavel={Uri.EscapeDataString(evdavel)}");
            return info.AppActive;
        }

        /// <summary>
        /// Every bus's latest reading, with its entity's type.
        /// </summary>
        public Task<IList<LogGpsType>> GetAllDevicesPositionsType() => Get<IList<LogGpsType>>("devices/positions");

        /// <summary>
        /// One bus's latest reading.
        /// </summary>
        public Task<LogGps> GetPosition(short id_device) => Get<LogGps>($"devices/{id_device}/position");

        /// <summary>
        /// Route plannings that the user can pick to follow.
        /// </summary>
        public Task<IList<RoutesPlanning>> GetAllRoutesPlanning() => Get<IList<RoutesPlanning>>("routes/plannings");

        /// <summary>
        /// The same route plannings, each with its stops.
        /// </summary>
        public async Task<IList<RoutesWhereabouts>> GetAllWhereAboutsRouteMulti(ObservableCollection<RoutesWhereabouts> routes)
        {
            var response = await client.PostAsJsonAsync(BaseUrl + "routes/whereabouts", routes.Select(r => r.RoutesPlanning), json);
            response.EnsureSuccessStatusCode();
            return (await response.Content.ReadFromJsonAsync<IList<RoutesWhereabouts>>(json))!;
        }
    }
}
