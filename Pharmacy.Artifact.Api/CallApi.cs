using System.Net.Http.Json;
using System.Text.Json;
using Pharmacy.Artifact.Model;

namespace Pharmacy.Artifact.Api
{
    /// <summary>
    /// Client of the pharmacy's server, at the base URL in the setting PHARMACY_API_URL. A request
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
            Environment.GetEnvironmentVariable("PHARMACY_API_URL") is { Length: > 0 } url
                ? url
                : "https://farmacia.welmerio.example/api/";

        private static async Task<T> Get<T>(string path) => (await client.GetFromJsonAsync<T>(BaseUrl + path, json))!;

        /// <summary>
        /// URLs of the photos of the info popup.
        /// </summary>
        public Task<IList<string>> GetInfo() => Get<IList<string>>("info");

        public Task<IList<Products>> GetAllProductsOfffers() => Get<IList<Products>>("products/offers");

        /// <summary>
        /// One page of the products of these types; type 0 means every type.
        /// </summary>
        public Task<ProductsPage> GetAllProducts(short[] types, int page) =>
            Get<ProductsPage>($"products?types={string.Join(",", types)}&page={page}");

        /// <summary>
        /// One page of the products whose name holds this text.
        /// </summary>
        public Task<ProductsPage> GetAllProducts(string name, int page) =>
            Get<ProductsPage>($"products?name={Uri.EscapeDataString(name)}&page={page}");

        public Task<Products> GetProduct(string id_product) => Get<Products>($"products/{Uri.EscapeDataString(id_product)}");

        /// <summary>
        /// Where the community pharmacies are.
        /// </summary>
        public Task<IList<PharmacyMobiles>> GetLocationPharmacy() => Get<IList<PharmacyMobiles>>("pharmacies");
    }
}
