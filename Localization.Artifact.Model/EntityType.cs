/*
 * Lookup record pairing a numeric entity-type id with its name and description.
 */
namespace Localization.Artifact.Model
{
    public class EntityType
    {
        public short id_type_entity { get; set; }
        public string? name_entity { get; set; }
        public string? description_entity { get; set; }
    }
}
