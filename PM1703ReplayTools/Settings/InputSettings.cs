/*
 * Holds the instrument settings as an XML-serializable object with defaults, loads and saves them
 * as a file, and prints them to the console. XmlSerializer creates the object through the
 * parameterless constructor and then sets each element it finds, so any setting missing from a
 * file keeps the default set in the constructor.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using PM1703ReplayTools.Extensions;

namespace PM1703ReplayTools.Settings
{
    public class InputSettings : IInputSettings
    {
        public InputSettings()
        {
            AlarmForNorm = true;
            CoefficientNGamma = 5.3;
            CoefficientNNeutron = 5;
            Mode09 = false;
            Units = MeasurementUnits.R;
            DoseRateThreshold = 0.01;
            Autocalibration = true;
        }

        /// <summary>
        /// Written as the text Sv or R.
        /// </summary>
        [XmlElement(ElementName = "Measurement_units", Type = typeof(MeasurementUnits))]
        public MeasurementUnits Units { get; set; }

        [XmlElement(ElementName = "Mode_0..9_enabled")]
        public bool Mode09 { get; set; }

        [XmlElement(ElementName = "Gamma_n_coefficient")]
        public double CoefficientNGamma { get; set; }

        [XmlElement(ElementName = "Neutron_n_coefficient")]
        public double CoefficientNNeutron { get; set; }

        [XmlElement(ElementName = "Allow_alarm_when_NORM_detected")]
        public bool AlarmForNorm { get; set; }

        [XmlElement(ElementName = "Dose_rate_threshold")]
        public double DoseRateThreshold { get; set; }

        [XmlElement(ElementName = "Autocalibration_enabled")]
        public bool Autocalibration { get; set; }
      
        /// <summary>
        /// There is no XmlRoot attribute, so the root element must be named InputSettings after the
        /// class.
        /// </summary>
        public static InputSettings LoadFromFile(string filename)
        {
            try
            {
                // As in InstrumentData, a null XmlResolver stops external DTDs and entities from
                // being fetched, and every failure becomes a FileLoadException.
                using (XmlTextReader reader = new XmlTextReader(filename) { XmlResolver = null })
                {
                    XmlSerializer ser = new XmlSerializer(typeof(InputSettings));
                    var obj = (InputSettings)ser.Deserialize(reader);
                    return obj;
                }
            }
            catch(Exception)
            {
                throw new FileLoadException(String.Format(Messages.FileFormatError, filename));
            }
        }

        public void SaveToFile(string filename)
        {
            try
            {
                // Encoding.Unicode writes the file as UTF-16.
                using (XmlWriter writer = new XmlTextWriter(filename, Encoding.Unicode))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(InputSettings));
                    ser.Serialize(writer, this);
                }
            }
            catch(Exception)
            {
                throw new FileLoadException(String.Format(Messages.FileSaveError, filename));                
            }
        }

        /// <summary>
        /// Prints one line per setting, with tabs to align the values. The threshold shows three
        /// decimals (0.01 as 0.010) and each coefficient shows one (5 as 5.0), using the current
        /// culture's decimal separator.
        /// </summary>
        public void Print()
        {
            Console.WriteLine(Messages.DeviceSettings);
            Console.WriteLine("{0}:\t\t\t{1}", Messages.MeasurementUnits, Units);
            Console.WriteLine("{0}:\t\t{1}", Messages.Autocalibration, Autocalibration);
            Console.WriteLine("{0}:\t\t{1}", Messages.AlarmForNorm, AlarmForNorm);
            Console.WriteLine("{0}:\t\t\t{1}", Messages.Mode09, Mode09);
            // The threshold label takes the unit name, giving Dose_rate_threshold_mSv/h or
            // Dose_rate_threshold_mR/h.
            Console.WriteLine("{0}:\t\t{1}", String.Format(Messages.DoseRateThreshold, Units), DoseRateThreshold.ToString("F3"));
            Console.WriteLine("{0}:\t\t\t{1}", Messages.CoefficientNGamma, CoefficientNGamma.ToString("F1"));
            Console.WriteLine("{0}:\t\t\t{1}", Messages.CoefficientNNeutron, CoefficientNNeutron.ToString("F1"));
            Console.WriteLine();
        }
    }
}
