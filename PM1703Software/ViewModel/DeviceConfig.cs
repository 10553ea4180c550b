/*
 * Holds an editable copy of the connected device's settings for data binding. Each property keeps
 * a local field and raises change notification, and most setters also write the value into the
 * shared Parent.DevData, so edits collect in the object that WriteCommand later sends to the
 * device. Data comes in through FillParams, either from the parent's existing DevData at
 * construction or from each ReceivedDeviceData event of the DeviceWorker singleton. ReadCommand
 * and WriteCommand run the device call on a background task inside Parent.ActionsHandler and set
 * Parent.IsBusy around it. DER and DE show Der1Threshold and DoseThreshold at a scale chosen by
 * IndicationInSv.
 */
using System;
using GalaSoft.MvvmLight.Threading;
using PM1703MO1BTWorkerLibrary;
using PM1703Software.ViewModels.Architecture;
using App = System.Windows.Forms.Application;
using GalaSoft.MvvmLight.Command;
using System.ComponentModel.DataAnnotations;


namespace PM1703Software.ViewModel
{
	/// <summary>
	/// View model for reading, editing and writing one device's settings; dispose it so it stops
	/// receiving device data.
	/// </summary>
	public class DeviceConfig : ViewModelBase
	{
		#region данные девайса

		#region локальные параметры

		#region параметры из DeviceData

		/// <summary>
		/// Backing fields that mirror the matching IDeviceData values; FillParams fills them
		/// through the property setters, not directly.
		/// </summary>
		private string _hardwareVersion;
		private string _serialNumber;
		private DateTime _deviceTime;
		private ushort _deviceTemperature;
		private ushort _temperatureCorrection;
		private SettingsPermissions _settingsPermissions;
		private DeviceWindowCollection _deviceWindows;
		private DeviceWindowCollection _energyCalibration;
		private TemperatureWindowCollection _deviceWindowsForTemperatureTables;
		private double _coefficientNGamma;
		private double _coefficientNNeutron;
		private VerificationDateCollection _verificationDates;
		private AlarmSettings _alarmSettings;
		private TimeSpan _historyIntervalT;
		private bool _historyEna;
		private double _der1Threshold;
		private double _der2Threshold;
		private double _doseThreshold;
		private IValueRange<double> _der1ThresholdRange;
		private IValueRange<double> _der2ThresholdRange;
		private double _batteryVoltage;
		private double _batteryVoltageThreshold;
		private ushort _gammaChannelThreshold;
		private ushort _neutronChannelThreshold;
		private WindowRange _neutronChannelBoundaries;
		private ushort _searchThresholdGammaFor09Mode;
		private double _searchThresholdNeutronFor09Mode;
		private ushort _gammaDetectorThreshold;
		private ushort _thresholdOffset;
		private bool _hasNeutronDetector;
		private bool _gm;
		private bool _bluetooth;
		private bool _thresholds;
		private bool _signaling;
		private bool _autoCalibration;
		private bool _indicationInSv;
		private IValueRange<double> _derThresholdRange;
		private IValueRange<double> _deThresholdRange;
		private double _der;
		private double _de;
		private bool _mode0To9;
		private bool _searchFixedThreshold;
		private bool _soundAndVibroSignaling;
		private bool _cps;
		private bool _sound;
		private bool _vibro;
		private bool _light;
		private bool _searchInMeasuringMode;
		private bool _categorizationMode;
		#endregion

		/// <summary>
		/// Taken from DeviceWorker.Instance only to subscribe to and unsubscribe from
		/// ReceivedDeviceData; the commands call Parent.DeviceWorker instead.
		/// </summary>
		private IDeviceWorker _deviceWorker;

		#endregion

		#region параметры для биндинга

		#region device data

		/// <summary>
		/// Display-only: the setter does not write back to Parent.DevData, so edits here are never
		/// sent to the device.
		/// </summary>
		public string HardwareVersion
		{
			get
			{
				return _hardwareVersion;
			}
			set
			{
				_hardwareVersion = value;
				RaisePropertyChanged(() => HardwareVersion);
			}
		}

