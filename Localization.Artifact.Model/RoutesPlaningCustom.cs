/*
 * Route planning record tying a route to a device, entity and scheduler. It adds an active flag
 * and nullable origin, destination, route code and color code strings.
 */
namespace Localization.Artifact.Model
{
    public class RoutesPlaningCustom
    {
        public short id_route { get; set; }
        public short id_device { get; set; }
        public short id_entity { get; set; }
        public string? name { get; set; }
        public string? description { get; set; }
        public bool active { get; set; }
        public short id_scheduler { get; set; }
        public string? origin { get; set; }
        public string? destination { get; set; }
        public string? code_route { get; set; }
        public string? code_color { get; set; }
    }
}
