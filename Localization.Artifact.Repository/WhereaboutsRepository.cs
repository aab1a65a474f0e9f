using SQLite;

namespace Localization.Artifact.Repository
{
    /// <summary>
    /// Favourite stop kept on the phone, tied to its route by code_route.
    /// </summary>
    public class WhereaboutsRepository
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public short id_whereabouts { get; set; }
        public string? name { get; set; }
        public string? description { get; set; }
        public string? code_route { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
    }
}
