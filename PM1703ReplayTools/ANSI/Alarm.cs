/*
 * XML-serializable alarm record: attributes carry its id and detector references, while child
 * elements carry the category, description and light color.
 */
using System.Xml.Serialization;

namespace PM1703ReplayTools.ANSI
{
	public class Alarm
	{
        [XmlAttribute("id")]
        public string ID { get; set; }

        /// <summary>
        /// Holds the detector reference text as one attribute string, with no splitting done here.
        /// </summary>
        [XmlAttribute("radDetectorInformationReferences")]
        public string DetectorInformationReferences { get; set; }

        [XmlElement("RadAlarmCategoryCode")]
        public AlarmCategory Category { get; set; }

        [XmlElement("RadAlarmDescription")]
        public string Description { get; set; }

        [XmlElement("RadAlarmLightColor")]
        public AlarmLightColor LightColor { get; set; }
	}
}
