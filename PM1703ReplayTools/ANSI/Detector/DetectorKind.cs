/*
 * Lists detector materials and types. None has an XmlEnum attribute, so each member is written to
 * and read from XML under its own name, such as LaBr3.
 */
using System.Xml.Serialization;

namespace PM1703ReplayTools.ANSI.Detector
{
    public enum DetectorKind
    {
        Other,
        HPGe,
        HPXe,
        NaI,
        LaBr3,
        LaCl3,
        BGO,
        CZT,
        CdTe,
        CsI,
        GMT,
        GMTW,
        LiFiber,
        PVT,
        PS,
        He3,
        He4,
        LiGlass,
        LiI,
        SrI2,
        CLYC,
        CdWO4,
        BF3,
        HgI2,
        CeBr4,
        LiCAF,
        LiZnS
    }
}