		/// <summary>
		/// Получить или установить серийный номер устройства
		/// </summary>
		public string SerialNumber
		{
			get
			{
				return _serialNumber;
			}
			// Setters of this form assign the field and Parent.DevData in one chained assignment,
			// so Parent.DevData must be non-null whenever they run.
			set
			{
				Parent.DevData.SerialNumber = _serialNumber = value;
				RaisePropertyChanged(() => SerialNumber);
			}
		}

		public DateTime DeviceTime
		{
			get
			{
				return _deviceTime;
			}
			set
			{
				Parent.DevData.DeviceTime = _deviceTime = value;
				RaisePropertyChanged(() => DeviceTime);
			}
		}

		/// <summary>
		/// Display-only reading; not copied back to Parent.DevData.
		/// </summary>
		public ushort DeviceTemperature
		{
			get
			{
				return _deviceTemperature;
			}
			set
			{
				_deviceTemperature = value;
				RaisePropertyChanged(() => DeviceTemperature);
			}
		}

		public ushort TemperatureCorrection
		{
			get
			{
				return _temperatureCorrection;
			}
			set
			{
				Parent.DevData.TemperatureCorrection = _temperatureCorrection = value;
				RaisePropertyChanged(() => TemperatureCorrection);
			}
		}

		public SettingsPermissions SettingsPermissions
		{
			get
			{
				return _settingsPermissions;
			}
			set
			{
				_settingsPermissions = value;
				RaisePropertyChanged(() => SettingsPermissions);
			}
		}

		public DeviceWindowCollection DeviceWindows
		{
			get
			{
				return _deviceWindows;
			}
			set
			{
				Parent.DevData.DeviceWindows = _deviceWindows = value;
				RaisePropertyChanged(() => DeviceWindows);
			}
		}

		/// <summary>
		/// Kept locally only; its setter does not touch Parent.DevData.
		/// </summary>
		public DeviceWindowCollection EnergyCalibration
		{
			get
			{
				return _energyCalibration;
			}
			set
			{
				_energyCalibration = value;
				RaisePropertyChanged(() => EnergyCalibration);
			}
		}

		public TemperatureWindowCollection DeviceWindowsForTemperatureTables
		{
			get
			{
				return _deviceWindowsForTemperatureTables;
			}
			set
			{
				Parent.DevData.DeviceWindowsForTemperatureTables = _deviceWindowsForTemperatureTables = value;
				RaisePropertyChanged(() => DeviceWindowsForTemperatureTables);
			}
		}

		public double CoefficientNGamma
		{
			get
			{
				return _coefficientNGamma;
			}
			set
			{
				Parent.DevData.CoefficientNGamma = _coefficientNGamma = value;
				RaisePropertyChanged(() => CoefficientNGamma);
			}
		}

		public double CoefficientNNeutron
		{
			get
			{
				return _coefficientNNeutron;
			}
			set
			{
				Parent.DevData.CoefficientNNeutron = _coefficientNNeutron = value;
				RaisePropertyChanged(() => CoefficientNNeutron);
			}
		}

		public VerificationDateCollection VerificationDates
		{
			get
			{
				return _verificationDates;
			}
			set
			{
				_verificationDates = value;
				RaisePropertyChanged(() => VerificationDates);
			}
		}

		public AlarmSettings AlarmSettings
		{
			get
			{
				return _alarmSettings;
			}
			set
			{
				_alarmSettings = value;
				RaisePropertyChanged(() => AlarmSettings);
			}
		}

		/// <summary>
		/// Derived on read rather than stored: history off gives zero, and history on with a stored
		/// zero gives a 10-minute default, so the view never shows an enabled zero interval.
		/// </summary>
		public TimeSpan HistoryIntervalT
		{
			get
			{
				if (!_historyEna)
				{
					return TimeSpan.FromSeconds(0);
				}
				// Example: HistoryEna true and _historyIntervalT zero makes this getter return 600
				// seconds.
				if (_historyIntervalT == TimeSpan.FromSeconds(0))
				{
					return TimeSpan.FromMinutes(10);
				}
				return _historyIntervalT;
			}
			set
			{
				_historyIntervalT = value;
				// The raw value is stored in whole seconds as a ushort; fractional seconds are
				// dropped by the cast.
				Parent.DevData.HistoryInterval = (ushort)_historyIntervalT.TotalSeconds;
				RaisePropertyChanged(() => HistoryEna);
				RaisePropertyChanged(() => HistoryIntervalT);
			}
		}

