/*
 * Collects repeated Characteristic elements into an array without a per-item wrapper element.
 */
using System.Xml.Serialization;

namespace PM1703ReplayTools.ANSI
{
	public class InstrumentCharacteristics
	{
		[XmlElement("Characteristic")]
		public Characteristic[] Characteristics { get; set; }
	}
}
