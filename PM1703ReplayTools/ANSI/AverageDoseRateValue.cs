/*
 * Dose rate as element text with a units attribute; Algorithm writes uSv/h.
 */
using System.Xml.Serialization;

namespace PM1703ReplayTools.ANSI
{
	public class AverageDoseRateValue
	{
        [XmlAttribute("units")]
        public string Units { get; set; }

        [XmlText]
        public double Value { get; set; }
	}
}
