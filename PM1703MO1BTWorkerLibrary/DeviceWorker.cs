/*
 * Drives a PM1703MO-1BT device through one shared instance: settings, temperature table, history,
 * spectra, a timed calibration and an ANSI N42 data stream. Request/reply commands go through the
 * command manager. Send and Check turn unanswered or SYNTAX ERR replies into exceptions, and
 * results are handed out through events. Calibration state is shared between callers and a
 * one-second timer under one lock. Between StartReceivingInstrumentData and
 * StopReceivingInstrumentData, the exchange's reading thread calls the header and record handlers,
 * which fill the _ansi fields that MakeInstrumentData finally turns into one InstrumentData.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml;
using PM1703MO1BTWorkerLibrary.ANSIHelpers;
using PM1703MO1BTWorkerLibrary.Exceptions;
using PM1703MO1BTWorkerLibrary.History;
using PM1703MO1BTWorkerLibrary.InternalManagement;
using PM1703MO1BTWorkerLibrary.InternalManagement.Converters;
using PM1703MO1BTWorkerLibrary.Spectr;
using PM1703MO1BTWorkerLibrary.TechnologicalHistory;
using PM1703ReplayTools;
using PM1703ReplayTools.ANSI;
using PM1703ReplayTools.ANSI.Detector;

namespace PM1703MO1BTWorkerLibrary
{
    /// <summary>
    /// Работа с прибором PM1703MO-1BT: настройки, история, спектры, калибровка и поток данных ANSI N42
    /// </summary>
    public class DeviceWorker : IDeviceWorker
    {
        /// <summary>
        /// Shape of the command manager's read methods: false means the device did not answer,
        /// otherwise the raw reply frame comes back in data; Send accepts any such method as a
        /// method group.
        /// </summary>
        private delegate bool Request(out byte[] data);

        /// <summary>
        /// Guards lazy creation of the single instance, so concurrent first calls to Instance still
        /// build one worker and subscribe to the exchange events once.
        /// </summary>
        private static readonly object _lockerInstance = new object();
        private static DeviceWorker _instance;

        private readonly IDeviceCommandManager _commandManager;
        private readonly IDeviceDataConverter _converter;
        /// <summary>
        /// Serializes the calibration fields between callers and the timer thread; the calibration
        /// events are raised after leaving it, so handlers never run while it is held.
        /// </summary>
        private readonly object _calibrationLocker = new object();

        /// <summary>
        /// Non-null exactly while a calibration runs; tick and completion both test it under the
        /// lock, so a finished or cancelled calibration reports nothing further.
        /// </summary>
        private Timer _calibrationTimer;
        /// <summary>
        /// Start time on the host clock and requested length; each tick derives progress from the
        /// elapsed wall time, not from a count of ticks, so late or skipped ticks do not skew it.
        /// </summary>
        private DateTime _calibrationBegin;
        private TimeSpan _calibrationDuration;

        /// <summary>
        /// Stream state: reset by StartReceivingInstrumentData, filled on the exchange's reading
        /// thread by the header and record handlers, and read by MakeInstrumentData after that
        /// thread has been stopped and joined.
        /// </summary>
        private string _ansiSerial;
        private string _ansiSoftwareVersion;
        private DateTime _ansiBegin;
        /// <summary>
        /// Null until the header frame has been parsed; MakeInstrumentData refuses to build output
        /// without it.
        /// </summary>
        private BackgroundHeader _ansiHeader;
        /// <summary>
        /// Null until the header arrives; data records that come in before it are ignored.
        /// </summary>
        private Algorithm _ansiAlgorithm;
        private List<Spectrum> _ansiSpectrums;
        private List<GrossCounts> _ansiGrossCounts;
        private List<Alarm> _ansiAlarms;
        /// <summary>
        /// Set when the exchange reports that the stream ended without a requested stop;
        /// StopReceivingInstrumentData then throws instead of building output.
        /// </summary>
        private bool _ansiBroken;

        /// <summary>
        /// Private, so it only runs through Instance; the stream handlers are therefore attached to
        /// the exchange once for the life of the process.
        /// </summary>
        private DeviceWorker()
        {
            _commandManager = new DeviceCommandManager();
            _converter = new DeviceDataConverter();
            Exchange.ReceivedHeader += OnReceivedHeader;
            Exchange.ReceivedDataStream += OnReceivedDataStream;
            Exchange.BrokeReceivingDataStream += OnBrokeReceivingDataStream;
        }

        public static DeviceWorker Instance
        {
            get
            {
                lock (_lockerInstance)
                {
                    return _instance ?? (_instance = new DeviceWorker());
                }
            }
        }

        private IDeviceExchange Exchange
        {
            // Resolved on every access through the command manager rather than cached, so it
            // follows whatever exchange the device manager holds.
            get { return _commandManager.DeviceManager.UsbExchange; }
        }

        #region Events

        public event EventHandler<DeviceDataEventArgs> ReceivedDeviceData;

        public event EventHandler SentDeviceData;

        public event EventHandler<TempratureTableEventArgs> ReadTempratureTableCompleted;

        public event EventHandler<DetectorInfoEventArgs> ReceivedDetectorInfo;

        public event EventHandler<HistoryRowsEventArgs> ReadHistoryCompleted;

        public event EventHandler<DeviceSpectrumEventArgs> ReadSpectrumCompleted;

        public event EventHandler<DeviceSpectrumEventArgs> ReadNeutronSpectrumCompleted;

        public event EventHandler<CalibrationProgressEventArgs> ProgressChanged;

        public event EventHandler<CalibrationCompletedEventArgs> CalibrationCompleted;

        public event EventHandler<TechnologicalHistoryEventArgs> ReadTechnologicalHistoryCompleted;

        public event EventHandler<InstrumentDataEventArgs> ReceivedInstrumentData;

        #endregion Events

        #region Properties

        /// <summary>
        /// Set by ReceiveDeviceData(IDeviceData), which the full device read also goes through;
        /// ClearLoadedData resets it to null.
        /// </summary>
        public IDeviceData LastLoadedData { get; private set; }

        public List<IHistoryRow> LatestHistoryRowCollection { get; private set; }

        public List<ITechnologicalHistory> LatestTechnologicalHistoryRowCollection { get; private set; }

        /// <summary>
        /// Both progress values are written at calibration start and on each tick under the
        /// calibration lock; after completion they keep their last values.
        /// </summary>
        public int CurrentProgress { get; private set; }

        public TimeSpan EstimatedTimeLeft { get; private set; }

        #endregion Properties

        #region Обмен

        /// <summary>
        /// Находит прибор
        /// </summary>
        /// <exception cref="DeviceNotFoundException"/>
        private void FindDevice()
        {
            // A failed search throws, so code after it runs only with an open device port; the
            // exchange's search also closes any earlier connection and stream first.
            if (!Exchange.FindDevice())
                throw new DeviceNotFoundException();
        }

        /// <summary>
        /// Выполняет запрос и проверяет ответ
        /// </summary>
        /// <exception cref="SendingDeviceException">прибор не ответил</exception>
        /// <exception cref="SyntaxErrorException">прибор ответил SYNTAX ERR</exception>
        private byte[] Send(Request request)
        {
            byte[] data;
            // Check turns a missing reply into SendingDeviceException; a reply the converter flags
            // as an error becomes SyntaxErrorException carrying its text, so the converters
            // receive only replies that passed both tests.
            Check(request(out data));
            if (_converter.HasError(data))
                throw new SyntaxErrorException(new DeviceCmd(null, data).StringData);
            return data;
        }

        private static void Check(bool sent)
        {
            if (!sent)
                throw new SendingDeviceException();
        }

        /// <summary>
        /// The event delegate arrives as a parameter, so the null test and the call use the same
        /// snapshot even if a handler unsubscribes in between.
        /// </summary>
        private static void Raise<T>(EventHandler<T> handler, object sender, T args) where T : EventArgs
        {
            if (handler != null)
                handler(sender, args);
        }

        #endregion Обмен

        #region Настройки прибора

        public void ReceiveDeviceData()
        {
            // Opens a fresh connection before reading; the WithoutFinding variant expects one to
            // be open already.
            FindDevice();
            ReceiveDeviceDataWithoutFinding();
        }

        public void ReceiveDeviceData(IDeviceData data)
        {
            // Also used for settings that did not come from the device: whatever is passed becomes
            // LastLoadedData and is announced as received.
            LastLoadedData = data;
            Raise(ReceivedDeviceData, this, new DeviceDataEventArgs(data));
        }

        public void ReceiveDeviceDataWithoutFinding()
        {
            var cm = _commandManager;
            ushort[] verificationDates;
            // These three reads go through Check only, so unlike the Send-based reads below their
            // replies are not tested for SYNTAX ERR.
            Check(cm.GetVerificationDates(out verificationDates));
            ushort thresholdOffset;
            Check(cm.GetThresholdOffset(out thresholdOffset));
            float coefficientDer;
            Check(cm.GetCoefficientDer(out coefficientDer));

            // C# evaluates arguments left to right, so the device is queried in this order; the
            // first failing request throws, no event is raised and LastLoadedData keeps its
            // previous value.
            var data = new DeviceData(
                _converter.ConvertToHardwareVersion(Send(cm.GetHardwareVersion)),
                _converter.ConvertToSerialNumber(Send(cm.GetSerialNumber)),
                _converter.ConvertToDeviceTime(Send(cm.GetDeviceTime)),
                _converter.ConvertToUInt16(Send(cm.GetTemperature)),
                _converter.ConvertToUInt16(Send(cm.GetTemperatureCorrection)),
                _converter.ConvertToSettingsPermissions(Send(cm.GetSettingsPermissions)),
                _converter.ConvertToDeviceWindows(Send(cm.GetDeviceWindows)),
                _converter.ConvertToEnergyCalibration(Send(cm.GetEnergyCalibration)),
                _converter.ConvertToDeviceWindowsForTemperatureTables(Send(cm.GetDeviceWindowsTemperatureTables)),
                _converter.ConvertToSigma(Send(cm.GetCoefficientNGamma)),
                _converter.ConvertToSigma(Send(cm.GetCoefficientNNeutron)),
                _converter.ConvertToVerificationDates(verificationDates),
                _converter.ConvertToAlarmSettings(Send(cm.GetAlarmSettings)),
                _converter.ConvertToHistoryInterval(Send(cm.GetHistoryInterval)),
                _converter.ConvertToDouble(Send(cm.GetDer1Threshold)),
                _converter.ConvertToDouble(Send(cm.GetDer2Threshold)),
                _converter.ConvertToDerThresholdRange(Send(cm.GetDer1ThresholdRange)),
                _converter.ConvertToDerThresholdRange(Send(cm.GetDer2ThresholdRange)),
                _converter.ConvertToDouble(Send(cm.GetBatteryVoltage)),
                _converter.ConvertToDouble(Send(cm.GetBatteryVoltageThreshold)),
                _converter.ConvertToUInt16(Send(cm.GetGammaChannelThreshold)),
                _converter.ConvertToUInt16(Send(cm.GetNeutronChannelThreshold)),
                _converter.ConvertToWindowRange(Send(cm.GetNeutronChannelBoundaries)),
                _converter.ConvertToUInt16(Send(cm.GetSearchThresholdGammaFor09Mode)),
                _converter.ConvertToSigma(Send(cm.GetSearchThresholdNeutronFor09Mode)),
                _converter.ConvertToUInt16(Send(cm.GetGammaDetectorThreshold)),
                thresholdOffset,
                _converter.ConvertToDouble(Send(cm.GetDoseThreshold)),
                coefficientDer);

            ReceiveDeviceData(data);
        }

        public void ReceiveDeviceTypeData()
        {
            FindDevice();
            ReceiveDeviceTypeWithoutFinding();
        }

        public void ReceiveDeviceTypeWithoutFinding()
        {
            // Reads only hardware version, serial number and permissions; unlike the full read, it
            // raises ReceivedDeviceData without updating LastLoadedData.
            var data = new DeviceData(
                _converter.ConvertToHardwareVersion(Send(_commandManager.GetHardwareVersion)),
                _converter.ConvertToSerialNumber(Send(_commandManager.GetSerialNumber)),
                _converter.ConvertToSettingsPermissions(Send(_commandManager.GetSettingsPermissions)));
            Raise(ReceivedDeviceData, this, new DeviceDataEventArgs(data));
        }

        public void SaveDeviceData(IDeviceData deviceData)
        {
            FindDevice();
            SaveDeviceDataWithoutFinding(deviceData);
        }

        /// <summary>
        /// Записывает настройки с флагами прибора (время прибора пишет <see cref="SetDeviceTime"/>, серийный номер - <see cref="SaveDeviceTypeData"/>)
        /// </summary>
        public void SaveDeviceDataWithoutFinding(IDeviceData deviceData)
        {
            var cm = _commandManager;
            // Writes stop at the first refused command: settings already written stay on the
            // device, the rest are not sent and SentDeviceData is not raised. Device time and
            // serial number are not written here.
            Check(cm.SetTemperatureCorrection(deviceData.TemperatureCorrection));
            Check(cm.SetSettingsPermissions(deviceData.SettingsPermissions));
            Check(cm.SetDeviceWindows(deviceData.DeviceWindows));
            Check(cm.SetDeviceWindowsTemperatureTables(deviceData.DeviceWindowsForTemperatureTables));
            Check(cm.SetCoefficientNGamma(deviceData.CoefficientNGamma));
            Check(cm.SetCoefficientNNeutron(deviceData.CoefficientNNeutron));
            Check(cm.SetCoefficientDer(deviceData.CoefficientDer));
            Check(cm.SetAlarmSettings(deviceData.AlarmSettings));
            Check(cm.SetHistoryInterval(deviceData.HistoryInterval));
            Check(cm.SetDer1Threshold(deviceData.Der1Threshold));
            Check(cm.SetDer2Threshold(deviceData.Der2Threshold));
            Check(cm.SetDoseThreshold(deviceData.DoseThreshold));
            Check(cm.SetBatteryVoltageThreshold(deviceData.BatteryVoltageThreshold));
            Check(cm.SetGammaChannelThreshold(deviceData.GammaChannelThreshold));
            Check(cm.SetNeutronChannelThreshold(deviceData.NeutronChannelThreshold));
            Check(cm.SetNeutronChannelBoundaries(deviceData.NeutronChannelBoundaries));
            Check(cm.SetSearchThresholdGammaFor09Mode(deviceData.SearchThresholdGammaFor09Mode));
            Check(cm.SetSearchThresholdNeutronFor09Mode(deviceData.SearchThresholdNeutronFor09Mode));
            Check(cm.SetThresholdOffset(deviceData.ThresholdOffset));

            // Reached only when every write above was accepted.
            OnSentDeviceData();
        }

        public void SaveDeviceTypeData(IDeviceData deviceData)
        {
            FindDevice();
            SaveDeviceTypeDataWithoutFinding(deviceData);
        }

        public void SaveDeviceTypeDataWithoutFinding(IDeviceData deviceData)
        {
            // If the device refuses the new serial, nothing else is changed or written.
            Check(_commandManager.SetSerialNumber(deviceData.SerialNumber));
            // The connection's remembered serial follows the device's new one, because later
            // requests compare both the serial they address and the serial inside each reply frame
            // against it.
            Exchange.CurrentDevice.ChangeSerialNumber(deviceData.SerialNumber);
            Check(_commandManager.SetSettingsPermissions(deviceData.SettingsPermissions));

            OnSentDeviceData();
        }

        private void OnSentDeviceData()
        {
            var handler = SentDeviceData;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public void ClearLoadedData()
        {
            LastLoadedData = null;
        }

        public ushort ReadValueByAddress(ushort address)
        {
            ushort value;
            // The command manager's own success flag is the only check; the reply is not tested
            // for SYNTAX ERR.
            Check(_commandManager.ReadValueByAddress(address, out value));
            return value;
        }

        /// <exception cref="WriteValueByAddressException">прибор не принял слово: оно не читается обратно</exception>
        public void WriteValueByAddress(ushort address, ushort val)
        {
            ushort written;
            // Short-circuit order: a refused write skips the read-back. A refused write, a failed
            // read or a differing value all throw; for example, writing 5 and reading back 0
            // throws.
            if (!_commandManager.WriteValueByAddress(address, val)
                || !_commandManager.ReadValueByAddress(address, out written) || written != val)
                throw new WriteValueByAddressException();
        }

        public void SetDeviceTime(DateTime datetime)
        {
            Check(_commandManager.SetDeviceTime(datetime));
        }

        public void SetTemperatureCorrection(ushort val)
        {
            // Writes only this one setting, without the other settings that
            // SaveDeviceDataWithoutFinding sends.
            Check(_commandManager.SetTemperatureCorrection(val));
        }

        public ushort GetTemperature()
        {
            return _converter.ConvertToUInt16(Send(_commandManager.GetTemperature));
        }

        public IDetectorInfo GetDetectorInfo()
        {
            var info = _converter.ConvertToDetectorInfo(Send(_commandManager.GetDetectorInfo));
            // A reply that converts to null counts as a bad format: no event is raised and nothing
            // is returned.
            if (info == null)
                throw new DeviceExchangeException(ErrorId.IncorrectFormat);
            Raise(ReceivedDetectorInfo, this, new DetectorInfoEventArgs(info));
            return info;
        }

        public void ResetDe()
        {
            Check(_commandManager.ResetDe());
        }

        /// <summary>
        /// В протоколе прибора нет команды выключения: программа отключается от прибора и освобождает порт
        /// </summary>
        public void TurnOffDevice()
        {
            Close();
        }

        public void Close()
        {
            Exchange.Close();
        }

        public void Dispose()
        {
            // The calibration is stopped first, raising CalibrationCompleted as cancelled if one
            // was running; a tick already queued then finds the timer null and does nothing.
            BreakCalibration();
            _commandManager.Dispose();
        }

        #endregion Настройки прибора

        #region Таблица температур

        public void ReadTempratureTable()
        {
            // Read through Send, so a SYNTAX ERR reply throws before conversion and no event is
            // raised.
            var table = _converter.ConvertToTemperatureTable(Send(_commandManager.GetTemperatureTable));
            Raise(ReadTempratureTableCompleted, this, new TempratureTableEventArgs(table));
        }

        public void ClearTempratureTable()
        {
            Check(_commandManager.ClearTemperatureTable());
        }

        #endregion Таблица температур

        #region История

        /// <summary>
        /// fromBegin true asks for the first block; false asks for the block after the last one
        /// read.
        /// </summary>
        private delegate bool BlockRequest(out byte[] data, bool fromBegin);

        /// <summary>
        /// Читает блоки истории с начала, пока прибор не ответит концом (END или 0xffffffff)
        /// </summary>
        private byte[] ReadBlocks(BlockRequest request)
        {
            var result = new List<byte>();
            var fromBegin = true;
            while (true)
            {
                // The lambda adapts the two-argument block request to Send's single out parameter
                // and reads fromBegin at the moment Send calls it.
                var data = Send((out byte[] d) => request(out d, fromBegin));
                // Only the first request starts from the beginning; every later request continues.
                fromBegin = false;
                var response = new DeviceResponse(new DeviceCmd(null, data).StringData);
                var block = response.ToHistoryList().ToList();
                // The block is added before the end test, so data in the closing reply is kept.
                // Example: blocks A, B, then C whose text contains END give the bytes of A, B and
                // C.
                result.AddRange(block);
                var text = response.Text.ToUpper();
                // ToUpper makes the markers case-insensitive, so "end" or "0xFFFFFFFF" also stop
                // reading; an empty block ends the loop as well.
                if (block.Count == 0 || text.Contains("END") || text.Contains("0XFFFFFFFF"))
                    return result.ToArray();
            }
        }

        public void ReadHistory()
        {
            // Kept in LatestHistoryRowCollection as well as passed to ReadHistoryCompleted; a
            // failure leaves the previous collection in place.
            LatestHistoryRowCollection = _converter.ConvertToHistoryRowCollection(ReadBlocks(_commandManager.ReadHistoryBlock));
            Raise(ReadHistoryCompleted, this, new HistoryRowsEventArgs(LatestHistoryRowCollection));
        }

        public void ClearHistory()
        {
            Check(_commandManager.ClearHistory());
        }

        public void SaveTechnologicalHistory(ITechnologicalHistory history)
        {
            Check(_commandManager.SaveTechnologicalHistory(history));
        }

        public List<ITechnologicalHistory> ReadTechnologicalHistory()
        {
            // Same block loop as the history read, with the technological block request; the
            // result is stored, raised and returned.
            LatestTechnologicalHistoryRowCollection =
                _converter.ConvertToTechnologicalHistoryRowCollection(ReadBlocks(_commandManager.ReadTechnologicalHistoryBlock));
            Raise(ReadTechnologicalHistoryCompleted, this, new TechnologicalHistoryEventArgs(LatestTechnologicalHistoryRowCollection));
            return LatestTechnologicalHistoryRowCollection;
        }

        #endregion История

        #region Спектры

        private ISpectr ToSpectrum(ushort[] data)
        {
            // Stamps the spectrum with the current connection's serial and with the host clock at
            // the moment of reading, not with a time reported by the device.
            var spectrum = _converter.ConvertToSpectrum(data);
            spectrum.SerialNumber = Exchange.CurrentDevice.SerialNumber;
            spectrum.StartTime = DateTime.Now;
            return spectrum;
        }

        public ISpectr ReadSpectrum()
        {
            ushort[] data;
            // Uses Check only, so the reply is not tested for SYNTAX ERR; the reply already comes
            // back as channel counts.
            Check(_commandManager.ReadSpectrum(out data));
            var spectrum = ToSpectrum(data);
            Raise(ReadSpectrumCompleted, this, new DeviceSpectrumEventArgs(spectrum));
            return spectrum;
        }

        public void ReadNeutronSpectrum()
        {
            ushort[] data;
            Check(_commandManager.ReadNeutronSpectrum(out data));
            Raise(ReadNeutronSpectrumCompleted, this, new DeviceSpectrumEventArgs(ToSpectrum(data)));
        }

        public void ClearSpectrum()
        {
            byte[] data;
            // The reply data is discarded; only whether the device answered matters.
            Check(_commandManager.ClearSpectrum(out data));
        }

        #endregion Спектры

        #region Калибровка

        /// <summary>
        /// Набор калибровки заданной длительности: накопление спектра прибора начинается заново,
        /// ход сообщается раз в секунду, по истечении времени калибровка завершается
        /// </summary>
        public void StartCalibration(int minutes)
        {
            // A calibration that is still running is completed as cancelled, with its event,
            // before the new one starts.
            BreakCalibration();
            // Restarts accumulation on the device. If this throws, the previous calibration stays
            // cancelled and no new timer is started.
            ClearSpectrum();
            lock (_calibrationLocker)
            {
                _calibrationBegin = DateTime.Now;
                _calibrationDuration = TimeSpan.FromMinutes(minutes);
                CurrentProgress = 0;
                EstimatedTimeLeft = _calibrationDuration;
                // First tick one second after start, then one every second on a thread-pool
                // thread.
                _calibrationTimer = new Timer(p => OnCalibrationTick(), null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            }
        }

        public void BreakCalibration()
        {
            CompleteCalibration(true);
        }

        private void OnCalibrationTick()
        {
            CalibrationProgressEventArgs progress;
            lock (_calibrationLocker)
            {
                // A tick that was already queued when the timer was disposed ends up here and is
                // dropped.
                if (_calibrationTimer == null)
                    return;
                var passed = DateTime.Now - _calibrationBegin;
                // Clamped so progress stops at 100 and the time left does not go negative on a
                // late tick.
                if (passed > _calibrationDuration)
                    passed = _calibrationDuration;
                // Integer percent from ticks. Example: 5 minutes with 90 s passed gives 90*100/300
                // = 30% and 3:30 left. A zero duration counts as 100 at once instead of dividing
                // by zero.
                CurrentProgress = _calibrationDuration.Ticks == 0 ? 100 : (int)(passed.Ticks * 100 / _calibrationDuration.Ticks);
                EstimatedTimeLeft = _calibrationDuration - passed;
                progress = new CalibrationProgressEventArgs(CurrentProgress, EstimatedTimeLeft, passed);
            }
            // Raised outside the lock. The 100% tick is reported first, then completion raises
            // CalibrationCompleted with userCancel false.
            Raise(ProgressChanged, this, progress);
            if (progress.Percent >= 100)
                CompleteCalibration(false);
        }

        private void CompleteCalibration(bool userCancel)
        {
            CalibrationCompletedEventArgs completed;
            lock (_calibrationLocker)
            {
                // Makes completion happen once: whichever of tick or BreakCalibration takes the
                // lock first disposes the timer, and the other returns without an event.
                if (_calibrationTimer == null)
                    return;
                _calibrationTimer.Dispose();
                _calibrationTimer = null;
                // Duration runs on the host clock up to now, so a cancelled run reports the time
                // actually spent.
                completed = new CalibrationCompletedEventArgs(userCancel, _calibrationBegin, DateTime.Now - _calibrationBegin);
            }
            Raise(CalibrationCompleted, this, completed);
        }

        #endregion Калибровка

        #region ANSI N42

        /// <summary>
        /// Начинает поток данных прибора (Set_DNDO_Inf): заголовок с фоном и порогами, затем запись каждые 250 мс
        /// </summary>
        public void StartReceivingInstrumentData(string serial, string softwareVer)
        {
            // All stream state is reset before the device check, so data from an earlier run is
            // gone even if this call throws.
            _ansiSerial = serial;
            _ansiSoftwareVersion = softwareVer;
            _ansiBegin = DateTime.Now;
            _ansiHeader = null;
            _ansiAlgorithm = null;
            _ansiSpectrums = new List<Spectrum>();
            _ansiGrossCounts = new List<GrossCounts>();
            _ansiAlarms = new List<Alarm>();
            _ansiBroken = false;

            if (Exchange.CurrentDevice == null)
                throw new DeviceNotFoundException();
            // The same SetDNDO command both starts and stops the stream.
            var command = new BinaryDataConverter().ConvertToBinaryData(ParameterId.SetDNDO);
            try
            {
                // The exchange sends the command and starts its reading thread; from then on
                // header and records arrive through the handlers below.
                Exchange.ExchangeDataStream(Exchange.CurrentDevice.SerialNumber, command.Data, command.Timeout);
            }
            catch (Exception ex)
            {
                // Any exchange failure is reported as SendingDeviceException, and only its message
                // is kept.
                throw new SendingDeviceException(ex.Message);
            }
        }

        /// <summary>
        /// Останавливает поток (повторный Set_DNDO_Inf) и отдаёт снятые данные в <see cref="ReceivedInstrumentData"/>
        /// </summary>
        /// <exception cref="SendingDeviceException">поток прервался: прибор пропал</exception>
        public void StopReceivingInstrumentData()
        {
            // Read before stopping: the exchange flag is already false if the reading thread ended
            // on its own or the connection was closed, and _ansiBroken is set when a break was
            // reported.
            var broken = _ansiBroken || !Exchange.ExchangingStream;
            // поток чтения заканчивается здесь: после него записи в файл никто не добавляет
            Exchange.ExchangingStream = false;
            if (broken)
                throw new SendingDeviceException("The data stream from the device broke");

            byte[] answer;
            var command = new BinaryDataConverter().ConvertToBinaryData(ParameterId.SetDNDO);
            // Sent through the ordinary request path after the reading thread has been joined, so
            // its reply is read here and not by the stream handlers.
            Check(_commandManager.DeviceManager.SendData(command, out answer));
            // записи, которые прибор послал до команды остановки, приходят раньше её ответа: ответ ждём не дольше обычного
            var waiting = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                // Frames still carrying LT are data records sent before the stop. They are skipped
                // and not added to the output, and each read gets what is left of one command
                // timeout. Example: timeout 1000 ms, 700 ms spent, so the next read waits at most
                // 300 ms. Past the limit the wait is 0, and the read throws unless a whole frame
                // is already buffered.
                while (ParseFrame(answer).ContainsKey("LT"))
                    answer = Exchange.ReadData(Exchange.CurrentDevice.SerialNumber, System.Math.Max(0, command.Timeout - (int)waiting.ElapsedMilliseconds));
            }
            catch (Exception ex)
            {
                throw new SendingDeviceException(ex.Message);
            }

            // Built only after the stop reply, when the reading thread has ended, so the collected
            // lists no longer change while they are copied.
            Raise(ReceivedInstrumentData, this, new InstrumentDataEventArgs(MakeInstrumentData()));
        }

        private static Dictionary<string, string> ParseFrame(byte[] frame)
        {
            // Turns a raw frame into name/value pairs taken from its reply text; the handlers look
            // up upper-case keys such as LT, N and W_0.
            return new DeviceResponse(new DeviceCmd(null, frame).StringData).ToParameters();
        }

        private void OnReceivedHeader(object sender, DataStreamEventArgs e)
        {
            var parameters = ParseFrame(e.Data);
            var header = new BackgroundHeader();
            // Every property of IBackgroundHeader must be present under its upper-cased name and
            // parse as ushort. A missing or bad value throws on the reading thread, and the
            // exchange treats that as a broken stream.
            foreach (var property in typeof(IBackgroundHeader).GetProperties())
                property.SetValue(header, ushort.Parse(parameters[property.Name.ToUpper()], CultureInfo.InvariantCulture), null);

            _ansiHeader = header;
            // Built from the header's window and threshold values plus the six background windows;
            // records are counted only from this point on.
            _ansiAlgorithm = new Algorithm(header.W_Cs_2l, header.W_Cs_2, header.W_Cs, header.W_Co_60_2l, header.W_Co_60_2,
                header.W_Co_60, header.W_Co_57, header.W_Bax, header.W_Ba8x, header.W_Ba8s, header.W_Ba, header.W_Am,
                header.Porog_N, BackgroundWindows(header));
        }

        private static ushort[] BackgroundWindows(IBackgroundHeader header)
        {
            // The six background window counts, W_0 to W_5 in order; used both by the algorithm
            // and as the background spectrum.
            return new[] { header.W_0, header.W_1, header.W_2, header.W_3, header.W_4, header.W_5 };
        }

        /// <summary>
        /// Запись потока: LT - живое время в мс, W_0..W_5 - счёт окон, N - счёт нейтронов
        /// </summary>
        private void OnReceivedDataStream(object sender, DataStreamEventArgs e)
        {
            var parameters = ParseFrame(e.Data);
            // Frames before the header has been processed, and frames without LT, add nothing.
            if (_ansiAlgorithm == null || !parameters.ContainsKey("LT"))
                return;

            // LT is parsed as whole milliseconds of live time. A missing W_0..W_5 or N key throws
            // and, as with the header, breaks the stream.
            var channelData = new ChannelData(TimeSpan.FromMilliseconds(int.Parse(parameters["LT"], CultureInfo.InvariantCulture)),
                Enumerable.Range(0, 6).Select(i => ushort.Parse(parameters["W_" + i], CultureInfo.InvariantCulture)).ToArray());
            // Number 1 belongs to the background spectrum and gross count built in
            // MakeInstrumentData, so records start at 2. Example: the first record gives
            // gdr-1-spec2 and ndr-1-gross2.
            var number = _ansiSpectrums.Count + 2;
            var spectrum = new Spectrum
            {
                ID = string.Format("{0}-spec{1}", GammaDetector, number),
                DetectorInformationReference = GammaDetector,
                EnergyCalibrationReference = EnergyCalibrationId,
                LiveTimeDuration = XmlConvert.ToString(channelData.LiveTimeDuration),
                ChannelData = channelData.ToString()
            };
            var gross = new GrossCounts
            {
                ID = string.Format("{0}-gross{1}", NeutronDetector, number),
                DetectorInformationReference = NeutronDetector,
                LiveTimeDuration = spectrum.LiveTimeDuration,
                CountData = parameters["N"]
            };
            _ansiSpectrums.Add(spectrum);
            _ansiGrossCounts.Add(gross);

            // Called after adding, so the first argument is the 1-based number of records so far;
            // a returned alarm is kept for AnalysisResults.
            var alarm = _ansiAlgorithm.CheckAlarmForTest(_ansiSpectrums.Count, spectrum, gross);
            if (alarm != null)
                _ansiAlarms.Add(alarm);
        }

        private void OnBrokeReceivingDataStream(object sender, EventArgs e)
        {
            // Only flags the break; the error surfaces when StopReceivingInstrumentData is called.
            _ansiBroken = true;
        }

        /// <summary>
        /// IDs that tie spectra, gross counts and instrument state to their detector, energy
        /// calibration and instrument entries in the output.
        /// </summary>
        private const string GammaDetector = "gdr-1";
        private const string NeutronDetector = "ndr-1";
        private const string EnergyCalibrationId = "EnergyCalibration1";
        private const string InstrumentInformationId = "InstrumentInformation";

        /// <summary>
        /// Фон заголовка - измерение Background (за 60 с), записи - измерение Foreground, тревоги - AnalysisResults
        /// </summary>
        private InstrumentData MakeInstrumentData()
        {
            // Without a header there is no background, algorithm or coefficients to report.
            if (_ansiHeader == null)
                throw new SendingDeviceException("The device sent no data stream header");
            var header = _ansiHeader;

            // Foreground real time assumes one record per 250 ms: 40 records give 10000 ms,
            // written as PT10S. Spectra, gross counts and alarms are copies of the collected
            // lists. The instrument state lists the header's eight K_W coefficients as unit-less
            // doubles, and AnalysisResults is stamped with the build time.
            return new InstrumentData
            {
                Information = new InstrumentInformation
                {
                    ID = InstrumentInformationId,
                    ManufacturerName = "Galraro",
                    Identifier = "SN " + _ansiSerial,
                    ModelName = "PM1703MO-1BT",
                    Class = InstrumentClass.PRD,
                    Version = new[] { new InstrumentVersion { ComponentName = "Software", ComponentVersion = _ansiSoftwareVersion } }
                },
                DetectorsInformation = new[]
                {
                    new DetectorInformation { ID = GammaDetector, Category = DetectorCategory.Gamma, Kind = DetectorKind.CsI },
                    new DetectorInformation { ID = NeutronDetector, Category = DetectorCategory.Neutron, Kind = DetectorKind.LiI }
                },
                EnergyCalibration = new EnergyCalibration
                {
                    ID = EnergyCalibrationId,
                    BoundaryValues = "45 95 96 169 170 474 475 776 777 1379 1380 3000"
                },
                Measurements = new[]
                {
                    new Measurement
                    {
                        // The background measurement is dated 60 s before the stream start and
                        // lasts 60 s, written as the XML duration PT60S.
                        ID = "M-1",
                        Class = MeasurementClass.Background,
                        StartDateTime = _ansiBegin.AddSeconds(-60),
                        RealTimeDuration = "PT60S",
                        Spectrums = new[]
                        {
                            new Spectrum
                            {
                                // Background window counts joined with spaces; for example {10,
                                // 20, 30, 40, 50, 60} gives "10 20 30 40 50 60".
                                ID = GammaDetector + "-spec1",
                                DetectorInformationReference = GammaDetector,
                                EnergyCalibrationReference = EnergyCalibrationId,
                                LiveTimeDuration = "PT60S",
                                ChannelData = string.Join(" ", BackgroundWindows(header))
                            }
                        },
                        GrossCounts = new[]
                        {
                            new GrossCounts
                            {
                                // Neutron background count comes from the header, formatted with
                                // invariant culture.
                                ID = NeutronDetector + "-gross1",
                                DetectorInformationReference = NeutronDetector,
                                LiveTimeDuration = "PT60S",
                                CountData = header.Flt_N.ToString(CultureInfo.InvariantCulture)
                            }
                        }
                    },
                    new Measurement
                    {
                        ID = "M-2",
                        Class = MeasurementClass.Foreground,
                        StartDateTime = _ansiBegin,
                        RealTimeDuration = XmlConvert.ToString(TimeSpan.FromMilliseconds(250 * _ansiSpectrums.Count)),
                        Spectrums = _ansiSpectrums.ToArray(),
                        GrossCounts = _ansiGrossCounts.ToArray(),
                        InstrumentState = new InstrumentState
                        {
                            InstrumentInformationReference = InstrumentInformationId,
                            Characteristics = new InstrumentCharacteristics
                            {
                                Characteristics = new[] { header.K_W_0, header.K_W_1, header.K_W_2, header.K_W_3, header.K_W_4, header.K_W_5, header.K_W_6, header.K_W_7 }
                                    .Select(p => new Characteristic
                                    {
                                        Name = "DER conversion coefficient",
                                        Value = p.ToString(CultureInfo.InvariantCulture),
                                        ValueUnits = "unit-less",
                                        ValueDataClass = ValueDataClass.Double
                                    }).ToArray()
                            }
                        }
                    }
                },
                AnalysisResults = new AnalysisResults
                {
                    StartDateTime = DateTime.Now,
                    AlgorithmVersion = new AnalysisAlgorithmVersion { ComponentName = "Software", ComponentVersion = _ansiSoftwareVersion },
                    Alarms = _ansiAlarms.ToList()
                }
            };
        }

        #endregion ANSI N42
    }
}