		public bool HistoryEna
		{
			get
			{
				return _historyEna;
			}
			set
			{
				// The field must be set before the write-through below, because that line reads
				// the HistoryIntervalT getter, which depends on _historyEna.
				_historyEna = value;
				RaisePropertyChanged(() => HistoryEna);
				RaisePropertyChanged(() => HistoryIntervalT);
				// Disabling writes 0 to the device data but leaves _historyIntervalT unchanged, so
				// re-enabling restores the previous interval; enabling with a zero interval writes
				// 600.
				Parent.DevData.HistoryInterval = (ushort) HistoryIntervalT.TotalSeconds;
			}
		}

		/// <summary>
		/// Setting this directly does not refresh DER; DER is only recomputed in the IndicationInSv
		/// setter or when the user edits DER.
		/// </summary>
		public double Der1Threshold
		{
			get
			{
				return _der1Threshold;
			}
			set
			{
				Parent.DevData.Der1Threshold = _der1Threshold = value;
				RaisePropertyChanged(() => Der1Threshold);
			}
		}

		public double Der2Threshold
		{
			get
			{
				return _der2Threshold;
			}
			set
			{
					Parent.DevData.Der2Threshold = _der2Threshold = value;
				RaisePropertyChanged(() => Der2Threshold);
			}
		}

		public double DoseThreshold
		{
			get
			{
				return _doseThreshold;
			}
			set
			{
				Parent.DevData.DoseThreshold = _doseThreshold = value;
				RaisePropertyChanged(() => DoseThreshold);
			}
		}

		/// <summary>
		/// Not read from the device: the IndicationInSv setter computes it from Der1ThresholdRange
		/// scaled by the current display factor.
		/// </summary>
		public IValueRange<double> DerThresholdRange
		{
			get
			{
				return _derThresholdRange;
			}
			set
			{
				_derThresholdRange = value;
				RaisePropertyChanged(() => DerThresholdRange);
			}
		}

		public IValueRange<double> Der1ThresholdRange
		{
			get
			{
				return _der1ThresholdRange;
			}
			set
			{
				_der1ThresholdRange = value;
				RaisePropertyChanged(() => Der1ThresholdRange);
			}
		}

		public IValueRange<double> Der2ThresholdRange
		{
			get
			{
				return _der2ThresholdRange;
			}
			set
			{
				_der2ThresholdRange = value;
				RaisePropertyChanged(() => Der2ThresholdRange);
			}
		}

		/// <summary>
		/// Fixed by the IndicationInSv setter to one of two ranges whose bounds differ by a factor
		/// of 100, the same ratio as the two display scales.
		/// </summary>
		public IValueRange<double> DeThresholdRange
		{
			get
			{
				return _deThresholdRange;
			}
			set
			{
				_deThresholdRange = value;
				RaisePropertyChanged(() => DeThresholdRange);
			}

		}

		/// <summary>
		/// Display-only reading; not copied back to Parent.DevData.
		/// </summary>
		public double BatteryVoltage
		{
			get
			{
				return _batteryVoltage;
			}
			set
			{
				_batteryVoltage = value;
				RaisePropertyChanged(() => BatteryVoltage);
			}
		}

		public double BatteryVoltageThreshold
		{
			get
			{
				return _batteryVoltageThreshold;
			}
			set
			{
				Parent.DevData.BatteryVoltageThreshold = _batteryVoltageThreshold = value;
				RaisePropertyChanged(() => BatteryVoltageThreshold);
			}
		}

		public ushort GammaChannelThreshold
		{
			get
			{
				return _gammaChannelThreshold;
			}
			set
			{
				Parent.DevData.GammaChannelThreshold = _gammaChannelThreshold = value;
				RaisePropertyChanged(() => GammaChannelThreshold);
			}
		}

		public ushort NeutronChannelThreshold
		{
			get
			{
				return _neutronChannelThreshold;
			}
			set
			{
				Parent.DevData.NeutronChannelThreshold = _neutronChannelThreshold = value;
				RaisePropertyChanged(() => NeutronChannelThreshold);
			}
		}

