/*
 * Dose result holding a remark and the average dose rate that Algorithm computes from foreground
 * spectra.
 */
using System.Xml.Serialization;

namespace PM1703ReplayTools.ANSI
{
	public class DoseAnalysisResults
	{
        [XmlElement("Remark")]
        public string Remark { get; set; }

        [XmlElement("AverageDoseRateValue")]
        public AverageDoseRateValue AverageDoseRateValue { get; set; }
	}
}
