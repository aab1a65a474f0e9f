    /*
     * Plain data classes for a pharmacy app with no I/O of their own. Types marked with
     * JsonProperty (PriceList, PriceListDetail, Product, ProductResponse, StockDetail) bind
     * camelCase JSON keys to PascalCase properties through Newtonsoft.Json. The snake_case types
     * use their property names as keys. A ProductResponse carries paging counts and a list of
     * Product, and each Product nests lists of price-list details and per-storage stock details.
     * ProductsPage wraps a sequence of Products and derives from its page counters whether earlier
     * or later pages exist. Result gathers message text in a StringBuilder and exposes it as one
     * string.
     */
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Newtonsoft.Json;




namespace Pharmacy.Artifact.Model
{

    /// <summary>
    /// AppVersion is an int, so versions compare numerically rather than as text.
    /// </summary>
    public class InfoApp
    {
        public int AppVersion { get; set; }
        public string AppName { get; set; } 
        public string AppDescription { get; set; }
        public bool AppActive { get; set; }
    }
    /// <summary>
    /// time_star and time_end are TimeSpan values alongside a short day, so each entry holds times
    /// of day, not full dates. Without JsonProperty, keys must match these names; Newtonsoft
    /// ignores case when deserializing.
    /// </summary>
    public class PharmacyMobiles
    {
        public short id_movil { get; set; }
        public short day { get; set; }
        public TimeSpan time_star { get; set; }
        public TimeSpan time_end { get; set; }

        public string adress { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }

    }
    public class PriceList
    {
        [JsonProperty("companyID")]
        public string CompanyID { get; set; }

        [JsonProperty("priceListID")]
        public int PriceListID { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Factor and Range are independent doubles and no code here combines them with prices.
        /// </summary>
        [JsonProperty("factor")]
        public double Factor { get; set; }

        [JsonProperty("range")]
        public double Range { get; set; }
    }
    public class PriceListDetail
    {
        /// <summary>
        /// Holds both the nested PriceList and its own PriceListID, and nothing in this class keeps
        /// the two IDs consistent.
        /// </summary>
        [JsonProperty("priceList")]
        public PriceList PriceList { get; set; }

        [JsonProperty("priceListID")]
        public int PriceListID { get; set; }

        [JsonProperty("productID")]
        public string ProductID { get; set; }

        [JsonProperty("unitPrice")]
        public double UnitPrice { get; set; }
    }

    public class Product
    {
        /// <summary>
        /// Active is a string here, unlike the bool active on Products, so converting between the
        /// two shapes needs an explicit mapping.
        /// </summary>
        [JsonProperty("active")]
        public string Active { get; set; }
        [JsonProperty("code")]
        public string Code { get; set; }
        [JsonProperty("externalCode")]
        public string ExternalCode { get; set; }
        [JsonProperty("internalCode")]
        public string InternalCode { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("detailedDescription")]
        public string DetailedDescription { get; set; }
        [JsonProperty("comment")]
        public string Comment { get; set; }
        [JsonProperty("companyID")]
        public string CompanyID { get; set; }
        /// <summary>
        /// Typed as object, so the value is stored in whatever form the deserializer produces for
        /// the incoming token rather than in one fixed type.
        /// </summary>
        [JsonProperty("categoryID")]
        public object CategoryID { get; set; }
        [JsonProperty("coinID")]
        public string CoinID { get; set; }
        [JsonProperty("sellPrice")]
        public double SellPrice { get; set; }
        [JsonProperty("stock")]
        public double Stock { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("unit")]
        public string Unit { get; set; }
        [JsonProperty("imptoAd")]
        public string ImptoAd { get; set; }
        [JsonProperty("idImptoAd")]
        public string IdImptoAd { get; set; }
        [JsonProperty("usesLotes")]
        public bool UsesLotes { get; set; }
        [JsonProperty("usesSeries")]
        public bool UsesSeries { get; set; }
        [JsonProperty("priceListDetail")]
        public List<PriceListDetail> PriceListDetail { get; set; }
        [JsonProperty("stockDetail")]
        public List<StockDetail> StockDetail { get; set; }
        /// <summary>
        /// Items stay untyped objects because the element shape is not modelled.
        /// </summary>
        [JsonProperty("reservedStock")]
        public List<object> ReservedStock { get; set; }
    }
    public class ProductResponse
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
        /// <summary>
        /// ExceptionMessage is an object, so it can hold a string, a structured value or null as
        /// sent.
        /// </summary>
        [JsonProperty("exceptionMessage")]
        public object ExceptionMessage { get; set; }
        [JsonProperty("totalItems")]
        public int TotalItems { get; set; }
        [JsonProperty("pageNumber")]
        public int PageNumber { get; set; }
        [JsonProperty("itemsPerPage")]
        public int ItemsPerPage { get; set; }
        [JsonProperty("productList")]
        public List<Product> ProductList { get; set; }
    }
    public class Products
    {