		public WindowRange NeutronChannelBoundaries
		{
			get
			{
				return _neutronChannelBoundaries;
			}
			set
			{
				Parent.DevData.NeutronChannelBoundaries = _neutronChannelBoundaries = value;
				RaisePropertyChanged(() => NeutronChannelBoundaries);
			}
		}

		public ushort SearchThresholdGammaFor09Mode
		{
			get
			{
				return _searchThresholdGammaFor09Mode;
			}
			set
			{
				Parent.DevData.SearchThresholdGammaFor09Mode = _searchThresholdGammaFor09Mode = value;
				RaisePropertyChanged(() => SearchThresholdGammaFor09Mode);
			}
		}

		public double SearchThresholdNeutronFor09Mode
		{
			get
			{
				return _searchThresholdNeutronFor09Mode;
			}
			set
			{
				Parent.DevData.SearchThresholdNeutronFor09Mode = _searchThresholdNeutronFor09Mode = value;
				RaisePropertyChanged(() => SearchThresholdNeutronFor09Mode);
			}
		}

		/// <summary>
		/// Display-only: unlike the other thresholds, this setter does not write to Parent.DevData.
		/// </summary>
		public ushort GammaDetectorThreshold
		{
			get
			{
				return _gammaDetectorThreshold;
			}
			set
			{

				_gammaDetectorThreshold = value;
				RaisePropertyChanged(() => GammaDetectorThreshold);
			}
		}

		public ushort ThresholdOffset
		{
			get
			{
				return _thresholdOffset;
			}
			set
			{
				Parent.DevData.ThresholdOffset = _thresholdOffset = value;
				RaisePropertyChanged(() => ThresholdOffset);
			}
		}

		public bool HasNeutronDetector
		{
			get
			{
				return _hasNeutronDetector;
			}
			set
			{
				Parent.DevData.HasNeutronDetector = _hasNeutronDetector = value;
				RaisePropertyChanged(() => HasNeutronDetector);
			}
		}

		public bool GM
		{
			get
			{
				return _gm;
			}
			set
			{
				Parent.DevData.GM = _gm = value;
				RaisePropertyChanged(() => GM);
			}
		}

		public bool Bluetooth
		{
			get
			{
				return _bluetooth;
			}
			set
			{
				Parent.DevData.Bluetooth = _bluetooth = value;
				RaisePropertyChanged(() => Bluetooth);
			}
		}

		public bool Thresholds
		{
			get
			{
				return _thresholds;
			}
			set
			{
				Parent.DevData.Thresholds = _thresholds = value;
				RaisePropertyChanged(() => Thresholds);
			}
		}

		public bool Signaling
		{
			get
			{
				return _signaling;
			}
			set
			{
				Parent.DevData.Signaling = _signaling = value;
				RaisePropertyChanged(() => Signaling);
			}
		}

		public bool AutoCalibration
		{
			get
			{
				return _autoCalibration;
			}
			set
			{
				Parent.DevData.AutoCalibration = _autoCalibration = value;
				RaisePropertyChanged(() => AutoCalibration);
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
				Parent.DevData.IndicationInSv = _indicationInSv = value;
				// Switches the display scale: factor 1000 when true, 100000 when false.
				// Der1ThresholdRange, Der1Threshold and DoseThreshold must already be set, so
				// FillParams assigns them before this property.
				if (_indicationInSv)
				{
					// Multiplying as decimal avoids binary rounding noise; for example
					// Der1Threshold 0.0003 gives DER 0.3 here and 30 in the other branch.
					var minDer1 = (double)((decimal)Der1ThresholdRange.Min * 1000);
					var maxDer1 = (double)((decimal)Der1ThresholdRange.Max * 1000);
					DerThresholdRange = new ValueRange<double>(minDer1, maxDer1); 
					DeThresholdRange = new ValueRange<double>(0.001, 10000);
					// Assigning DER and DE runs their setters, which divide back by the same
					// factor and rewrite Der1Threshold and DoseThreshold into Parent.DevData; the
					// rounding to 7 and 6 digits bounds how far that round trip can shift the
					// stored value.
					DER = Math.Round((double)((decimal)Der1Threshold * 1000), 7);
					DE = Math.Round((double)((decimal)DoseThreshold * 1000), 6);
				}
				else
				{
					var minDer1 = (double)((decimal)Der1ThresholdRange.Min * 100000);
					var maxDer1 = (double)((decimal)Der1ThresholdRange.Max * 100000);
					DerThresholdRange = new ValueRange<double>(minDer1, maxDer1);
					DeThresholdRange = new ValueRange<double>(0.1, 1000000);
					DER = Math.Round((double)((decimal)Der1Threshold * 100000), 7);
					DE = Math.Round((double)((decimal)DoseThreshold * 100000), 6);
				}
				
				RaisePropertyChanged(() => IndicationInSv);
			}
		}

