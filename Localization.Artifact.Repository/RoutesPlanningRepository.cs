/*
 * SQLite table row for a route kept on the phone, holding the route, device and entity numbers
 * along with the names, schedule and colour codes shown for them.
 */
using SQLite;

namespace Localization.Artifact.Repository
{
    /// <summary>
    /// Favourite route kept on the phone: one row per code_route, copied from its RoutesPlanning.
    /// </summary>
    public class RoutesPlanningRepository
    {
        /// <summary>
        /// SQLite assigns this number on insert. It is unrelated to id_route and only identifies
        /// the local row.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public short id_route { get; set; }
        public short id_device { get; set; }
        public short id_entity { get; set; }
        public string? name { get; set; }
        public string? description { get; set; }
        public string? name_device { get; set; }
        public string? patent { get; set; }
        public string? name_entity { get; set; }
        public short type_entity { get; set; }
        public string? origin { get; set; }
        public string? destination { get; set; }
        public string? scheduler { get; set; }
        public string? scheduler_type { get; set; }
        public string? description_scheduler { get; set; }
        public string? name_entity_type { get; set; }
        public string? code_route { get; set; }
        public string? code_color { get; set; }
    }
}
