/*
 * Describes one set of device settings and readings: identity, clock, temperature, window tables,
 * coefficients, thresholds with their ranges, battery values and boolean switches. Members with
 * only getters cannot be changed through this interface. ICloneable.Clone returns object, while
 * TypeClone returns IDeviceData directly.
 */
using PM1703MO1BTWorkerLibrary.TechnologicalHistory;

namespace PM1703MO1BTWorkerLibrary
{
    public interface IDeviceData : System.ICloneable
    {
        string HardwareVersion {get;}

        string SerialNumber {get; set;}

        System.DateTime DeviceTime {get; set;}

        /// <summary>
        /// DeviceTemperature and TemperatureCorrection are raw ushorts.
        /// IDeviceWorker.GetTemperature and SetTemperatureCorrection use the same type.
        /// </summary>
        ushort DeviceTemperature { get;}

        ushort TemperatureCorrection {get; set;}

        /// <summary>
        /// SettingsPermissions has only a getter, but the bools further down that share its flag
        /// names have setters.
        /// </summary>
        SettingsPermissions SettingsPermissions { get;}

        DeviceWindowCollection DeviceWindows {get; set;}

        DeviceWindowCollection EnergyCalibration {get;}

        TemperatureWindowCollection DeviceWindowsForTemperatureTables { get; set; }

        /// <summary>
        /// Both N coefficients are doubles. IDeviceCommandManager sets them from doubles but reads
        /// them back as raw bytes.
        /// </summary>
        double CoefficientNGamma { get; set; }

        double CoefficientNNeutron { get; set; }

        float CoefficientDer {get; set;}

        VerificationDateCollection VerificationDates {get;}

        AlarmSettings AlarmSettings { get;}

        ushort HistoryInterval {get; set;}

        double Der1Threshold {get; set;}

        double Der2Threshold {get; set;}

        /// <summary>
        /// Weighted calculated ER (dose rate weighted pursuant to the ICRP102 and division by 3600)
        /// </summary>
        double DoseThreshold { get; set; }

        /// <summary>
        /// Both ranges are IValueRange&lt;double&gt;, so EnterInRange can test a candidate before
        /// Der1Threshold or Der2Threshold is set.
        /// </summary>
        IValueRange<double> Der1ThresholdRange { get; }

        IValueRange<double> Der2ThresholdRange { get; }

        double BatteryVoltage { get; }

        double BatteryVoltageThreshold { get; set; }

        ushort GammaChannelThreshold { get; set; }

        ushort NeutronChannelThreshold { get; set; }

        WindowRange NeutronChannelBoundaries { get; set; }

        /// <summary>
        /// The gamma search threshold for the 09 mode is a ushort and the neutron one is a double,
        /// so they differ in range and precision.
        /// </summary>
        ushort SearchThresholdGammaFor09Mode {get; set;}

        double SearchThresholdNeutronFor09Mode {get; set;}

        ushort GammaDetectorThreshold { get;}

        /// <summary>
        /// Смещение порога детектирования
        /// </summary>
        ushort ThresholdOffset { get; set; }


        /// <summary>
        /// The bools from HasNeutronDetector through AutoCalibration carry the names of the
        /// non-None SettingsPermissions flags. The one exception is Mode09, which appears here as
        /// Mode0To9.
        /// </summary>
        bool HasNeutronDetector { get; set; }

        bool GM { get; set; }

        bool Bluetooth { get; set; }

        bool Thresholds { get; set; }

        bool Signaling { get; set; }

        bool IndicationInSv { get; set; }

        bool Mode0To9 { get; set; }

        bool SoundAndVibroSignaling { get; set; }

        bool CPS { get; set; }

        bool IndicationDe { get; set; }

        bool SetToZeroDe { get; set; }

        bool IndicationCpsMO1 { get; set; }

        bool SearchFixedThreshold { get; set; }

        bool AutoCalibration { get; set; }

        /// <summary>
        /// Sound, Vibro, Light, SearchInMeasuringMode and CategorizationMode carry the names of the
        /// non-None AlarmSettings flags. The AlarmSettings property itself has only a getter.
        /// </summary>
        bool Sound { get; set; }

        bool Vibro { get; set; }

        bool Light { get; set; }

        bool SearchInMeasuringMode { get; set; }

        bool CategorizationMode { get; set; }

        /// <summary>
        /// Returns IDeviceData, so callers need no cast from object as they would with Clone.
        /// </summary>
        IDeviceData TypeClone();
    }
}
