/*
 * A numbered window value that XmlSerializer writes with a WindowNumber attribute and the value as
 * element text. Two windows are equal when both number and value match, and the class serves as
 * its own equality comparer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PM1703MO1BTWorkerLibrary
{
    public class DeviceWindow : IDeviceWindow, ICloneable, IEqualityComparer<IDeviceWindow>
    {
        public DeviceWindow()
        {
        }

        public DeviceWindow(int windowNumber, ushort value)
        {
            Value = value;
            WindowNumber = windowNumber;
        }


        [XmlAttribute("WindowNumber")]
        public int WindowNumber { get; set; }


        [XmlText]
        public ushort Value { get; set; }

        public object Clone()
        {
            return new DeviceWindow(WindowNumber, Value);
        }

        public bool Equals(IDeviceWindow x, IDeviceWindow y)
        {
            return x.WindowNumber == y.WindowNumber && x.Value == y.Value;
        }

        public int GetHashCode(IDeviceWindow obj)
        {
            // Adds the two hashes, which for int and ushort are the values themselves: window 2
            // with value 100 gives 102, as does window 3 with value 99, a collision that Equals
            // still tells apart.
            return obj.WindowNumber.GetHashCode() + obj.Value.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Window {0}: {1}", WindowNumber, Value);
        }

        public override bool Equals(object obj)
        {
            var t = obj as IDeviceWindow;
            if (t == null)
                return false;

            return Equals(this, t);
        }

        public override int GetHashCode()
        {
            return GetHashCode(this);
        }
    }
}
