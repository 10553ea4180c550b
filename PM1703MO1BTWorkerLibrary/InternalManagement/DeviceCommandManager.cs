/*
 * Builds request commands for a connected device and sends them, one method per device parameter
 * or action. Most methods follow one path: write a log entry, pick a ParameterId, encode it (with
 * any argument) through the binary data converter, and pass the bytes to DeviceManager.SendData,
 * whose bool result is returned. Some values are not reached by a ParameterId but by 16-bit words
 * at fixed addresses, through the private word read and write helpers. Spectra are read in several
 * blocks and parsed from the text of each response. The DeviceManager, converter and logger are
 * created or fetched in the constructor and kept for the object's life.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using PM1703MO1BTWorkerLibrary.Exceptions;
using PM1703MO1BTWorkerLibrary.Extensions;
using PM1703MO1BTWorkerLibrary.InternalManagement.Converters;
using PM1703MO1BTWorkerLibrary.InternalManagement.Logger;
using PM1703MO1BTWorkerLibrary.TechnologicalHistory;

namespace PM1703MO1BTWorkerLibrary.InternalManagement
{
    /// <summary>
    /// Exposes each device request as a method that returns true only when the send (and, for word
    /// reads, the parsing) succeeds. Getters that return byte arrays hand back the raw response
    /// undecoded, so callers must parse it.
    /// </summary>
    internal class DeviceCommandManager : IDeviceCommandManager, IDisposable
    {
        /// <summary>
        /// Set only in the constructor. Every request in this class goes through it, and Dispose
        /// releases it.
        /// </summary>
        public IDeviceManager DeviceManager { get; private set; }

        /// <summary>
        /// Creates its own converter and DeviceManager, so each instance owns its own device
        /// connection object, but logs through the shared GeneralLogger instance.
        /// </summary>
        public DeviceCommandManager()
        {
            this._binaryDataConverter = new BinaryDataConverter();
            this._methodLogger = GeneralLogger.Instance;

            this.DeviceManager = new DeviceManager();
        }

        /// <summary>
        /// All the byte-array getters use the same three steps: log, encode the request for one
        /// ParameterId with no argument, and send it. The out data is whatever SendData produced,
        /// even when it returns false.
        /// </summary>
        public bool GetTemperature(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.Temperature;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetTemperatureCorrection(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.TemperatureCorrection;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetSettingsPermissions(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SettingsPermissions;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        /// <summary>
        /// Returns the words read from address 96 as an array, or null data and false if any single
        /// word read fails. No partial result is returned.
        /// </summary>
        public bool GetVerificationDates(out ushort[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());
            // Eight words at 96, 98, …, 110. This matches SetVerificationDates, which writes two
            // words per date from the same address, so four dates fill these eight words.
            List<ushort> words = ReadWordsByAddress(96, 8);
            if (words != null)
            {
                data = words.ToArray();
                return true;
            }
            else
            {
                data = null;
                return false;
            }
        }

        public bool GetAlarmSettings(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.AlarmSettings;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetHistoryInterval(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.HistoryInterval;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetDoseThreshold(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.DoseThreshold;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetDer1Threshold(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.Der1Threshold;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetDer2Threshold(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.Der2Threshold;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetDer1ThresholdRange(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.Der1ThresholdRange;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetDer2ThresholdRange(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.Der2ThresholdRange;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetBatteryVoltage(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.BatteryVoltage;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetBatteryVoltageThreshold(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.BatteryVoltageThreshold;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetGammaChannelThreshold(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.GammaChannelThreshold;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetNeutronChannelThreshold(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.NeutronChannelThreshold;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetNeutronChannelBoundaries(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.NeutronChannelBoundaries;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetSearchThresholdGammaFor09Mode(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SearchThresholdGammaFor09Mode;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetSearchThresholdNeutronFor09Mode(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SearchThresholdNeutronFor09Mode;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetTemperatureTable(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.TemperatureTable;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetDeviceWindowsTemperatureTables(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.DeviceWindowsForTemperatureTables;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetDetectorInfo(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.DetectorInfo;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetGammaDetectorThreshold(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.DetectorThreshold;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        /// <summary>
        /// Address 0 is read as one raw word, with no scaling. SetThresholdOffset writes the same
        /// address.
        /// </summary>
        public bool GetThresholdOffset(out ushort data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            return ReadWordByAddress(0, out data);
        }

        /// <summary>
        /// Setters send the encoded value and discard the device's response bytes. The result only
        /// says whether SendData succeeded, not what the device answered.
        /// </summary>
        public bool SetTemperatureCorrection(ushort data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetTemperatureCorrection;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        public bool SetDeviceTime(DateTime dt)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetTime;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, dt);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        /// <summary>
        /// SetEnergyCalibration takes the same List&lt;DeviceWindow&gt; type, so the ParameterId
        /// alone decides which device setting the list goes to.
        /// </summary>
        public bool SetDeviceWindows(List<DeviceWindow> data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetDeviceWindows;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        public bool SetEnergyCalibration(List<DeviceWindow> data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetEnergyCalibration;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        public bool SetSerialNumber(string data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetSerialNumber;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        public bool SetSettingsPermissions(SettingsPermissions data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetSettingsPermissions;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        public bool SetCoefficientNGamma(double data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetCoefficientNGamma;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        public bool SetCoefficientNNeutron(double data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetCoefficientNNeutron;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        /// <summary>
        /// Writes the dates as 16-bit words, starting at address 96 and going through the word
        /// helpers rather than a ParameterId command. Each date gives two words in collection
        /// order. An empty collection makes WriteWordsByAddress throw ArgumentOutOfRangeException,
        /// and a failed word stops the write with earlier words already stored.
        /// </summary>
        public bool SetVerificationDates(VerificationDateCollection data)
        {
            List<ushort> wordCollection = new List<ushort>();

            // Each date is first turned into the device's numeric time by
            // DeviceParameters.DateTimeToDeviceTime, then split into two words that are appended
            // in order to wordCollection.
            data.Select(DeviceParameters.DateTimeToDeviceTime)
                .Select(p =>
                {
                    // The first two bytes of the value's machine-order bytes become the first word
                    // and the next two become the second. On a little-endian host the low half is
                    // written to the lower address.
                    var intBytes = BitConverter.GetBytes(p);
                    ushort wordLeft = BitConverter.ToUInt16(
                        intBytes.Take(2).ToArray(),
                        0);

                    ushort wordRight = BitConverter.ToUInt16(
                        intBytes.Skip(2).Take(2).ToArray(),
                        0);
                    return new[] { wordLeft, wordRight };
                })
                .ToList()
                .ForEach(p => wordCollection.AddRange(p));

            return WriteWordsByAddress(96, wordCollection);
        }

        public bool SetAlarmSettings(AlarmSettings data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetAlarmSettings;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        public bool SetHistoryInterval(ushort data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetHistoryInterval;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        public bool SetDoseThreshold(double data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetDoseThreshold;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        public bool SetDer1Threshold(double data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetDer1Threshold;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        public bool SetDer2Threshold(double data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetDer2Threshold;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        public bool SetBatteryVoltageThreshold(double data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetBatteryVoltageThreshold;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        public bool SetDeviceWindowsTemperatureTables(List<TemperatureWindow> data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetDeviceWindowsForTemperatureTables;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        /// <summary>
        /// Writes address 0, the same word GetThresholdOffset reads. The value goes to the device
        /// as given.
        /// </summary>
        public bool SetThresholdOffset(ushort data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            return WriteWordByAddress(0, data);
        }

        /// <summary>
        /// Stores a float as two 16-bit words: bytes 0–1 of its machine-order representation go to
        /// address 16 and bytes 2–3 to address 18. GetCoefficientDer reassembles them in the same
        /// order.
        /// </summary>
        public bool SetCoefficientDer(float data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ushort wordLo, wordHi;

            byte[] intBytes = BitConverter.GetBytes(data);
            wordLo = BitConverter.ToUInt16(intBytes, 0);
            wordHi = BitConverter.ToUInt16(intBytes, 2);
            // The && stops after a failed low-word write, so the high word at 18 is not sent in
            // that case and the method returns false.
            return WriteWordByAddress(16, wordLo) && WriteWordByAddress(18, wordHi);
        }

        public bool SetGammaChannelThreshold(ushort data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetGammaChannelThreshold;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        public bool SetNeutronChannelThreshold(ushort data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetNeutronChannelThreshold;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        public bool SetNeutronChannelBoundaries(IWindowRange data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetNeutronChannelBoundaries;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        public bool SetSearchThresholdGammaFor09Mode(ushort data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetSearchThresholdGammaFor09Mode;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, data);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        /// <summary>
        /// Unlike the other double setters, this one does not pass the double to the converter. It
        /// scales the value with the Multiply extension using factor 10 and casts the result to
        /// ushort before encoding.
        /// </summary>
        public bool SetSearchThresholdNeutronFor09Mode(double data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SetSearchThresholdNeutronFor09Mode;
            // The ushort cast drops any fraction left after scaling. A result outside 0–65535 is
            // not checked here before the cast.
            var cmd = _binaryDataConverter.ConvertToBinaryData(id,
                ((ushort)(data.Multiply(10))));
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        /// <summary>
        /// Sends the same Id request as GetSerialNumber, so both methods return the same raw
        /// response. Callers must pick out the part they need.
        /// </summary>
        public bool GetHardwareVersion(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.Id;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetSerialNumber(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.Id;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetDeviceTime(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.Time;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        /// <summary>
        /// Public wrappers around the private word helpers that add a log entry. The address and
        /// value go to the device unchanged.
        /// </summary>
        public bool ReadValueByAddress(ushort address, out ushort val)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            return ReadWordByAddress(address, out val);
        }

        public bool WriteValueByAddress(ushort address, ushort val)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            return WriteWordByAddress(address, val);
        }

        public bool GetDeviceWindows(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.DeviceWindows;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetEnergyCalibration(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.EnergyCalibration;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetCoefficientNGamma(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.CoefficientNGamma;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool GetCoefficientNNeutron(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.CoefficientNNeutron;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        /// <summary>
        /// Reads the two words at 16 and 18 and rebuilds the float written by SetCoefficientDer.
        /// The low word fills bytes 0–1 and the high word fills bytes 2–3.
        /// </summary>
        public bool GetCoefficientDer(out float data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ushort valLo, valHi;
            // The single & makes both reads run even if the first fails. A failed read leaves its
            // word at 0, so data is still assembled, and callers must check the result before
            // using it.
            var result = ReadWordByAddress(16, out valLo) & ReadWordByAddress(18, out valHi);
            byte[] intBytes = new byte[4];
            Array.Copy(BitConverter.GetBytes(valLo), 0, intBytes, 0, 2);
            Array.Copy(BitConverter.GetBytes(valHi), 0, intBytes, 2, 2);
            // Each ushort gives two machine-order bytes, so on a little-endian host the four bytes
            // match what BitConverter.GetBytes(float) produced in SetCoefficientDer.
            data = BitConverter.ToSingle(intBytes, 0);
            return result;
        }


        /// <summary>
        /// fromBegin picks StartReadHistory and false picks ContinueReadHistory. The class keeps no
        /// read position of its own, so the caller decides which request is sent on each call.
        /// </summary>
        public bool ReadHistoryBlock(out byte[] data, bool fromBegin = true)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = fromBegin ? ParameterId.StartReadHistory :
                ParameterId.ContinueReadHistory;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        /// <summary>
        /// Reads the gamma spectrum in SpectrBlockCount requests and joins every parsed value into
        /// one array in block order. A failed send returns false with null data and drops the
        /// blocks already read. A response item that is not a decimal number throws
        /// ErrorReadingSpectrumException instead of returning false.
        /// </summary>
        public bool ReadSpectrum(out ushort[] data)
        {
            var list = new List<ushort>();

            // The block index 0–7 is passed to the converter as the argument of each GammaSpectrum
            // request.
            for (ushort block = 0; block < SpectrBlockCount; block++)
            {
                ParameterId id = ParameterId.GammaSpectrum;
                var cmd = _binaryDataConverter.ConvertToBinaryData(
                    id,
                    block);

                byte[] response = null;
                if (!DeviceManager.SendData(cmd, out response))
                {
                    data = null;
                    return false;
                }

                // The raw response bytes are wrapped in a DeviceCmd with no parameter, its
                // StringData is split by DeviceResponse, and each piece from ToMultidataList is
                // handled on its own.
                var devResponse = new DeviceResponse(new DeviceCmd(null, response).StringData);
                foreach (var br in devResponse.ToMultidataList())
                {

                    // Pieces that contain the GammaSpectrum text from
                    // DeviceParameters.ParametersList are skipped. Only the remaining pieces are
                    // treated as counts.
                    if (!br.Contains(DeviceParameters.ParametersList[ParameterId.GammaSpectrum]))
                    {
                        try
                        {
                            // Parsed as plain decimal with ushort.Parse, unlike the hex parsing in
                            // ReadWordByAddress.
                            list.Add(ushort.Parse(br));
                        }
                        catch (Exception)
                        {
                            // Any parse failure, including overflow above 65535 or non-numeric
                            // text, is turned into ErrorReadingSpectrumException. Values read so
                            // far are lost.
                            throw new ErrorReadingSpectrumException();
                        }
                    }
                }
            }

            // The array length depends on how many pieces each block's response holds. It is not
            // checked against a fixed channel count.
            data = list.ToArray();

            return true;
        }

        /// <summary>
        /// Same block loop, filtering and error handling as ReadSpectrum, but uses the
        /// NeutronSpectrum request and skips pieces containing the NeutronSpectrum text.
        /// </summary>
        public bool ReadNeutronSpectrum(out ushort[] data)
        {
            var list = new List<ushort>();

            for (ushort block = 0; block < SpectrBlockCount; block++)
            {
                ParameterId id = ParameterId.NeutronSpectrum;
                var cmd = _binaryDataConverter.ConvertToBinaryData(
                    id, block);

                byte[] response;
                if (!DeviceManager.SendData(cmd, out response))
                {
                    data = null;
                    return false;
                }

                var devResponse = new DeviceResponse(new DeviceCmd(null, response).StringData);
                foreach (var br in devResponse.ToMultidataList())
                {

                    if (!br.Contains(DeviceParameters.ParametersList[ParameterId.NeutronSpectrum]))
                    {
                        try
                        {
                            list.Add(ushort.Parse(br));
                        }
                        catch (Exception)
                        {
                            throw new ErrorReadingSpectrumException();
                        }
                    }
                }
            }

            data = list.ToArray();

            return true;
        }

        public bool ClearTemperatureTable()
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.DeleteTemperatureTable;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        /// <summary>
        /// Unlike ClearTemperatureTable and ClearHistory, this returns the device's response bytes
        /// to the caller instead of discarding them.
        /// </summary>
        public bool ClearSpectrum(out byte[] data)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.ClearSpectrum;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        /// <summary>
        /// Sends the ResetDose request with no argument and discards the response.
        /// </summary>
        public bool ResetDe()
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.ResetDose;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        /// <summary>
        /// The whole history object is handed to the converter to encode into one
        /// SaveTechnologicalHistory command. Only the send result is returned.
        /// </summary>
        public bool SaveTechnologicalHistory(ITechnologicalHistory hist)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.SaveTechnologicalHistory;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, hist);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        /// <summary>
        /// Same start-or-continue choice as ReadHistoryBlock, using the technological history
        /// request pair.
        /// </summary>
        public bool ReadTechnologicalHistoryBlock(out byte[] data, bool fromBegin = true)
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = fromBegin ? ParameterId.StartTechnologicalReadHistory
                : ParameterId.ContinueTechnologicalReadHistory;

            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            return DeviceManager.SendData(cmd, out data);
        }

        public bool ClearHistory()
        {
            _methodLogger.WriteLog(MethodBase.GetCurrentMethod());

            ParameterId id = ParameterId.DeleteHistory;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        /// <summary>
        /// Releases the DeviceManager created in the constructor. Requests made after this go to a
        /// disposed manager.
        /// </summary>
        public void Dispose()
        {
            DeviceManager.Dispose();
        }

        private const int LenSpectr = 1024;
        /// <summary>
        /// Number of block requests each spectrum read makes. Block indexes run from 0 to 7.
        /// </summary>
        private const ushort SpectrBlockCount = 8;

        private readonly IBinaryDataConverter _binaryDataConverter;
        private readonly IMethodLogger _methodLogger;

        private bool _historyEnd;

        /// <summary>
        /// Sends a ReadWord request for one address and parses the last piece of the response as a
        /// hexadecimal word. It returns false when the send fails or the parse throws.
        /// </summary>
        private bool ReadWordByAddress(ushort address, out ushort val)
        {
            // Set before anything else so the out value is assigned on every path. Callers see 0
            // after any failure.
            val = 0;

            ParameterId id = ParameterId.ReadWord;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, address);
            byte[] respData;
            if (!DeviceManager.SendData(cmd, out respData))
                return false;

            try
            {
                var devResp = new DeviceResponse(new DeviceCmd(null, respData).StringData);
                // Only the last piece is used, and earlier pieces are ignored. An empty list gives
                // null here, Parse then throws, and the catch turns that into false.
                string word = devResp.ToMultidataList().LastOrDefault();
                // Parsed as hex, so a piece "1A2B" becomes 0x1A2B = 6699. A value above FFFF or
                // any non-hex text returns false.
                val = ushort.Parse(word, NumberStyles.HexNumber);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends a WriteWord request holding both the address and the value. Success means only
        /// that SendData returned true, because the response bytes are discarded.
        /// </summary>
        private bool WriteWordByAddress(ushort address, ushort val)
        {
            ParameterId id = ParameterId.WriteWord;
            var cmd = _binaryDataConverter.ConvertToBinaryData(id, address, val);
            byte[] respData;
            return DeviceManager.SendData(cmd, out respData);
        }

        /// <summary>
        /// Reads wordsCount consecutive words starting at address and returns them in order, or
        /// null as soon as one read fails. Values read before the failure are discarded.
        /// </summary>
        private List<ushort> ReadWordsByAddress(ushort address,
            int wordsCount = 1)
        {
            // A count of zero or less is rejected with an exception instead of returning an empty
            // list.
            if (wordsCount < 1)
                throw new ArgumentOutOfRangeException();

            List<ushort> values = new List<ushort>();

            for (int i = 0; i < wordsCount; i++)
            {
                // Words are two address units apart, so address 96 with 8 words reads 96, 98, …,
                // 110. The ushort cast wraps around if address + i * 2 passes 65535.
                ushort wordAddress = (ushort)(address + i * 2);
                ushort val;

                if (!ReadWordByAddress(wordAddress, out val))
                    return null;

                values.Add(val);
            }

            return values;
        }

        /// <summary>
        /// Writes the list to consecutive word addresses, two units apart, starting at address. It
        /// stops at the first failed write and returns false, leaving the earlier words already
        /// written on the device.
        /// </summary>
        private bool WriteWordsByAddress(ushort address, List<ushort> values)
        {
            // An empty list throws ArgumentOutOfRangeException, and a null list fails on
            // values.Count with NullReferenceException.
            if (values.Count < 1)
                throw new ArgumentOutOfRangeException();

            for (int i = 0; i < values.Count; i++)
            {
                // Uses the same address stepping and ushort wrap-around as ReadWordsByAddress, so
                // a list written here can be read back with the same start address and count.
                ushort wordAddress = (ushort)(address + i * 2);

                if (!WriteWordByAddress(wordAddress, values[i]))
                    return false;
            }

            return true;
        }
    }
}
