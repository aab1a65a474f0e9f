/*
 * Named place with an optional description and a latitude/longitude position.
 */
namespace Localization.Artifact.Model
{
    public class Whereabouts
    {
        public short id_whereabouts { get; set; }
        public string? name { get; set; }
        public string? description { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
    }
}
