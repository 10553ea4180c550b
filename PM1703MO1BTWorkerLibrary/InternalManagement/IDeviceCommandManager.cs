/*
 * Declares an internal, disposable command layer over the IDeviceManager exposed by DeviceManager.
 * It has one getter per device parameter and setters for most of them, plus word access by
 * address, history and spectrum reads, and clears. Every method returns a bool success flag.
 * Getters pass their value through an out parameter, mostly as a raw byte array for the caller to
 * decode. Setters take typed values such as double, ushort or collections.
 */
using System;
using System.Collections.Generic;
using PM1703MO1BTWorkerLibrary.TechnologicalHistory;

namespace PM1703MO1BTWorkerLibrary.InternalManagement
{
    internal interface IDeviceCommandManager : IDisposable
    {
        IDeviceManager DeviceManager { get; }

        #region Methods

        /// <summary>
        /// C# requires an out argument to be assigned even when the call returns false, so callers
        /// must check the bool before reading data.
        /// </summary>
        bool GetHardwareVersion(out byte[] data);

        bool GetSerialNumber(out byte[] data);

        bool GetDeviceTime(out byte[] data);

        bool GetTemperature(out byte[] data);

        bool GetTemperatureCorrection(out byte[] data);

        bool GetSettingsPermissions(out byte[] data);

        bool GetDeviceWindows(out byte[] data);

        bool GetEnergyCalibration(out byte[] data);

        bool GetCoefficientNGamma(out byte[] data);

        bool GetCoefficientNNeutron(out byte[] data);

        /// <summary>
        /// Reads verification dates as ushort words, while SetVerificationDates takes a
        /// VerificationDateCollection.
        /// </summary>
        bool GetVerificationDates(out ushort[] data);

        bool GetAlarmSettings(out byte[] data);

        bool GetHistoryInterval(out byte[] data);

        /// <summary>
        /// Dose threshold is read as bytes but written as a double through SetDoseThreshold.
        /// </summary>
        bool GetDoseThreshold(out byte[] data);

        bool GetDer1Threshold(out byte[] data);

        bool GetDer2Threshold(out byte[] data);

        /// <summary>
        /// Neither range getter has a setter, matching the read-only ranges in IDeviceData.
        /// </summary>
        bool GetDer1ThresholdRange(out byte[] data);

        bool GetDer2ThresholdRange(out byte[] data);

        /// <summary>
        /// Battery voltage has no setter, while its threshold has one.
        /// </summary>
        bool GetBatteryVoltage(out byte[] data);

        bool GetBatteryVoltageThreshold(out byte[] data);

        bool GetGammaChannelThreshold(out byte[] data);

        bool GetNeutronChannelThreshold(out byte[] data);

        bool GetNeutronChannelBoundaries(out byte[] data);

        bool GetSearchThresholdGammaFor09Mode(out byte[] data);

        bool GetSearchThresholdNeutronFor09Mode(out byte[] data);

        bool GetTemperatureTable(out byte[] data);

        bool GetDeviceWindowsTemperatureTables(out byte[] data);

        bool GetDetectorInfo(out byte[] data);

        bool GetGammaDetectorThreshold(out byte[] data);

        /// <summary>
        /// Unlike most getters, these two yield typed values: a ushort and a float, the same types
        /// SetThresholdOffset and SetCoefficientDer take.
        /// </summary>
        bool GetThresholdOffset(out ushort data);

        bool GetCoefficientDer(out float data);

        #region Set

        bool SetTemperatureCorrection(ushort data);

        bool SetDeviceTime(DateTime dt);
        
        /// <summary>
        /// Takes List&lt;DeviceWindow&gt;, while IDeviceData holds DeviceWindowCollection.
        /// SetEnergyCalibration uses the same list type.
        /// </summary>
        bool SetDeviceWindows(List<DeviceWindow> data);

        bool SetEnergyCalibration(List<DeviceWindow> data);

        bool SetSerialNumber(string data);

        bool SetSettingsPermissions(SettingsPermissions data);

        bool SetCoefficientNGamma(double data);

        bool SetCoefficientNNeutron(double data);

        bool SetVerificationDates(VerificationDateCollection data);

        bool SetAlarmSettings(AlarmSettings data);

        bool SetHistoryInterval(ushort data);

        bool SetDoseThreshold(double data);

        bool SetDer1Threshold(double data);

        bool SetDer2Threshold(double data);

        bool SetBatteryVoltageThreshold(double data);

        /// <summary>
        /// Writes a list of TemperatureWindow, while GetDeviceWindowsTemperatureTables reads the
        /// tables as raw bytes.
        /// </summary>
        bool SetDeviceWindowsTemperatureTables(List<TemperatureWindow> data);

        bool SetThresholdOffset(ushort data);

        bool SetCoefficientDer(float data);

        bool SetGammaChannelThreshold(ushort data);

        bool SetNeutronChannelThreshold(ushort data);

        /// <summary>
        /// Takes the IWindowRange interface rather than the WindowRange type that IDeviceData uses.
        /// </summary>
        bool SetNeutronChannelBoundaries(IWindowRange data);

        bool SetSearchThresholdGammaFor09Mode(ushort data);

        bool SetSearchThresholdNeutronFor09Mode(double data);

        #endregion Set

        /// <summary>
        /// Word access by address. IDeviceWorker declares the same pair but returns the value
        /// directly.
        /// </summary>
        bool ReadValueByAddress(ushort address, out ushort val);

        bool WriteValueByAddress(ushort address, ushort val);

        /// <summary>
        /// fromBegin defaults to true, so leaving it out is the same as passing true.
        /// ReadTechnologicalHistoryBlock has the same parameter.
        /// </summary>
        bool ReadHistoryBlock(out byte[] data, bool fromBegin = true);

        bool ClearHistory();

        /// <summary>
        /// Both spectrum reads give ushort arrays rather than bytes.
        /// </summary>
        bool ReadSpectrum(out ushort[] data);

        bool ReadNeutronSpectrum(out ushort[] data); 

        bool ClearTemperatureTable();

        /// <summary>
        /// Unlike ClearHistory and ClearTemperatureTable, this clear also passes back bytes through
        /// an out parameter.
        /// </summary>
        bool ClearSpectrum(out byte[] data);

        bool ResetDe();

        bool SaveTechnologicalHistory(ITechnologicalHistory data);

        bool ReadTechnologicalHistoryBlock(out byte[] data, bool fromBegin = true);
        #endregion Methods
    }
}