		/// <summary>
		/// User-facing form of Der1Threshold in the current display scale; the setter divides by
		/// the factor that matches _indicationInSv at the time of the call.
		/// </summary>
		public double DER
		{
			get
			{
				return _der;
			}
			set
			{
				_der = value;
				if (_indicationInSv)
				{
					// Example: DER 0.3 with IndicationInSv true stores 0.0003; the same DER with
					// it false would store 0.000003.
					Der1Threshold = (double)((decimal)_der / 1000);
				}
				else
				{
					Der1Threshold = (double)((decimal)_der / 100000);
				}
				RaisePropertyChanged(() => DER);
			}
		}

		/// <summary>
		/// User-facing form of DoseThreshold, scaled and written back the same way as DER.
		/// </summary>
		public double DE
		{
			get
			{
				return _de;
			}
			set
			{
				_de = value;
				if (_indicationInSv)
				{
					// Example: DE 5 with IndicationInSv true stores DoseThreshold 0.005; with it
					// false it stores 0.00005.
					DoseThreshold = (double)((decimal)_de / 1000);
				}
				else
				{
					DoseThreshold = (double)((decimal)_de / 100000);
				}
				RaisePropertyChanged(() => DE);
			}
		}

		/// <summary>
		/// Toggles from here on are plain write-through flags: the local field and Parent.DevData
		/// get the same value, then the change is raised.
		/// </summary>
		public bool Mode0To9
		{
			get
			{
				return _mode0To9;
			}
			set
			{
				Parent.DevData.Mode0To9 = _mode0To9 = value;
				RaisePropertyChanged(() => Mode0To9);
			}
		}

		public bool SearchFixedThreshold
		{
			get
			{
				return _searchFixedThreshold;
			}
			set
			{
				Parent.DevData.SearchFixedThreshold = _searchFixedThreshold = value;
				RaisePropertyChanged(() => SearchFixedThreshold);
			}
		}

		public bool SoundAndVibroSignaling
		{
			get
			{
				return _soundAndVibroSignaling;
			}
			set
			{
				Parent.DevData.SoundAndVibroSignaling = _soundAndVibroSignaling = value;
				RaisePropertyChanged(() => SoundAndVibroSignaling);
			}
		}

		public bool CPS
		{
			get
			{
				return _cps;
			}
			set
			{
				Parent.DevData.CPS = _cps = value;
				RaisePropertyChanged(() => CPS);
			}
		}

		public bool Sound
		{
			get
			{
				return _sound;
			}
			set
			{
				Parent.DevData.Sound = _sound = value;
				RaisePropertyChanged(() => Sound);
			}
		}

		public bool Vibro
		{
			get
			{
				return _vibro;
			}
			set
			{
				Parent.DevData.Vibro = _vibro = value;
				RaisePropertyChanged(() => Vibro);
			}
		}

		public bool Light
		{
			get
			{
				return _light;
			}
			set
			{
				Parent.DevData.Light = _light = value;
				RaisePropertyChanged(() => Light);
			}
		}

		public bool SearchInMeasuringMode
		{
			get
			{
				return _searchInMeasuringMode;
			}
			set
			{
				Parent.DevData.SearchInMeasuringMode = _searchInMeasuringMode = value;
				RaisePropertyChanged(() => SearchInMeasuringMode);
			}
		}

