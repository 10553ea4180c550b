/*
 * Holds one dump of device settings. Numeric and text parameters are plain properties. Two flag
 * words have their bits exposed as bool properties. The constructor stores both words and then
 * decodes each known bit into its own bool field. Each bool setter writes its field and then calls
 * a SetFlags overload, which sets or clears the same bit in Flags1 or Flags2. Flags1 and Flags2
 * have private setters and change nowhere else, so the bool properties and the words stay in step,
 * and reading the words back after edits gives the updated bit pattern.
 */
using PM1703MO1BTWorkerLibrary.InternalManagement.Converters;

namespace PM1703MO1BTWorkerLibrary
{
    internal class DumpData : IDumpData
    {
        /// <summary>
        /// Cached bit values, one per flag property. The getters return these fields instead of
        /// testing Flags1 or Flags2, so each field must be written together with its bit, as the
        /// constructor and the setters do.
        /// </summary>
        private bool _resetDe;
        private bool _digitAfterPoint;
        private bool _activityMeasurement;
        private bool _indicationInSv;
        private bool _measurementModePermission;
        private bool _searchtModePermission;
        private bool _indicationDe;
        private bool _changeAlertPermission;
        private bool _changeSigmaCountPermission;
        private bool _temperatureIndication;
        private bool _quickShutdown;
        private bool _soundPermission;
        private bool _vibroPermission;
        private bool _searchInMeasurementModePermission;
        private bool _peakByPushButton;
        private bool _lightPermission;
        private bool _offLightWithSound;
        private bool _peakByBeginCalibration;
        private bool _indicationInCps;
        private bool _indicationZeros;

        /// <summary>
        /// Flags1 and Flags2 are assigned first, and the fields are then derived from the same
        /// parameters, so both views start from identical bits. Bits that no property covers are
        /// kept in the words as passed in, and the setters never touch them.
        /// </summary>
        public DumpData(DeviceFlag1 flags1, DeviceFlag2 flags2)
        {
            Flags1 = flags1;
            Flags2 = flags2;

            _resetDe = flags1.HasFlag(DeviceFlag1.ResetDe);
            // This is the only inverted mapping: the property is true when the DigitAfterPoint bit
            // is clear. A flags1 value with that bit set therefore yields false.
            _digitAfterPoint = !flags1.HasFlag(DeviceFlag1.DigitAfterPoint);
            _activityMeasurement = flags1.HasFlag(DeviceFlag1.ActivityMeasurement);
            _indicationInSv = flags1.HasFlag(DeviceFlag1.IndicationInSv);
            _measurementModePermission = flags1.HasFlag(DeviceFlag1.MeasurementModePermission);
            _searchtModePermission = flags1.HasFlag(DeviceFlag1.SearchtModePermission);
            _indicationDe = flags1.HasFlag(DeviceFlag1.IndicationDe);
            _changeAlertPermission = flags1.HasFlag(DeviceFlag1.ChangeAlertPermission);
            _changeSigmaCountPermission = flags1.HasFlag(DeviceFlag1.ChangeSigmaCountPermission);
            _temperatureIndication = flags1.HasFlag(DeviceFlag1.TemperatureIndication);
            _quickShutdown = flags1.HasFlag(DeviceFlag1.QuickShutdown);

            // The second word is decoded the same way. Each enum is tested only against its own
            // word, so a DeviceFlag2 member never affects Flags1.
            _soundPermission = flags2.HasFlag(DeviceFlag2.SoundPermission);
            _vibroPermission = flags2.HasFlag(DeviceFlag2.VibroPermission);
            _searchInMeasurementModePermission = flags2.HasFlag(DeviceFlag2.SearchInMeasurementModePermission);
            _peakByPushButton = flags2.HasFlag(DeviceFlag2.PeakByPushButton);
            _lightPermission = flags2.HasFlag(DeviceFlag2.LightPermission);
            _offLightWithSound = flags2.HasFlag(DeviceFlag2.OffLightWithSound);
            _peakByBeginCalibration = flags2.HasFlag(DeviceFlag2.PeakByBeginCalibration);
            _indicationInCps = flags2.HasFlag(DeviceFlag2.IndicationInCps);
            _indicationZeros = flags2.HasFlag(DeviceFlag2.IndicationZeros);
        }

        #region IDumpData Members

