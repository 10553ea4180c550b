/*
 * Defines a ushort flags enum of alarm options with one bit per member. Each member has an XmlEnum
 * name equal to its member name, so XML serialization writes each flag under that name.
 */
using System;
using System.Xml.Serialization;

namespace PM1703MO1BTWorkerLibrary
{
    /// <summary>
    /// [Flags] lets members be combined. For example, Sound | Light gives 0x0001 | 0x0004 = 0x0005,
    /// and ToString lists both names.
    /// </summary>
    [Flags]
    public enum AlarmSettings : ushort
    {
        [XmlEnum("Sound")]
        Sound = 0x0001,

        [XmlEnum("Vibro")]
        Vibro = 0x0002,

        [XmlEnum("Light")]
        Light = 0x0004,

        /// <summary>
        /// With the NoneN members included, all sixteen bits carry a name, so any ushort value
        /// splits fully into named flags. IDeviceData declares a bool named after each non-None
        /// member.
        /// </summary>
        [XmlEnum("None1")]
        None1 = 0x0008,

        [XmlEnum("SearchInMeasuringMode")]
        SearchInMeasuringMode = 0x0010,

        [XmlEnum("None2")]
        None2 = 0x0020,

        [XmlEnum("None3")]
        None3 = 0x0040,

        [XmlEnum("None4")]
        None4 = 0x0080,

        [XmlEnum("None5")]
        None5 = 0x0100,

        [XmlEnum("None6")]
        None6 = 0x0200,

        [XmlEnum("None7")]
        None7 = 0x0400,

        [XmlEnum("None8")]
        None8 = 0x0800,

        [XmlEnum("None9")]
        None9 = 0x1000,

        [XmlEnum("None10")]
        None10 = 0x2000,

        [XmlEnum("CategorizationMode")]
        CategorizationMode = 0x4000,

        [XmlEnum("None12")]
        None12 = 0x8000,
    }
}
