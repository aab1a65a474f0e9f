/*
 * Device record with nullable text fields, matching the plain device shape field for field.
 */
namespace Localization.Artifact.Model
{
    public class DevicesStore
    {
        public short id_device { get; set; }
        public string? device { get; set; }
        public string? name { get; set; }
        public string? patent { get; set; }
        public short type { get; set; }
    }
}
