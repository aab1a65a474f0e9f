/*
 * Plain property bag describing a device: numeric id, text identifiers and a numeric type.
 */
namespace Localization.Artifact.Model
{
    public class Devices
    {
        public short id_device { get; set; }
        public string device { get; set; }
        public string name { get; set; }
        public string patent { get; set; }
        public short type { get; set; }
    }
}
