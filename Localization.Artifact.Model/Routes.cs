/*
 * Route record: numeric id with nullable name and description.
 */
namespace Localization.Artifact.Model
{
    public class Routes
    {
        public short id_route { get; set; }
        public string? name { get; set; }
        public string? description { get; set; }
    }
}
