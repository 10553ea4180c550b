/*
 * Holds the analysis block that Algorithm builds after scanning a file: start time, algorithm
 * version, the alarms found and the average dose rate.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PM1703ReplayTools.ANSI
{
	public class AnalysisResults
	{
        [XmlElement("AnalysisStartDateTime")]
        public DateTime StartDateTime { get; set; }

        [XmlElement("AnalysisAlgorithmVersion")]
        public AnalysisAlgorithmVersion AlgorithmVersion { get; set; }

        /// <summary>
        /// Each alarm becomes its own repeated RadAlarm element, with no wrapper element.
        /// </summary>
        [XmlElement("RadAlarm")]
        public List<Alarm> Alarms { get; set; }

        [XmlElement("DoseAnalysisResults")]
        public DoseAnalysisResults DoseAnalysisResults { get; set; }
	}
}
