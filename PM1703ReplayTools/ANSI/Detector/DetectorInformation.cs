/*
 * Detector description keyed by an id attribute, with category, kind and three dimensions as child
 * elements.
 */
using System.Xml.Serialization;

namespace PM1703ReplayTools.ANSI.Detector
{
	public class DetectorInformation
	{
        [XmlAttribute("id")]
        public string ID { get; set; }

        [XmlElement("RadDetectorCategoryCode")]
        public DetectorCategory Category { get; set; }

        [XmlElement("RadDetectorKindCode")]
        public DetectorKind Kind { get; set; }

        /// <summary>
        /// Length, width and depth each reuse DetectorSize, so each carries its own units
        /// attribute.
        /// </summary>
        [XmlElement("RadDetectorLengthValue")]
        public DetectorSize Length { get; set; }

        [XmlElement("RadDetectorWidthValue")]
        public DetectorSize Width { get; set; }

        [XmlElement("RadDetectorDepthValue")]
        public DetectorSize Depth { get; set; }
	}
}
