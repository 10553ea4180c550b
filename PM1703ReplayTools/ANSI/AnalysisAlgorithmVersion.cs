/*
 * A name and version pair serialized as two elements; Algorithm sets a fixed name and the
 * executing assembly's file version.
 */
using System.Xml.Serialization;

namespace PM1703ReplayTools.ANSI
{
	public class AnalysisAlgorithmVersion
	{
        [XmlElement("AnalysisAlgorithmComponentName")]
        public string ComponentName { get; set; }

        [XmlElement("AnalysisAlgorithmComponentVersion")]
        public string ComponentVersion { get; set; }
	}
}
