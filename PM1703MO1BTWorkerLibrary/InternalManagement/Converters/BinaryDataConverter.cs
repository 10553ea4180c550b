/*
 * Turns a ParameterId and its arguments into a framed device command. A ValidatorParameter checks
 * the arguments first. Each parameter group is then formatted into command text through
 * DeviceParameters, either as a value set, a value request or a bare command. DeviceCmd wraps that
 * text with the device type, a sequence number and a CRC, and encodes it to bytes. The result
 * comes back as BinaryData with the default timeout, except for the two delete commands, which get
 * 8000.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PM1703MO1BTWorkerLibrary.InternalManagement.Validators;
using PM1703MO1BTWorkerLibrary.TechnologicalHistory;

namespace PM1703MO1BTWorkerLibrary.InternalManagement.Converters
{
    class BinaryDataConverter : IBinaryDataConverter
    {
        /// <summary>
        /// Consulted before any formatting; a failed check stops conversion before anything is
        /// built.
        /// </summary>
        private IValidateParameter _validatorParameter;

        public BinaryDataConverter()
        {
            this._validatorParameter = new ValidatorParameter();
        }

        /// <summary>
        /// Builds a fixed-layout record: one character for the type value, the user name padded or
        /// cut to 8 characters, then at most 17 message characters, with every space turned into an
        /// underscore. E.g. type value 65, user "ann" and message "ok go" give "Aann_____ok_go".
        /// The result is at most 26 characters, and both UserName and Message must be non-null.
        /// </summary>
        private string ConvertTechHistoryToString(ITechnologicalHistory techHistory)
        {
            var convertedData = techHistory.UserName.PadRight(8).Take(8).ToList();
            var tmpData = techHistory.Message.Take(17);
            convertedData.AddRange(tmpData);
            convertedData.Insert(0, Convert.ToChar((byte)techHistory.Type));

            return new string(convertedData.ToArray()).Replace(" ", "_");
        }

        #region IBinaryDataConverter Members

        /// <summary>
        /// paramCollection is read by position and cast straight to the type each parameter
        /// expects, so a wrong type throws InvalidCastException. A boxed int passed where a ushort
        /// is expected also fails to unbox.
        /// </summary>
        public IBinaryData ConvertToBinaryData(ParameterId parameter, params object[] paramCollection)
        {
            IBinaryData commandData = null;
            byte[] dataBinary = null;
            string readyData = string.Empty;
            DeviceCmd cmdBinaryData = null;

            // Failed validation surfaces as NotImplementedException.
            if (!this._validatorParameter.Validate(parameter, paramCollection))
                throw new NotImplementedException();

            switch (parameter)
            {
                case ParameterId.WriteWord:
                    // Address and value each become four uppercase hex digits, e.g. 0x10 and 255
                    // give "0010" and "00FF". The value is appended after the parameter text,
                    // separated by a space.
                    var adrs = ((ushort)paramCollection[0]).ToString("X4");
                    var val = ((ushort)paramCollection[1]).ToString("X4");
                    readyData = string.Format("{0} {1}", DeviceParameters.MakeParameterSet(parameter, adrs), val);
                    cmdBinaryData = new DeviceCmd(null, readyData);
                    dataBinary = cmdBinaryData.BinaryData;
                    break;

                case ParameterId.SetTime:
                    var dt = (DateTime)paramCollection[0];
                    // The date is converted to the device's time form before it is placed in the
                    // parameter set.
                    readyData = DeviceParameters.MakeParameterSet(parameter, DeviceParameters.DateTimeToDeviceTime(dt));
                    cmdBinaryData = new DeviceCmd(null, readyData);
                    dataBinary = cmdBinaryData.BinaryData;
                    break;

                case ParameterId.GammaSpectrum:
                case ParameterId.NeutronSpectrum:
                case ParameterId.SetTemperatureCorrection:
                case ParameterId.SetDeviceWindows:
                case ParameterId.SetDeviceWindowsForTemperatureTables:
                case ParameterId.SetEnergyCalibration:
                case ParameterId.SetSerialNumber:
                case ParameterId.SetGammaChannelThreshold:
                case ParameterId.SetNeutronChannelThreshold:
                case ParameterId.SetNeutronChannelBoundaries:
                case ParameterId.SetSearchThresholdGammaFor09Mode:
                case ParameterId.SetSearchThresholdNeutronFor09Mode:
                    // These parameters pass their first argument through unchanged, and
                    // MakeParameterSet decides how it is rendered.
                    readyData = DeviceParameters.MakeParameterSet(parameter, paramCollection[0]);
                    cmdBinaryData = new DeviceCmd(null, readyData);
                    dataBinary = cmdBinaryData.BinaryData;
                    break;

                case ParameterId.SetDoseThreshold:
                case ParameterId.SetDer1Threshold:
                case ParameterId.SetDer2Threshold:
                case ParameterId.SetBatteryVoltageThreshold:
                    var parameterData = (double)paramCollection[0];
                    // A fresh NumberFormatInfo is culture-independent, and with a dot as decimal
                    // separator the text does not depend on the thread culture; e.g. 1234.5 always
                    // renders as "1234.5".
                    var format = new NumberFormatInfo()
                    {
                        NumberDecimalSeparator = ".",
                        NumberGroupSeparator = string.Empty
                    };
                    var dataStr = parameterData.ToString(format);
                    readyData = DeviceParameters.MakeParameterSet(parameter, dataStr);
                    cmdBinaryData = new DeviceCmd(null, readyData);
                    dataBinary = cmdBinaryData.BinaryData;
                    break;

                case ParameterId.SetSettingsPermissions:
                case ParameterId.SetAlarmSettings:
                    // Flag words are sent as four uppercase hex digits, e.g. 0x0105 becomes
                    // "0105".
                    readyData = DeviceParameters.MakeParameterSet(parameter, ((ushort)paramCollection[0]).ToString("X4"));
                    cmdBinaryData = new DeviceCmd(null, readyData);
                    dataBinary = cmdBinaryData.BinaryData;
                    break;

                case ParameterId.SetHistoryInterval:
                    // Convert.ToUInt16 on a ushort returns the same value, so the interval is
                    // passed on as a number.
                    readyData = DeviceParameters.MakeParameterSet(parameter, Convert.ToUInt16((ushort)paramCollection[0]));
                    cmdBinaryData = new DeviceCmd(null, readyData);
                    dataBinary = cmdBinaryData.BinaryData;
                    break;

                case ParameterId.ReadWord:
                    var parameterValueConvert = ((ushort)paramCollection[0]).ToString("X4");
                    readyData = DeviceParameters.MakeParameterSet(parameter, parameterValueConvert);
                    // Unlike the value-set branches, the text is trimmed before framing.
                    cmdBinaryData = new DeviceCmd(null, readyData.Trim());
                    dataBinary = cmdBinaryData.BinaryData;
                    break;

                case ParameterId.SetCoefficientNGamma:
                case ParameterId.SetCoefficientNNeutron:
                    // The coefficient is scaled by 10 and rounded to the nearest integer, with
                    // ties going to the even neighbour; e.g. 1.25 becomes 12.5 and is sent as 12.
                    // Results that round outside 0 to 65535 throw OverflowException.
                    readyData = DeviceParameters.MakeParameterSet(parameter, Convert.ToUInt16((double)paramCollection[0] * 10));
                    cmdBinaryData = new DeviceCmd(null, readyData);
                    dataBinary = cmdBinaryData.BinaryData;
                    break;

                case ParameterId.Id:
                case ParameterId.StartReadHistory:
                case ParameterId.ContinueReadHistory:
                case ParameterId.ResetDose:
                case ParameterId.DetectorInfo:
                case ParameterId.ClearSpectrum:
                case ParameterId.StartTechnologicalReadHistory:
                case ParameterId.ContinueTechnologicalReadHistory:
                case ParameterId.SetDNDO:
                    // Argument-free commands: only the command text is framed.
                    readyData = DeviceParameters.MakeCommand(parameter);
                    cmdBinaryData = new DeviceCmd(null, readyData);
                    dataBinary = cmdBinaryData.BinaryData;
                    break;

                case ParameterId.Time:
                case ParameterId.Temperature:

                case ParameterId.TemperatureCorrection:
                case ParameterId.DeviceWindows:
                case ParameterId.DeviceWindowsForTemperatureTables:
                case ParameterId.EnergyCalibration:
                case ParameterId.SettingsPermissions:
                case ParameterId.CoefficientNGamma:
                case ParameterId.CoefficientNNeutron:
                case ParameterId.AlarmSettings:
                case ParameterId.HistoryInterval:
                case ParameterId.Der1Threshold:
                case ParameterId.Der2Threshold:
                case ParameterId.Der1ThresholdRange:
                case ParameterId.Der2ThresholdRange:
                case ParameterId.BatteryVoltage:
                case ParameterId.BatteryVoltageThreshold:
                case ParameterId.DetectorThreshold:
                case ParameterId.DoseThreshold:
                case ParameterId.TemperatureTable:
                case ParameterId.GammaChannelThreshold:
                case ParameterId.NeutronChannelThreshold:
                case ParameterId.NeutronChannelBoundaries:
                case ParameterId.SearchThresholdGammaFor09Mode:
                case ParameterId.SearchThresholdNeutronFor09Mode:
                    // Read requests need no argument; the request text is trimmed and then framed.
                    readyData = DeviceParameters.MakeParameterRequest(parameter);
                    cmdBinaryData = new DeviceCmd(null, readyData.Trim());
                    dataBinary = cmdBinaryData.BinaryData;
                    break;

                case ParameterId.DeleteHistory:
                case ParameterId.DeleteTemperatureTable:
                    readyData = DeviceParameters.MakeCommand(parameter);
                    cmdBinaryData = new DeviceCmd(null, readyData);
                    dataBinary = cmdBinaryData.BinaryData;
                    // Deletions return early with a timeout of 8000 instead of the default of 1000
                    // used at the end.
                    return new BinaryData(dataBinary, parameter, 8000);

                case ParameterId.SaveTechnologicalHistory:
                    // The technological-history record built above is attached with the
                    // tab-separated form of the parameter set.
                    var tmpData = this.ConvertTechHistoryToString((ITechnologicalHistory)paramCollection[0]);
                    readyData = DeviceParameters.MakeParameterSetWithTab(parameter, tmpData);
                    cmdBinaryData = new DeviceCmd(null, readyData);
                    dataBinary = cmdBinaryData.BinaryData;
                    break;

                // Unlisted parameters leave dataBinary null, so the result's Data is null and its
                // ToString reports "Data is empty".
                default:

                    break;
            }

            // Every branch that breaks out of the switch gets the default timeout.
            commandData = new BinaryData(dataBinary, parameter);

            return commandData;
        }

        #endregion
    }
}
