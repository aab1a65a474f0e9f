/*
 * Device record shaped like the plain one, extended with an active flag and a numeric section; all
 * of its strings are nullable.
 */
namespace Localization.Artifact.Model
{
    public class DevicesCustom
    {
        public short id_device { get; set; }
        public string? device { get; set; }
        public string? name { get; set; }
        public string? patent { get; set; }
        public short type { get; set; }
        public bool active { get; set; }
        public short section { get; set; }
    }
}
