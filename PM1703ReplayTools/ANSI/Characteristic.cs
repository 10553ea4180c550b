/*
 * A named instrument setting with value text, units and data class; Algorithm parses the values
 * named "DER conversion coefficient", accepting commas as decimal marks.
 */
using System.Xml.Serialization;

namespace PM1703ReplayTools.ANSI
{
	public class Characteristic
	{
        [XmlElement("CharacteristicName")]
        public string Name { get; set; }

        [XmlElement("CharacteristicValue")]
        public string Value { get; set; }

        [XmlElement("CharacteristicValueUnits")]
        public string ValueUnits { get; set; }

        [XmlElement("CharacteristicValueDataClassCode")]
        public ValueDataClass ValueDataClass { get; set; }
	}
}
