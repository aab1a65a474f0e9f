/*
 * Treats two GPS log entries as equal when their id_device matches. Used with Distinct or a set,
 * it keeps one entry per device.
 */
using System.Collections.Generic;

namespace Localization.Artifact.Model
{
    public class LogGpsComparer : IEqualityComparer<LogGps>
    {
        public bool Equals(LogGps? x, LogGps? y)
        {
            return x.id_device == y.id_device;
        }

        public int GetHashCode(LogGps obj)
        {
            return obj.id_device.GetHashCode();
        }
    }
}
