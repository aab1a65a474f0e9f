/*
 * Slim GPS log entry with device id, coordinates, timestamp, driving flag and patent, but no name.
 */
using System;

namespace Localization.Artifact.Model
{
    public class LogGpsInfo
    {
        /// <summary>
        /// Defaults to device 0 at 0,0, not driving, stamped with the local current time. Unlike
        /// the other log shapes, patent is left null here.
        /// </summary>
        public LogGpsInfo()
        {
            id_device = 0;
            latitude = 0;
            longitude = 0;
            driving = false;
            date = DateTime.Now;
        }

        public short id_device { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public DateTime date { get; set; }
        public bool driving { get; set; }
        public string? patent { get; set; }
    }
}
