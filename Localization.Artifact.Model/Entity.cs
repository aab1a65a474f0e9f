/*
 * Named entity with a numeric type and a geographic point given as latitude and longitude doubles.
 */
namespace Localization.Artifact.Model
{
    public class Entity
    {
        public short id_entity { get; set; }
        public string? name { get; set; }
        public string? description { get; set; }
        public short type { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
    }
}
