/*
 * Defines a ushort flags enum of device features and permissions with one bit per member. XmlEnum
 * names equal the member names. IDeviceData exposes it as read-only, and IDeviceCommandManager
 * reads it as bytes and writes it typed.
 */
using System;
using System.Xml.Serialization;

namespace PM1703MO1BTWorkerLibrary
{
    /// <summary>
    /// All sixteen bits carry a name, so any ushort value splits fully into named flags. For
    /// example, HasNeutronDetector | Bluetooth gives 0x0001 | 0x0010 = 0x0011.
    /// </summary>
    [Flags]
    public enum SettingsPermissions : ushort
    {
        [XmlEnum("HasNeutronDetector")]
        HasNeutronDetector = 0x0001,

        [XmlEnum("GM")]
        GM = 0x0002,

        [XmlEnum("None1")]
        None1 = 0x0004,

        [XmlEnum("None2")]
        None2 = 0x0008,

        [XmlEnum("Bluetooth")]
        Bluetooth = 0x0010,

        [XmlEnum("Thresholds")]
        Thresholds = 0x0020,

        [XmlEnum("Signaling")]
        Signaling = 0x0040,

        [XmlEnum("AutoCalibration")]
        AutoCalibration = 0x0080,

        [XmlEnum("IndicationInSv")]
        IndicationInSv = 0x0100,

        /// <summary>
        /// IDeviceData has a bool with the name of each non-None flag here, except that Mode09
        /// appears there as Mode0To9.
        /// </summary>
        [XmlEnum("Mode09")]
        Mode09 = 0x0200,

        [XmlEnum("SoundAndVibroSignaling")]
        SoundAndVibroSignaling = 0x0400,

        [XmlEnum("IndicationDe")]
        IndicationDe = 0x0800,

        [XmlEnum("SetToZeroDe")]
        SetToZeroDe = 0x1000,

        [XmlEnum("CPS")]
        CPS = 0x2000,
       
        [XmlEnum("IndicationCpsMO1")]
        IndicationCpsMO1 = 0x4000,

        [XmlEnum("SearchFixedThreshold")]
        SearchFixedThreshold = 0x8000,
    }
}
