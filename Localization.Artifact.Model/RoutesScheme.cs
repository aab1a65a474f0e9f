/*
 * Links a route to a whereabouts id with a numeric type and an active flag.
 */
namespace Localization.Artifact.Model
{
    public class RoutesScheme
    {
        public short id_route { get; set; }
        public short id_whereabouts { get; set; }
        public short type { get; set; }
        public bool active { get; set; }
    }
}
