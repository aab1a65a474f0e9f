/*
 * Equality comparer for typed GPS log entries that looks only at id_device. GetHashCode hashes
 * that same field, so entries that compare equal share a hash.
 */
using System.Collections.Generic;

namespace Localization.Artifact.Model
{
    public class LogGpsComparerType : IEqualityComparer<LogGpsType>
    {
        public bool Equals(LogGpsType? x, LogGpsType? y)
        {
            return x.id_device == y.id_device;
        }

        public int GetHashCode(LogGpsType obj)
        {
            return obj.id_device.GetHashCode();
        }
    }
}
