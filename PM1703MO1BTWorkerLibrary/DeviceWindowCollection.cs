/*
 * A list of DeviceWindow items that also serves as an equality comparer for such lists, treating
 * two lists as equal when they hold equal items in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PM1703MO1BTWorkerLibrary
{
    public class DeviceWindowCollection : List<DeviceWindow>, IEqualityComparer<DeviceWindowCollection>
    {
        public DeviceWindowCollection()
        { }

        public DeviceWindowCollection(IEnumerable<DeviceWindow> deviceWindowCollection) : base(deviceWindowCollection)
        { }

        public bool Equals(DeviceWindowCollection x, DeviceWindowCollection y)
        {
            return x.SequenceEqual<DeviceWindow>(y);
        }

        public int GetHashCode(DeviceWindowCollection obj)
        {
            // Folds item hashes as hash * 31 + item hash, so order matters; e.g. item hashes 2
            // then 3 give (0 * 31 + 2) * 31 + 3 = 65.
            return obj.Aggregate(0, (hash, p) => hash * 31 + p.GetHashCode());
        }
    }
}