        /// <summary>
        /// Apart from ResetDe, the members of this region are plain auto-properties. They hold
        /// whatever the caller assigns, with no range check and no link to the flag words.
        /// </summary>
        public ushort CalibrationTime
        {
            get;
            set;
        }

        public float Sigma
        {
            get;
            set;
        }

        public ushort IntervalHistory
        {
            get;
            set;
        }

        public float BatteryThreshold
        {
            get;
            set;
        }

        /// <summary>
        /// After construction this changes only through the bool flag setters, which edit one bit
        /// at a time through SetFlags.
        /// </summary>
        public DeviceFlag1 Flags1
        {
            get;
            private set;
        }

        public DeviceFlag2 Flags2
        {
            get;
            private set;
        }

        public ushort GammaCoefficient
        {
            get;
            set;
        }

        public ushort DerCoefficient
        {
            get;
            set;
        }

        public ushort TemperatureCoefficient
        {
            get;
            set;
        }

        public ushort RomThreshold
        {
            get;
            set;
        }

        public ushort OverloadSearchMode
        {
            get;
            set;
        }

        public float EnergyLimit1
        {
            get;
            set;
        }

        public float EnergyLimit2
        {
            get;
            set;
        }

        public float EnergyLimit3
        {
            get;
            set;
        }

        public float EnergyLimit4
        {
            get;
            set;
        }

        public float EnergyLimit5
        {
            get;
            set;
        }

        public ushort SerachThreshold
        {
            get;
            set;
        }

        public ushort ThresholdShift
        {
            get;
            set;
        }

        public ushort TemperatureCorrection
        {
            get;
            set;
        }

        /// <summary>
        /// Null until assigned, as is DeviceName; neither the constructor nor the flag words fill
        /// them.
        /// </summary>
        public string SerialNumber
        {
            get;
            set;
        }

        public string DeviceName
        {
            get;
            set;
        }

        /// <summary>
        /// Although it is listed with the IDumpData members, this works like the flag properties.
        /// Setting it writes the cached field and sets or clears the ResetDe bit of Flags1 to match
        /// the value.
        /// </summary>
        public bool ResetDe
        {
            get
            {
                return _resetDe;
            }
            set
            {
                _resetDe = value;
                SetFlags(value, DeviceFlag1.ResetDe);
            }
        }

        public ushort WindowCoefficient1
        {
            get;
            set;
        }

        public ushort WindowCoefficient2
        {
            get;
            set;
        }

        public ushort WindowCoefficient3
        {
            get;
            set;
        }

        public float DeThreshold
        {
            get;
            set;
        }

        public float DerThreshold
        {
            get;
            set;
        }

        public float DerThreshold1
        {
            get;
            set;
        }

        public float DerThreshold2
        {
            get;
            set;
        }

        public ushort UThreshold
        {
            get;
            set;
        }

        #endregion IDumpData Members

        #region IDumpFlags Members

        /// <summary>
        /// Inverted against its bit, matching the constructor. Setting true clears DigitAfterPoint
        /// in Flags1, and setting false sets it, so a word built from these properties decodes back
        /// to the same value.
        /// </summary>
        public bool DigitAfterPoint
        {
            get
            {
                return _digitAfterPoint;
            }
            set
            {
                _digitAfterPoint = value;
                SetFlags(!value, DeviceFlag1.DigitAfterPoint);
            }
        }

        /// <summary>
        /// This and each later flag property map directly, as ResetDe does: true sets the bit and
        /// false clears it.
        /// </summary>
        public bool ActivityMeasurement
        {
            get
            {
                return _activityMeasurement;
            }
            set
            {
                _activityMeasurement = value;
                SetFlags(value, DeviceFlag1.ActivityMeasurement);
            }
        }

        public bool IndicationInSv
        {
            get
            {
                return _indicationInSv;
            }
            set
            {
                _indicationInSv = value;
                SetFlags(value, DeviceFlag1.IndicationInSv);
            }
        }

        public bool MeasurementModePermission
        {
            get
            {
                return _measurementModePermission;
            }
            set
            {
                _measurementModePermission = value;
                SetFlags(value, DeviceFlag1.MeasurementModePermission);
            }
        }

        public bool SearchtModePermission
        {
            get
            {
                return _searchtModePermission;
            }
            set
            {
                _searchtModePermission = value;
                SetFlags(value, DeviceFlag1.SearchtModePermission);
            }
        }

