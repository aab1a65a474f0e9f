/*
 * One GPS log entry for a device: id, name, patent, coordinates, timestamp and a driving flag.
 */
using System;

namespace Localization.Artifact.Model
{
    public class LogGps
    {

        /// <summary>
        /// Starts at id 0 with empty strings, coordinates 0,0, not driving and the local current
        /// time, so an unfilled entry reads as device 0 at the origin.
        /// </summary>
        public LogGps()
        {
            id_device = 0;
            name = string.Empty;
            patent = string.Empty;
            latitude = 0;
            longitude = 0;
            driving = false;
            date = DateTime.Now;
        }

        public short id_device { get; set; }
        public string? name { get; set; }
        public string? patent { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public DateTime date { get; set; }
        public bool driving { get; set; }
    }
}
