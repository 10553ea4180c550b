/*
 * Holds the console texts: error messages with a {0} placeholder for String.Format, and labels
 * that name each setting when it is printed.
 */
using PM1703ReplayTools.Extensions;

namespace PM1703ReplayTools
{
    public class Messages
    {
        /// <summary>
        /// These fields are static and not readonly, so any code can replace a message for the
        /// whole program.
        /// </summary>
        public static string DirectoryNotExists = "ERROR!\r\nSpecified directory to input and settings files  \"{0}\" does not exist! \r\nCheck the dirrectory name and try again.";
        public static string NotEnoughParams = "ERROR!\r\nDirrectory for input and settings files (or input and settings files names) must be specified!";
        public static string FileFormatError = "ERROR!\r\nFile {0} has incorrect format or corrupted!";
        public static string FileSaveError = "ERROR!\r\nCan'not save the settings file {0}!";
        /// <summary>
        /// Starts with a line break, so the settings block is set apart from earlier output.
        /// </summary>
        public static string DeviceSettings = "\r\nThe instrument settings";
        public static string FileNotExists = "ERROR!\r\nFile \"{0}\" does not exist!";
        public static string SettingsFileNotExists = "ERROR!\r\nThe settings file does not exist in the specified directory \"{0}\"!";

        public static string InputFileName = "Input file name";
        public static string Alarmed = "Alarmed";
        public static string ProcessResult = "Process result";
        public static string Error = "ERROR";
        public static string Ok = "OK";
        public static string InputFiles = "Input files";
        public static string Processed = "Processed";
        public static string HasError = "Error";
        public static string Alarm = "Alarmed";
        /// <summary>
        /// These labels match the XmlElement names in InputSettings, except the dose rate label,
        /// which adds the unit.
        /// </summary>
        public static string MeasurementUnits = "Measurement_units";
        public static string Mode09 = "Mode_0..9_enabled";
        public static string CoefficientNGamma = "Gamma_n_coefficient";
        public static string CoefficientNNeutron = "Neutron_n_coefficient";
        public static string AlarmForNorm = "Allow_alarm_when_NORM_detected";
        /// <summary>
        /// The {0} takes the unit, so with Units set to R the label reads Dose_rate_threshold_mR/h.
        /// </summary>
        public static string DoseRateThreshold = "Dose_rate_threshold_m{0}/h";
        public static string Autocalibration = "Autocalibration_enabled";
    }
}
