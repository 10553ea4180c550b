/*
 * Energy calibration with an id attribute and the boundary values kept as one unparsed string.
 */
using System.Xml.Serialization;

namespace PM1703ReplayTools.ANSI
{
	public class EnergyCalibration
	{
        [XmlAttribute("id")]
		public string ID { get; set; }

        [XmlElement("EnergyBoundaryValues")]
		public string BoundaryValues { get; set; }
	}
}
