/*
 * Progress row for a running route: route, device, entity and whereabouts ids with a distance and
 * an elapsed TimeSpan.
 */
using System;

namespace Localization.Artifact.Model
{
    public class RoutesRunning
    {
        public short id_route { get; set; }
        public short id_device { get; set; }
        public short id_entity { get; set; }
        public short id_whereabouts { get; set; }
        public double distance { get; set; }
        public TimeSpan time { get; set; }
    }
}