        /// <summary>
        /// Text fields start as empty strings rather than null, so callers can use them without
        /// null checks. scale_android, scale_ios and uri_photo are not set here, so they keep their
        /// defaults of 0, 0 and null.
        /// </summary>
        public Products()
        {
            this.id_product = "";
            this.id_external = "";
            this.id_internal = "";
            this.id_type = 0;
            this.id_sub_type = 0;
            this.name = "";
            this.price = 0;
            this.price_sale = 0;
            this.active = false;
            this.stock = 0;
            this.stockA = 0;
            this.stockB = 0;
            this.stockC = 0;
            this.stockD = 0;
            this.stockE = 0;
            this.stockF = 0;
            this.stockG = 0;
            this.unit = "";
        }
        public string id_product { get; set; }
        public string id_external { get; set; }
        public string id_internal { get; set; }
        public short id_type { get; set; }
        public short id_sub_type { get; set; }
        public string name { get; set; }
        public double price { get; set; }
        public double price_sale { get; set; }
        public bool active { get; set; }
        public double stock { get; set; }
        public string unit { get; set; }
        public double stockA { get; set; }
        public double stockB { get; set; }
        public double stockC { get; set; }
        public double stockD { get; set; }
        public double stockE { get; set; }
        public double stockF { get; set; }
        public double stockG { get; set; }
        public double scale_android { get; set; }
        public double scale_ios { get; set; }
        public string uri_photo { get; set; }

    }
    /// <summary>
    /// Mirrors Products but has no constructor, so its strings start as null. It has no stockG, and
    /// it has a bool photo instead of the uri_photo string.
    /// </summary>
    public class ProductsBase
    {
        public string id_product { get; set; }
        public string id_external { get; set; }
        public string id_internal { get; set; }
        public short id_type { get; set; }
        public short id_sub_type { get; set; }
        public string name { get; set; }
        public double price { get; set; }
        public double price_sale { get; set; }
        public bool active { get; set; }

        public string unit { get; set; }
        public double stock { get; set; }
        public double stockA { get; set; }
        public double stockB { get; set; }
        public double stockC { get; set; }
        public double stockD { get; set; }
        public double stockE { get; set; }
        public double stockF { get; set; }
        public double scale_android { get; set; }
        public double scale_ios { get; set; }
        public bool photo { get; set; }

    }

    public class ProductsPage
    {
        /// <summary>
        /// Zero counters make both PreviousPage and NextPage false until real values are assigned.
        /// </summary>
        public ProductsPage()
        {
            PageNumber = 0;
            RowCount = 0;
            TotalPages = 0;
        }
        public int PageNumber { get; set; }
        public int TotalPages { get; set; }
        public int RowCount { get; set; }
        /// <summary>
        /// Pages are 1-based. With PageNumber 3 and TotalPages 3, PreviousPage is true (3 &gt; 1)
        /// and NextPage is false (3 &lt; 3 fails). With PageNumber 1 and TotalPages 4, only
        /// NextPage is true.
        /// </summary>
        public bool PreviousPage { get { return PageNumber > 1; } }
        public bool NextPage { get { return PageNumber < TotalPages; } }
        /// <summary>
        /// Not set by the constructor, so it stays null until a page of items is assigned.
        /// </summary>
        public IEnumerable<Products>Products { get; set; }
    }

    public class Result
    {
        public Result()
        {
            // Messages is created up front so Message can call ToString right away. Callers append
            // to Messages to build up text over several steps.
            this.Messages = new StringBuilder();
        }
        public string Message
        {
            get
            {
                // Rebuilt from the builder on every read, so text appended after an earlier read
                // shows up in the next one.
                return this.Messages.ToString();
            }
        }
        public StringBuilder Messages { get; set; }
        public bool Success { get; set; }
    }

    public class StockDetail
    {
        [JsonProperty("companyID")]
        public string CompanyID { get; set; }

        [JsonProperty("productID")]
        public string ProductID { get; set; }

        [JsonProperty("storageID")]
        public string StorageID { get; set; }

        /// <summary>
        /// Stock and TotalReservedStock are kept as separate doubles, and neither is derived from
        /// the other here.
        /// </summary>
        [JsonProperty("stock")]
        public double Stock { get; set; }

        [JsonProperty("totalReservedStock")]
        public double TotalReservedStock { get; set; }
    }

    /// <summary>
    /// access_token, expires_in and token_type follow the OAuth 2.0 token response field names.
    /// success and message are extra fields carried next to them.
    /// </summary>
    public class TokenResponse
    {
        public string access_token { get; set; }
        public int expires_in { get; set; }
        public string token_type { get; set; }
        public bool success { get; set; }
        public string message { get; set; }
    }
    public class TypesProducts
    {
        public short id_type { get; set; }
        public string code { get; set; }
        public string description { get; set; }
    }
    /// <summary>
    /// Pairs id_type with id_type_sub, the same short types that Products uses for id_type and
    /// id_sub_type.
    /// </summary>
    public class TypesSubProducts
    {
        public short id_type { get; set; }
        public short id_type_sub { get; set; }
        public string code { get; set; }
        public string description { get; set; }
    }

}