		public bool CategorizationMode
		{
			get
			{
				return _categorizationMode;
			}
			set
			{
				Parent.DevData.CategorizationMode = _categorizationMode = value;
				RaisePropertyChanged(() => CategorizationMode);
			}
		}

		#endregion






		#endregion
		#endregion

		#region конструкторы

		/// <summary>
		/// Содержит настройки МО для редактирования пользователем
		/// </summary>
		public DeviceConfig(HostViewModel parent) : base(parent)
		{
			// Subscribing to the singleton keeps this instance reachable and updated until Dispose
			// removes the handler.
			this._deviceWorker = DeviceWorker.Instance;
			_deviceWorker.ReceivedDeviceData += OnRead;
			// DevData is null before the first successful read; the fields then keep their
			// defaults until OnRead fills them.
			if (parent.DevData != null)
			{
				this.FillParams(parent.DevData);
			}
		}

		#endregion
		#region приватные методы

		#region обработчики событий
		/// <summary>
		/// Runs on whatever thread raises ReceivedDeviceData; only the command refresh is
		/// marshalled to the UI dispatcher, which CheckBeginInvokeOnUI runs inline when already on
		/// it.
		/// </summary>
		private void OnRead(object sender, DeviceDataEventArgs e)
		{
			this.FillParams(e.Data);
			DispatcherHelper.CheckBeginInvokeOnUI(() =>
			{
				// Both commands are enabled only when Parent.DevData is non-null, so they must
				// re-check after data arrives.
				this.SyncDeviceTimeCommand.RaiseCanExecuteChanged();
				this.WriteCommand.RaiseCanExecuteChanged();
			});
		}
		#endregion
		#endregion

		#region методы
		/// <summary>
		/// False when there is no parent, so it can be read safely before Parent is set.
		/// </summary>
		private bool IsBusy
		{
			get
			{
				return Parent != null && Parent.IsBusy;
			}
		}

		/// <summary>
		/// Синхронизирует время устройства со временем ПК
		/// </summary>
		private void SyncDeviceTime()
		{
			// Takes the PC clock, updates only the local field and the view, then sends the time
			// straight to the device; Parent.DevData.DeviceTime is not changed here.
			Parent.ActionsHandler.Handle(() =>
			{
				_deviceTime = DateTime.Now;
				RaisePropertyChanged(() => DeviceTime);
				Parent.DeviceWorker.SetDeviceTime(_deviceTime);
			});
		}

		/// <summary>
		/// Only detaches the event handler; nothing else is released here.
		/// </summary>
		public override void Dispose()
		{
			_deviceWorker.ReceivedDeviceData -= OnRead;
		}

