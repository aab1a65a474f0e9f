/*
 * Log row linking a route, device, entity and whereabouts id with a distance and an elapsed
 * TimeSpan. It keeps two coordinate pairs: plain latitude/longitude and a separate
 * latitude_device/longitude_device pair.
 */
using System;

namespace Localization.Artifact.Model
{
    public class LogWhereAbouts
    {
        public short id_route { get; set; }
        public short id_device { get; set; }
        public short id_entity { get; set; }
        public short id_whereabouts { get; set; }
        public double distance { get; set; }
        public TimeSpan time { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public double latitude_device { get; set; }
        public double longitude_device { get; set; }
    }
}
