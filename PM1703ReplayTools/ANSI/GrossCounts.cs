/*
 * Gross count record for one interval; CountData stays text, and Algorithm converts it to ushort
 * when summing neutron counts.
 */
using System.Xml.Serialization;

namespace PM1703ReplayTools.ANSI
{
	public class GrossCounts
	{
        [XmlAttribute("id")]
		public string ID { get; set; }

		/// <summary>
		/// Kept out of the XML in both directions.
		/// </summary>
		[XmlIgnore]
		public int GrossCountsNumber { get; set; }

        [XmlAttribute("radDetectorInformationReference")]
		public string DetectorInformationReference { get; set; }

        [XmlElement("LiveTimeDuration")]
		public string LiveTimeDuration { get; set; }

        [XmlElement("CountData")]
		public string CountData { get; set; }
	}
}
