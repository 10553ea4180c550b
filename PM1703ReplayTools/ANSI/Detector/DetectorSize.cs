/*
 * One detector dimension: numeric element text plus a units attribute.
 */
using System.Xml.Serialization;

namespace PM1703ReplayTools.ANSI.Detector
{
	public class DetectorSize
	{
        [XmlAttribute("units")]
        public string Units { get; set; }

        [XmlText]
        public double Value { get; set; }
	}
}
