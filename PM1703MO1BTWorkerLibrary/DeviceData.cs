/*
 * Holds a device's settings and readings and saves or loads them as XML through XmlSerializer.
 * Most on/off switches live in two bit-flag values, SettingsPermissions and AlarmSettings. Each
 * flag has a private bool cache that is rebuilt whenever the flag value is set, and each bool
 * property writes its bit back through SetSettingsPermissions or SetAlarmSettings, which keeps
 * both sides in step. XmlIgnore properties such as HardwareVersion, the Der threshold ranges and
 * BatteryVoltage are not written to the file and stay unset after LoadFromFile. Clone copies the
 * window collections element by element, and TypeClone keeps only the hardware version, serial
 * number and permissions.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace PM1703MO1BTWorkerLibrary
{
    [XmlRoot(ElementName = "DeviceData")]
    public class DeviceData : IDeviceData, ICloneable
    {

        #region ctor и методы копирования

        /// <summary>
        /// XmlSerializer needs this constructor: it creates the object empty and then fills the
        /// serialized properties through their setters, so during loading the SettingsPermissions
        /// and AlarmSettings setters also rebuild the bool caches.
        /// </summary>
        public DeviceData()
        {
        }

        /// <summary>
        /// Takes every value, including those excluded from XML; coeffDer comes last in the list
        /// but fills CoefficientDer, and Clone passes its arguments in exactly this order.
        /// </summary>
        public DeviceData(string hardware, string serialNumber, DateTime deviceTime,
            ushort deviceTemperature, ushort tempCorrection,
            SettingsPermissions settingsPermissions,
            DeviceWindowCollection deviceWindows,
            DeviceWindowCollection energyCalibration,
            TemperatureWindowCollection deviceWindowsForTemperatureTables,
            double coefficientNGamma, double coefficientNNeutron,
            VerificationDateCollection verificationDates,
            AlarmSettings alarmSettings,
            ushort historyInterval, double der1Threshold, double der2Threshold,
            IValueRange<double> der1ThresholdRange, IValueRange<double> der2ThresholdRange,
            double batteryVoltage, double batteryVoltageThreshold,
            ushort gammaChannelThreshold, ushort neutronChannelThreshold, WindowRange neutronChannelBoundaries,
            ushort searchThresholdGammaFor09Mode, double searchThresholdNeutronFor09Mode,
            ushort gammaDetectorThreshold, ushort thresholdOffset, double doseThreshold, float coeffDer)
        {
            HardwareVersion = hardware;
            SerialNumber = serialNumber;
            DeviceTime = deviceTime;
            DeviceTemperature = deviceTemperature;
            TemperatureCorrection = tempCorrection;
            // Assigned through the property, so all permission bool caches are derived here; the
            // AlarmSettings assignment below does the same for the alarm caches.
            SettingsPermissions = settingsPermissions;
            DeviceWindows = deviceWindows;
            EnergyCalibration = energyCalibration;
            DeviceWindowsForTemperatureTables = deviceWindowsForTemperatureTables;
            CoefficientNGamma = coefficientNGamma;
            CoefficientNNeutron = coefficientNNeutron;
            CoefficientDer = coeffDer;
            VerificationDates = verificationDates;
            AlarmSettings = alarmSettings;
            HistoryInterval = historyInterval;
            DoseThreshold = doseThreshold;
            Der1Threshold = der1Threshold;
            Der2Threshold = der2Threshold;
            // The range objects and NeutronChannelBoundaries are stored as the given references.
            Der1ThresholdRange = der1ThresholdRange;
            Der2ThresholdRange = der2ThresholdRange;
            BatteryVoltage = batteryVoltage;
            BatteryVoltageThreshold = batteryVoltageThreshold;
            GammaChannelThreshold = gammaChannelThreshold;
            NeutronChannelThreshold = neutronChannelThreshold;
            NeutronChannelBoundaries = neutronChannelBoundaries;
            SearchThresholdGammaFor09Mode = searchThresholdGammaFor09Mode;
            SearchThresholdNeutronFor09Mode = searchThresholdNeutronFor09Mode;
            GammaDetectorThreshold = gammaDetectorThreshold;
            ThresholdOffset = thresholdOffset;
        }


        /// <summary>
        /// Sets only identity and permissions; collections and ranges stay null, numbers stay zero,
        /// and AlarmSettings and its bool caches keep their defaults.
        /// </summary>
        public DeviceData(string hardwareVersion, string serialNumber, SettingsPermissions settingsPermissions)
        {
            HardwareVersion = hardwareVersion;
            SerialNumber = serialNumber;
            SettingsPermissions = settingsPermissions;
        }


        /// <summary>
        /// Sets or clears one bit through the ushort value, then assigns the property so every
        /// cache is rebuilt. For example, value 5 with flag 2 becomes 7 when cond is true, and
        /// value 5 with flag 4 becomes 1 when cond is false. The cast to ushort drops any bits
        /// above 16, so the flag values have to fit in 16 bits.
        /// </summary>
        private void SetSettingsPermissions(bool cond, SettingsPermissions flag)
        {
            if (cond)
                SettingsPermissions = (SettingsPermissions)((ushort)SettingsPermissions | (ushort)flag);
            else
                SettingsPermissions = (SettingsPermissions)((ushort)SettingsPermissions & ~(ushort)flag);
        }


        /// <summary>
        /// Same bit logic as SetSettingsPermissions, applied to AlarmSettings and its five caches.
        /// </summary>
        private void SetAlarmSettings(bool cond, AlarmSettings flag)
        {
            if (cond)
                AlarmSettings = (AlarmSettings)((ushort)AlarmSettings | (ushort)flag);
            else
                AlarmSettings = (AlarmSettings)((ushort)AlarmSettings & ~(ushort)flag);
        }


        /// <summary>
        /// Создаёт экземпляр класса <see cref="DeviceData"/> по данным файла
        /// </summary>
        /// <param name="filename">полное имя файла</param>
        /// <returns>
        /// null, если класс не удалось инициализировать из файла
        /// </returns>
        public static DeviceData LoadFromFile(string filename)
        {
            // Returns null on any deserialization failure, including malformed XML or content that
            // does not match the type, so the caller has to check for null.
            DeviceData deviceData = null;
            // DTD processing is prohibited and no XmlResolver is set; a file that contains a DTD
            // fails to parse and yields null.
            using (XmlReader reader = new XmlTextReader(filename) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(DeviceData));
                    deviceData = (DeviceData)serializer.Deserialize(reader);
                }
                catch
                {
                    // Every exception from Deserialize ends here, so the caller cannot tell one
                    // kind of failure from another.
                    deviceData = null;
                }
            }

            return deviceData;
        }

        /// <summary>
        /// Сохраняет данные экземпляра класса <see cref="DeviceData"/> в файл (или создаёт его)
        /// </summary>
        /// <param name="filename">полное имя файла</param>
        /// <returns>
        /// false, если класс не удалось сохранить в файл
        /// </returns>
        public bool SaveToFile(string filename)
        {
            // The writer, and so the file, is created before the try, so only serialization errors
            // become false; an existing file is overwritten.
            using (XmlWriter writer = new XmlTextWriter(filename, null))
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(DeviceData));
                    // Writes only properties without XmlIgnore; the bool properties reach the file
                    // through the two flag elements.
                    serializer.Serialize(writer, this);
                }
                catch
                {
                    // Returning from inside the using block still disposes the writer, which
                    // closes whatever part of the file was written.
                    return false;
                }
            }

            return true;
        }

        #endregion


        /// <summary>
        /// Excluded from XML, so a loaded instance has a null HardwareVersion; only the
        /// constructors set it.
        /// </summary>
        [XmlIgnore]
        public string HardwareVersion { get; private set; }


        [XmlElement("SerialNumber")]
        public string SerialNumber { get; set; }


        [XmlElement("DeviceTime")]
        public DateTime DeviceTime { get; set; }


        [XmlElement("DeviceTemperature")]
        public ushort DeviceTemperature { get; set; }

        [XmlElement("TemperatureCorrection")]
        public ushort TemperatureCorrection { get; set; }

        /// <summary>
        /// Bool caches that mirror single SettingsPermissions bits; they are assigned only by the
        /// SettingsPermissions setter and by the matching bool property setter.
        /// </summary>
        private bool _hasNeutronDetector;
        private bool _gm;
        private bool _bluetooth;
        private bool _thresholds;
        private bool _signaling;
        private bool _indicationInSv;
        private bool _mode0To9;
        private bool _soundAndVibroSignaling;
        private bool _cps;
        private bool _indicationDe;
        private bool _setToZeroDe;

        private bool _indicationCpsMO1;
        private bool _searchFixedThreshold;

        /// <summary>
        /// Serialized as one element; the setter reads each flag with HasFlag, so assigning any
        /// value, whether by code or by XmlSerializer, refreshes all permission caches.
        /// </summary>
        [XmlElement("SettingsPermissions")]
        public SettingsPermissions SettingsPermissions
        {
            get { return _settingsPermissions; }
            set
            {
                // The field has to be stored before the caches are read, because HasFlag is called
                // on the property, which returns this field.
                _settingsPermissions = value;
                _hasNeutronDetector = SettingsPermissions.HasFlag(SettingsPermissions.HasNeutronDetector);
                _gm = SettingsPermissions.HasFlag(SettingsPermissions.GM);
                _bluetooth = SettingsPermissions.HasFlag(SettingsPermissions.Bluetooth);
                _thresholds = SettingsPermissions.HasFlag(SettingsPermissions.Thresholds);
                _signaling = SettingsPermissions.HasFlag(SettingsPermissions.Signaling);
                _autoCalibration = SettingsPermissions.HasFlag(SettingsPermissions.AutoCalibration);
                _indicationInSv = SettingsPermissions.HasFlag(SettingsPermissions.IndicationInSv);
                _mode0To9 = SettingsPermissions.HasFlag(SettingsPermissions.Mode09);
                _soundAndVibroSignaling = SettingsPermissions.HasFlag(SettingsPermissions.SoundAndVibroSignaling);
                _cps = SettingsPermissions.HasFlag(SettingsPermissions.CPS);
                _indicationDe = SettingsPermissions.HasFlag(SettingsPermissions.IndicationDe);
                _setToZeroDe = SettingsPermissions.HasFlag(SettingsPermissions.SetToZeroDe);
                _indicationCpsMO1 = SettingsPermissions.HasFlag(SettingsPermissions.IndicationCpsMO1);
                _searchFixedThreshold = SettingsPermissions.HasFlag(SettingsPermissions.SearchFixedThreshold);
            }
        }

        [XmlElement("DeviceWindow")]
        public DeviceWindowCollection DeviceWindows { get; set; }


        [XmlElement("EnergyCalibration")]
        public DeviceWindowCollection EnergyCalibration { get; set; }


        [XmlElement("DeviceWindowsForTemperatureTable")]
        public TemperatureWindowCollection DeviceWindowsForTemperatureTables { get; set; }


        [XmlElement("CoefficientNGamma")]
        public double CoefficientNGamma { get; set; }


        [XmlElement("CoefficientNNeutron")]
        public double CoefficientNNeutron { get; set; }

        [XmlElement("CoefficientDer")]
        public float CoefficientDer { get; set; }


        /// <summary>
        /// Excluded from XML and settable only by the full constructor, so it survives Clone but
        /// not a save and load.
        /// </summary>
        [XmlIgnore]
        public VerificationDateCollection VerificationDates { get; private set; }


        /// <summary>
        /// Bool caches for AlarmSettings bits, kept in step the same way as the permission caches.
        /// </summary>
        private bool _sound;
        private bool _vibro;
        private bool _light;
        private bool _searchInMeasuringMode;
        private bool _categorizationMode;

        /// <summary>
        /// Belongs to the permission caches and is refreshed in the SettingsPermissions setter
        /// along with the others.
        /// </summary>
        private bool _autoCalibration;
        private SettingsPermissions _settingsPermissions;
        private AlarmSettings _alarmSettings;

        /// <summary>
        /// As with SettingsPermissions, setting this value by code or by XmlSerializer refreshes
        /// the five alarm caches from its flags.
        /// </summary>
        [XmlElement("AlarmSettings")]
        public AlarmSettings AlarmSettings
        {
            get { return _alarmSettings; }
            set
            {
                _alarmSettings = value;
                _sound = AlarmSettings.HasFlag(AlarmSettings.Sound);
                _vibro = AlarmSettings.HasFlag(AlarmSettings.Vibro);
                _light = AlarmSettings.HasFlag(AlarmSettings.Light);
                _searchInMeasuringMode = AlarmSettings.HasFlag(AlarmSettings.SearchInMeasuringMode);
                _categorizationMode = AlarmSettings.HasFlag(AlarmSettings.CategorizationMode);
            }
        }

        [XmlElement("HistoryInterval")]
        public ushort HistoryInterval { get; set; }

        [XmlElement("Der1Threshold")]
        public double Der1Threshold { get; set; }

        [XmlElement("Der2Threshold")]
        public double Der2Threshold { get; set; }

        [XmlElement("DoseThreshold")]
        public double DoseThreshold { get; set; }

        /// <summary>
        /// The two threshold ranges are not serialized and have private setters, so after
        /// LoadFromFile they are null; only the full constructor gives them values.
        /// </summary>
        [XmlIgnore]
        public IValueRange<double> Der1ThresholdRange { get; private set; }

        [XmlIgnore]
        public IValueRange<double> Der2ThresholdRange { get; private set; }

        /// <summary>
        /// Excluded from XML and settable only by the full constructor, so it is zero after
        /// LoadFromFile.
        /// </summary>
        [XmlIgnore]
        public double BatteryVoltage { get; private set; }

        [XmlElement("BatteryVoltageThreshold")]
        public double BatteryVoltageThreshold { get; set; }

        [XmlElement("GammaChannelThreshold")]
        public ushort GammaChannelThreshold { get; set; }

        [XmlElement("NeutronChannelThreshold")]
        public ushort NeutronChannelThreshold { get; set; }

        /// <summary>
        /// Saved to XML, unlike the threshold ranges; Clone gives the copy its own WindowRange when
        /// this is set.
        /// </summary>
        [XmlElement("NeutronChannelBoundaries")]
        public WindowRange NeutronChannelBoundaries { get; set; }


        [XmlElement("SearchThresholdGammaFor09Mode")]
        public ushort SearchThresholdGammaFor09Mode { get; set; }

        [XmlElement("SearchThresholdNeutronFor09Mode")]
        public double SearchThresholdNeutronFor09Mode { get; set; }

        /// <summary>
        /// Like BatteryVoltage, it is not saved and only the full constructor sets it.
        /// </summary>
        [XmlIgnore]
        public ushort GammaDetectorThreshold { get; private set; }

        [XmlElement("ThresholdOffset")]
        public ushort ThresholdOffset { get; set; }

        /// <summary>
        /// Each bool property below updates its cache, then sets or clears its bit. The bit write
        /// re-runs the flag setter, which recomputes this same cache to the same value. The state
        /// still reaches the file through the SettingsPermissions bit.
        /// </summary>
        [XmlIgnore]
        public bool HasNeutronDetector
        {
            get { return _hasNeutronDetector; }
            set
            {
                _hasNeutronDetector = value;
                SetSettingsPermissions(value, SettingsPermissions.HasNeutronDetector);
            }
        }

        [XmlIgnore]
        public bool GM
        {
            get { return _gm; }
            set
            {
                _gm = value;
                SetSettingsPermissions(value, SettingsPermissions.GM);
            }
        }

        [XmlIgnore]
        public bool Bluetooth
        {
            get { return _bluetooth; }
            set
            {
                _bluetooth = value;
                SetSettingsPermissions(value, SettingsPermissions.Bluetooth);
            }
        }

        [XmlIgnore]
        public bool Thresholds
        {
            get { return _thresholds; }
            set
            {
                _thresholds = value;
                SetSettingsPermissions(value, SettingsPermissions.Thresholds);
            }
        }

        [XmlIgnore]
        public bool Signaling
        {
            get { return _signaling; }
            set
            {
                _signaling = value;
                SetSettingsPermissions(value, SettingsPermissions.Signaling);
            }
        }

        [XmlIgnore]
        public bool AutoCalibration
        {
            get { return _autoCalibration; }
            set
            {
                _autoCalibration = value;
                SetSettingsPermissions(value, SettingsPermissions.AutoCalibration);
            }
        }

        [XmlIgnore]
        public bool IndicationInSv
        {
            get { return _indicationInSv; }
            set
            {
                _indicationInSv = value;
                SetSettingsPermissions(value, SettingsPermissions.IndicationInSv);
            }
        }


        /// <summary>
        /// Maps to the Mode09 flag, whose name differs from this property's name.
        /// </summary>
        [XmlIgnore]
        public bool Mode0To9
        {
            get { return _mode0To9; }
            set
            {
                _mode0To9 = value;
                SetSettingsPermissions(value, SettingsPermissions.Mode09);
            }
        }

        [XmlIgnore]
        public bool SoundAndVibroSignaling
        {
            get { return _soundAndVibroSignaling; }
            set
            {
                _soundAndVibroSignaling = value;
                SetSettingsPermissions(value, SettingsPermissions.SoundAndVibroSignaling);
            }
        }

        [XmlIgnore]
        public bool CPS
        {
            get { return _cps; }
            set
            {
                _cps = value;
                SetSettingsPermissions(value, SettingsPermissions.CPS);
            }
        }

        /// <summary>
        /// The alarm bool properties follow the same pattern through SetAlarmSettings.
        /// </summary>
        [XmlIgnore]
        public bool Sound
        {
            get { return _sound; }
            set
            {
                _sound = value;
                SetAlarmSettings(value, AlarmSettings.Sound);
            }
        }

        [XmlIgnore]
        public bool Vibro
        {
            get { return _vibro; }
            set
            {
                _vibro = value;
                SetAlarmSettings(value, AlarmSettings.Vibro);
            }
        }

        [XmlIgnore]
        public bool Light
        {
            get { return _light; }
            set
            {
                _light = value;
                SetAlarmSettings(value, AlarmSettings.Light);
            }
        }

        [XmlIgnore]
        public bool SearchInMeasuringMode
        {
            get { return _searchInMeasuringMode; }
            set
            {
                _searchInMeasuringMode = value;
                SetAlarmSettings(value, AlarmSettings.SearchInMeasuringMode);
            }
        }

        [XmlIgnore]
        public bool CategorizationMode
        {
            get { return _categorizationMode; }
            set
            {
                _categorizationMode = value;
                SetAlarmSettings(value, AlarmSettings.CategorizationMode);
            }
        }
        [XmlIgnore]
        public bool IndicationDe
        {
            get { return _indicationDe; }
            set
            {
                _indicationDe = value;
                SetSettingsPermissions(value, SettingsPermissions.IndicationDe);
            }
        }
        [XmlIgnore]
        public bool SetToZeroDe
        {
            get { return _setToZeroDe; }
            set
            {
                _setToZeroDe = value;
                SetSettingsPermissions(value, SettingsPermissions.SetToZeroDe);
            }
        }


        [XmlIgnore]
        public bool IndicationCpsMO1
        {
            get { return _indicationCpsMO1; }
            set
            {
                _indicationCpsMO1 = value;
                SetSettingsPermissions(value, SettingsPermissions.IndicationCpsMO1);
            }
        }


        [XmlIgnore]
        public bool SearchFixedThreshold
        {
            get { return _searchFixedThreshold; }
            set
            {
                _searchFixedThreshold = value;
                SetSettingsPermissions(value, SettingsPermissions.SearchFixedThreshold);
            }
        }

        /// <summary>
        /// Builds a new instance through the full constructor. The window and temperature
        /// collections get cloned elements, VerificationDates gets a new collection of the same
        /// items, and NeutronChannelBoundaries is cloned when it is not null. The two threshold
        /// ranges are shared with the original, and null collections stay null.
        /// </summary>
        public object Clone()
        {
            // The argument order has to match the full constructor's parameter list exactly,
            // because many neighbouring parameters share a type and a swap would still compile.
            return new DeviceData(HardwareVersion, SerialNumber, DeviceTime,
                DeviceTemperature, TemperatureCorrection,
                SettingsPermissions,
                DeviceWindows == null ? null : new DeviceWindowCollection(DeviceWindows.Select(p => p.Clone()).Cast<DeviceWindow>()),
                EnergyCalibration == null ? null : new DeviceWindowCollection(EnergyCalibration.Select(p => p.Clone()).Cast<DeviceWindow>()),
                DeviceWindowsForTemperatureTables == null ? null : new TemperatureWindowCollection(DeviceWindowsForTemperatureTables.Select(p => p.Clone()).Cast<TemperatureWindow>()),
                CoefficientNGamma, CoefficientNNeutron,
                VerificationDates == null ? null : new VerificationDateCollection(VerificationDates.Select(p => p)),
                AlarmSettings,
                HistoryInterval, Der1Threshold, Der2Threshold,
                Der1ThresholdRange, Der2ThresholdRange,
                BatteryVoltage, BatteryVoltageThreshold,
                GammaChannelThreshold, NeutronChannelThreshold, NeutronChannelBoundaries?.Clone() as WindowRange,
                SearchThresholdGammaFor09Mode, SearchThresholdNeutronFor09Mode,
                GammaDetectorThreshold, ThresholdOffset, DoseThreshold, CoefficientDer);
        }

        /// <summary>
        /// Returns an instance that shares only identity and permissions with this one; all other
        /// values are defaults.
        /// </summary>
        public IDeviceData TypeClone()
        {
            return new DeviceData(HardwareVersion, SerialNumber, SettingsPermissions);
        }
    }
}