        public bool IndicationDe
        {
            get
            {
                return _indicationDe;
            }
            set
            {
                _indicationDe = value;
                SetFlags(value, DeviceFlag1.IndicationDe);
            }
        }

        public bool ChangeAlertPermission
        {
            get
            {
                return _changeAlertPermission;
            }
            set
            {
                _changeAlertPermission = value;
                SetFlags(value, DeviceFlag1.ChangeAlertPermission);
            }
        }

        public bool ChangeSigmaCountPermission
        {
            get
            {
                return _changeSigmaCountPermission;
            }
            set
            {
                _changeSigmaCountPermission = value;
                SetFlags(value, DeviceFlag1.ChangeSigmaCountPermission);
            }
        }

        public bool TemperatureIndication
        {
            get
            {
                return _temperatureIndication;
            }
            set
            {
                _temperatureIndication = value;
                SetFlags(value, DeviceFlag1.TemperatureIndication);
            }
        }

        public bool QuickShutdown
        {
            get
            {
                return _quickShutdown;
            }
            set
            {
                _quickShutdown = value;
                SetFlags(value, DeviceFlag1.QuickShutdown);
            }
        }

        /// <summary>
        /// First of the properties backed by the second word. Passing a DeviceFlag2 value makes the
        /// compiler pick the SetFlags overload that edits Flags2.
        /// </summary>
        public bool SoundPermission
        {
            get
            {
                return _soundPermission;
            }
            set
            {
                _soundPermission = value;
                SetFlags(value, DeviceFlag2.SoundPermission);
            }
        }

        public bool VibroPermission
        {
            get
            {
                return _vibroPermission;
            }
            set
            {
                _vibroPermission = value;
                SetFlags(value, DeviceFlag2.VibroPermission);
            }
        }

        public bool SearchInMeasurementModePermission
        {
            get
            {
                return _searchInMeasurementModePermission;
            }
            set
            {
                _searchInMeasurementModePermission = value;
                SetFlags(value, DeviceFlag2.SearchInMeasurementModePermission);
            }
        }

        public bool PeakByPushButton
        {
            get
            {
                return _peakByPushButton;
            }
            set
            {
                _peakByPushButton = value;
                SetFlags(value, DeviceFlag2.PeakByPushButton);
            }
        }

        public bool LightPermission
        {
            get
            {
                return _lightPermission;
            }
            set
            {
                _lightPermission = value;
                SetFlags(value, DeviceFlag2.LightPermission);
            }
        }

        public bool OffLightWithSound
        {
            get
            {
                return _offLightWithSound;
            }
            set
            {
                _offLightWithSound = value;
                SetFlags(value, DeviceFlag2.OffLightWithSound);
            }
        }

        public bool PeakByBeginCalibration
        {
            get
            {
                return _peakByBeginCalibration;
            }
            set
            {
                _peakByBeginCalibration = value;
                SetFlags(value, DeviceFlag2.PeakByBeginCalibration);
            }
        }

        public bool IndicationInCps
        {
            get
            {
                return _indicationInCps;
            }
            set
            {
                _indicationInCps = value;
                SetFlags(value, DeviceFlag2.IndicationInCps);
            }
        }

        /// <summary>
        /// Assigning the same value twice leaves Flags2 unchanged, because setting a bit that is
        /// already set, or clearing one that is already clear, changes nothing.
        /// </summary>
        public bool IndicationZeros
        {
            get
            {
                return _indicationZeros;
            }
            set
            {
                _indicationZeros = value;
                SetFlags(value, DeviceFlag2.IndicationZeros);
            }
        }

        /// <summary>
        /// Sets the bit with OR, or clears it with AND against its complement, leaving every other
        /// bit of Flags1 as it was. For example, if Flags1 holds bits A and B and flag is B with
        /// cond false, the result holds only A. If flag carries several bits, all of them are set
        /// or cleared together.
        /// </summary>
        private void SetFlags(bool cond, DeviceFlag1 flag)
        {
            if (cond)
                Flags1 |= flag;
            else
                Flags1 &= ~flag;
        }

        /// <summary>
        /// Same bit edit for Flags2. Overload resolution by the enum type of flag keeps a bit from
        /// one word from being applied to the other.
        /// </summary>
        private void SetFlags(bool cond, DeviceFlag2 flag)
        {
            if (cond)
                Flags2 |= flag;
            else
                Flags2 &= ~flag;
        }

        #endregion IDumpFlags Members
    }
}
