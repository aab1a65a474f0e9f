/*
 * GPS log entry like the plain one, plus an id_type_entity value, the same key name that
 * EntityType uses.
 */
using System;

namespace Localization.Artifact.Model
{
    public class LogGpsType
    {
        /// <summary>
        /// Sets every field except none: id and id_type_entity 0, empty name and patent,
        /// coordinates 0,0, not driving and the local current time.
        /// </summary>
        public LogGpsType()
        {
            id_device = 0;
            name = string.Empty;
            patent = string.Empty;
            latitude = 0;
            longitude = 0;
            driving = false;
            date = DateTime.Now;
            id_type_entity = 0;
        }

        public short id_device { get; set; }
        public string? name { get; set; }
        public string? patent { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public DateTime date { get; set; }
        public bool driving { get; set; }
        public short id_type_entity { get; set; }
    }
}
