/*
 * Running-route row that also carries a position. Latitude and longitude are marked
 * IgnoreDataMember, so data-contract serializers that honor that attribute skip them.
 */
using System;
using System.Runtime.Serialization;

namespace Localization.Artifact.Model
{
    public class RoutesRunningWithPosition
    {
        public short id_route { get; set; }
        public short id_device { get; set; }
        public short id_entity { get; set; }
        public short id_whereabouts { get; set; }
        public double distance { get; set; }
        public TimeSpan time { get; set; }
        [IgnoreDataMember]
        public double latitude { get; set; }
        [IgnoreDataMember]
        public double longitude { get; set; }
    }
}
