/*
 * Lists the radiation categories a detector can report; XmlEnum sets the exact XML text, so Xray
 * is written and read as "X-ray".
 */
using System.Xml.Serialization;

namespace PM1703ReplayTools.ANSI.Detector
{
    public enum DetectorCategory
    {
        [XmlEnum("Other")]
        Other,
        [XmlEnum("Gamma")]
        Gamma,
        [XmlEnum("Neutron")]
        Neutron,
        [XmlEnum("Alpha")]
        Alpha,
        [XmlEnum("Beta")]
        Beta,
        [XmlEnum("X-ray")]
        Xray
    }
}
