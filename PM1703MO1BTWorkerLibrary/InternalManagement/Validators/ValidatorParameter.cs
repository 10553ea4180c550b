/*
 * Checks, before a request is sent, that the argument array matches what each ParameterId expects.
 * Read-style requests take no arguments, setters take exactly one value of one exact type, and
 * WriteWord takes two ushort values. Validate returns false when the count or a type is wrong. It
 * throws NotImplementedException for any ParameterId not listed in the switch, so each new
 * ParameterId needs a case here.
 */
using System.Linq;

namespace PM1703MO1BTWorkerLibrary.InternalManagement.Validators
{
    internal class ValidatorParameter : IValidateParameter
    {
        #region Implementation of IValidateParameter

        /// <summary>
        /// Returns true only when both the argument count and the runtime type of each argument
        /// match the case. A null paramCollection makes Count() throw ArgumentNullException.
        /// </summary>
        public bool Validate(ParameterId parameter, object[] paramCollection)
        {
            var paramCount = paramCollection.Count();
            switch (parameter)
            {

                case ParameterId.Id:
                case ParameterId.DeleteHistory:
                case ParameterId.StartReadHistory:
                case ParameterId.ContinueReadHistory:
                case ParameterId.ResetDose:
                case ParameterId.Tabt:
                case ParameterId.ClearTabt:
                case ParameterId.Time:
                case ParameterId.Temperature:
                case ParameterId.TemperatureCorrection:
                case ParameterId.DeviceWindows:
                case ParameterId.DeviceWindowsForTemperatureTables:
                case ParameterId.EnergyCalibration:
                case ParameterId.SettingsPermissions:
                case ParameterId.CoefficientNGamma:
                case ParameterId.CoefficientNNeutron:
                case ParameterId.CoefficientDer:
                case ParameterId.AlarmSettings:
                case ParameterId.HistoryInterval:
                case ParameterId.Der1Threshold:
                case ParameterId.Der2Threshold:
                case ParameterId.Der1ThresholdRange:
                case ParameterId.Der2ThresholdRange:
                case ParameterId.BatteryVoltage:
                case ParameterId.BatteryVoltageThreshold:
                case ParameterId.DetectorInfo:
                case ParameterId.DetectorThreshold:
                case ParameterId.DoseThreshold:
                case ParameterId.TemperatureTable:
                case ParameterId.DeleteTemperatureTable:
                case ParameterId.GammaChannelThreshold:
                case ParameterId.NeutronChannelThreshold:
                case ParameterId.NeutronChannelBoundaries:
                case ParameterId.SearchThresholdGammaFor09Mode:
                case ParameterId.SearchThresholdNeutronFor09Mode:
                case ParameterId.ClearSpectrum:
                case ParameterId.StartTechnologicalReadHistory:
                case ParameterId.ContinueTechnologicalReadHistory:
                case ParameterId.SetDNDO:
                    // These requests carry no arguments, so any non-empty array is rejected, even
                    // one holding only null.
                    return paramCount == 0;

                case ParameterId.SetSerialNumber:
                    // A null element fails the is test, so a null serial number is rejected.
                    return paramCount == 1 && paramCollection[0] is string;

                case ParameterId.SetTime:
                    return paramCount == 1 && paramCollection[0] is System.DateTime;

                case ParameterId.ReadWord:
                case ParameterId.GammaSpectrum:
                case ParameterId.NeutronSpectrum:
                case ParameterId.SetTemperatureCorrection:
                case ParameterId.SetHistoryInterval:
                case ParameterId.SetGammaChannelThreshold:
                case ParameterId.SetNeutronChannelThreshold:
                case ParameterId.SetSearchThresholdGammaFor09Mode:
                case ParameterId.SetSearchThresholdNeutronFor09Mode:
                    // The is test matches the boxed type exactly. Passing the literal 5 boxes an
                    // int and returns false, so callers must pass (ushort)5.
                    return paramCount == 1 && paramCollection[0] is ushort;

                case ParameterId.WriteWord:
                    // Exactly two entries are required and both must be ushort; one or three
                    // arguments are rejected.
                    return paramCount == 2 && paramCollection[0] is ushort
                           && paramCollection[1] is ushort;

                case ParameterId.SetDoseThreshold:
                case ParameterId.SetCoefficientNGamma:
                case ParameterId.SetCoefficientNNeutron:
                case ParameterId.SetDer1Threshold:
                case ParameterId.SetDer2Threshold:
                case ParameterId.SetBatteryVoltageThreshold:
                    // A boxed float or int is not a double here, so 1.5f fails while 1.5 passes.
                    return paramCount == 1 && paramCollection[0] is double;

                case ParameterId.SetSettingsPermissions:
                    return paramCount == 1 && paramCollection[0] is SettingsPermissions;

                case ParameterId.SetDeviceWindows:
                case ParameterId.SetEnergyCalibration:
                    // Both setters accept the same list type. An instance of a class deriving from
                    // List<DeviceWindow> also passes.
                    return paramCount == 1 && paramCollection[0] is System.Collections.Generic.List<DeviceWindow>;

                case ParameterId.SetAlarmSettings:
                    return paramCount == 1 && paramCollection[0] is AlarmSettings;

                case ParameterId.SetDeviceWindowsForTemperatureTables:
                    return paramCount == 1 && paramCollection[0] is System.Collections.Generic.List<TemperatureWindow>;

                case ParameterId.SetNeutronChannelBoundaries:
                    return paramCount == 1 && paramCollection[0] is WindowRange;

                case ParameterId.SaveTechnologicalHistory:
                    return paramCount == 1 && paramCollection[0] is TechnologicalHistory.ITechnologicalHistory;

                default:
                    // Unlisted identifiers throw instead of returning false, so a missing case
                    // reaches the caller as an exception rather than as invalid arguments.
                    throw new System.NotImplementedException();
            }
        }

        #endregion
    }
}