		/// <summary>
		/// Заполняет локальные настойки из DeviceData
		/// </summary>
		private void FillParams(IDeviceData devData)
		{
			this.HardwareVersion = devData.HardwareVersion;
			this.SerialNumber = devData.SerialNumber;
			this.DeviceTime = devData.DeviceTime;
			this.DeviceTemperature = devData.DeviceTemperature;
			this.TemperatureCorrection = devData.TemperatureCorrection;
			this.SettingsPermissions = devData.SettingsPermissions;
			this.DeviceWindows = devData.DeviceWindows;
			this.EnergyCalibration = devData.EnergyCalibration;
			this.DeviceWindowsForTemperatureTables = devData.DeviceWindowsForTemperatureTables;
			this.CoefficientNGamma = devData.CoefficientNGamma;
			this.CoefficientNNeutron = devData.CoefficientNNeutron;
			this.VerificationDates = devData.VerificationDates;
			this.AlarmSettings = devData.AlarmSettings;
			// The setter writes the raw seconds into DevData while _historyEna still holds its
			// previous value; the HistoryEna line below then writes the final value.
			this.HistoryIntervalT = TimeSpan.FromSeconds(devData.HistoryInterval);
			// Convert.ToBoolean on a double is true for any non-zero value, so a device interval
			// of 0 means history off and any other interval means on.
			this.HistoryEna = Convert.ToBoolean(_historyIntervalT.TotalSeconds);
			this.Der1Threshold = devData.Der1Threshold;
			this.Der2Threshold = devData.Der2Threshold;
			this.DoseThreshold = devData.DoseThreshold;
			this.Der1ThresholdRange = devData.Der1ThresholdRange;
			this.Der2ThresholdRange = devData.Der2ThresholdRange;
			this.BatteryVoltage = devData.BatteryVoltage;
			this.BatteryVoltageThreshold = devData.BatteryVoltageThreshold;
			this.GammaChannelThreshold = devData.GammaChannelThreshold;
			this.NeutronChannelThreshold = devData.NeutronChannelThreshold;
			this.NeutronChannelBoundaries = devData.NeutronChannelBoundaries;
			this.SearchThresholdGammaFor09Mode = devData.SearchThresholdGammaFor09Mode;
			this.SearchThresholdNeutronFor09Mode = devData.SearchThresholdNeutronFor09Mode;
			this.GammaDetectorThreshold = devData.GammaDetectorThreshold;
			this.ThresholdOffset = devData.ThresholdOffset;
			this.HasNeutronDetector = devData.HasNeutronDetector;
			this.GM = devData.GM;
			this.Bluetooth = devData.Bluetooth;
			this.Thresholds = devData.Thresholds;
			this.Signaling = devData.Signaling;
			this.AutoCalibration = devData.AutoCalibration;
			// Must stay after Der1ThresholdRange, Der1Threshold and DoseThreshold; otherwise the
			// scaling would read a null range or stale thresholds.
			this.IndicationInSv = devData.IndicationInSv;
			this.Mode0To9 = devData.Mode0To9;
			this.SoundAndVibroSignaling = devData.SoundAndVibroSignaling;
			this.CPS = devData.CPS;
			this.SearchFixedThreshold = devData.SearchFixedThreshold;
			this.Sound = devData.Sound;
			this.Vibro = devData.Vibro;
			this.Light = devData.Light;
			this.SearchInMeasuringMode = devData.SearchInMeasuringMode;
			this.CategorizationMode = devData.CategorizationMode;
		}



		#endregion

		#region команды

		/// <summary>
		/// Commands are created lazily on first access and cached, so bindings always get the same
		/// instance.
		/// </summary>
		private RelayCommand _readCommand;
		private RelayCommand _writeCommand;

		/// <summary>
		/// Читает настройки прибора
		/// </summary>
		public override RelayCommand ReadCommand
		{
			get
			{
				// Starts a thread-pool task so the UI stays responsive; the read result arrives
				// through ReceivedDeviceData and OnRead. This command has no CanExecute, so it is
				// always enabled.
				return _readCommand ?? (_readCommand = new RelayCommand(() => System.Threading.Tasks.Task.Factory.StartNew(() =>
					Parent.ActionsHandler.Handle(() =>
					{
						Parent.IsBusy = true;
						Parent.DeviceWorker.ReceiveDeviceData();
						Parent.IsBusy = false;
					}))));
			}
		}

		/// <summary>
		/// Записывает в прибор изменённые настройки
		/// </summary>
		public override RelayCommand WriteCommand
		{
			get
			{
				// Sends Parent.DevData, the object that the write-through setters have been
				// updating, so every pending edit goes out in one call.
				return _writeCommand ?? (_writeCommand = new RelayCommand(() => System.Threading.Tasks.Task.Factory.StartNew(() =>
					Parent.ActionsHandler.Handle(() =>
					{
						Parent.IsBusy = true;
						Parent.DeviceWorker.SaveDeviceData(Parent.DevData);
						Parent.IsBusy = false;
					})),
					() => Parent.DevData != null));
			}
		}

		private RelayCommand _syncDeviceTimeCommand;
		/// <summary>
		/// Unlike ReadCommand and WriteCommand, this runs SyncDeviceTime on the invoking thread
		/// without starting a task or setting IsBusy.
		/// </summary>
		public RelayCommand SyncDeviceTimeCommand
		{
			get
			{
				return (_syncDeviceTimeCommand)
					   ?? (_syncDeviceTimeCommand = new RelayCommand(
					() =>
					{
						SyncDeviceTime();
					},
					() =>
					{
						// Time sync is offered only after device data has been loaded.
						return Parent.DevData != null;
					}));
			}
		}

		
		#endregion

	}
}
