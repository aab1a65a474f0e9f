/*
 * Stored running-route row: the running fields plus a nullable device string and a
 * latitude/longitude pair.
 */
using System;

namespace Localization.Artifact.Model
{
    public class RoutesRunningStore
    {
        public short id_route { get; set; }
        public short id_device { get; set; }
        public string? device { get; set; }
        public short id_entity { get; set; }
        public short id_whereabouts { get; set; }
        public double distance { get; set; }
        public TimeSpan time { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
    }
}
