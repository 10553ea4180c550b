using System;
using System.Collections.Generic;
using PM1703MO1BTWorkerLibrary.History;
using PM1703MO1BTWorkerLibrary.Spectr;
using PM1703MO1BTWorkerLibrary.TechnologicalHistory;

namespace PM1703MO1BTWorkerLibrary.InternalManagement.Converters
{
    /// <summary>
    /// Turns raw device replies into typed values. Most methods take the reply bytes from the
    /// DeviceCommandManager getters. The spectrum and verification-date methods take 16-bit words
    /// instead, because that is what ReadSpectrum, ReadNeutronSpectrum and GetVerificationDates
    /// produce. GetHardwareVersion and GetSerialNumber send the same request, so
    /// ConvertToHardwareVersion and ConvertToSerialNumber both receive the same reply and read
    /// different fields of it.
    /// </summary>
    internal interface IDeviceDataConverter
    {
        /// <summary>
        /// Преобразование в версию платы.
        /// </summary>
        string ConvertToHardwareVersion(byte[] data);

        /// <summary>
        /// Преобразование в серийный номер.
        /// </summary>
        string ConvertToSerialNumber(byte[] data);

        /// <summary>
        /// Преобразование в время устройства.
        /// </summary>
        DateTime ConvertToDeviceTime(byte[] data);

        /// <summary>
        /// Преобразование в integer.
        /// </summary>
        ushort ConvertToUInt16(byte[] data);

        /// <summary>
        /// Преобразование секретного кода.
        /// </summary>
        SettingsPermissions ConvertToSettingsPermissions(byte[] data);

        /// <summary>
        /// Преобразование истории.
        /// </summary>
        List<IHistoryRow> ConvertToHistoryRowCollection(byte[] data);

        /// <summary>
        /// Преобразование Спектра.
        /// </summary>
        ISpectr ConvertToSpectrum(ushort[] data);

        /// <summary>
        /// Преобразование настроек тревоги.
        /// </summary>
        AlarmSettings ConvertToAlarmSettings(byte[] data);

        /// <summary>
        /// Преобразование  интервала сохранения истории.
        /// </summary>
        ushort ConvertToHistoryInterval(byte[] data);

        /// <summary>
        /// Преобразование таблицы температур.
        /// </summary>
        Dictionary<int, ushort> ConvertToTemperatureTable(byte[] data);

        /// <summary>
        /// Проверяет наличие ошибки.
        /// </summary>
        bool HasError(byte[] data);

        /// <summary>
        /// Конвертирует в double.
        /// </summary>
        double ConvertToDouble(byte[] data);

        /// <summary>
        /// Конвертирует диапазон порога неспр.
        /// </summary>
        IValueRange<double> ConvertToDerThresholdRange(byte[] data);

        /// <summary>
        /// Конвертирует диапазон окна.
        /// </summary>
        WindowRange ConvertToWindowRange(byte[] data);

        /// <summary>
        /// Конвертирует детектор.
        /// </summary>
        IDetectorInfo ConvertToDetectorInfo(byte[] data);

        /// <summary>
        /// Конвертирует данные в окна устройства.
        /// </summary>
        DeviceWindowCollection ConvertToDeviceWindows(byte[] data);

        /// <summary>
        /// Конвертирует данные в калибровку по энергии.
        /// </summary>
        DeviceWindowCollection ConvertToEnergyCalibration(byte[] data);

        /// <summary>
        /// Конвертирует данные в окна устройства для таблиц температур.
        /// </summary>
        TemperatureWindowCollection ConvertToDeviceWindowsForTemperatureTables(byte[] data);

        /// <summary>
        /// Конвертирует данные в сигму.
        /// </summary>
        double ConvertToSigma(byte[] data);

        /// <summary>
        /// Конвертирует данные в сведения о поверке.
        /// </summary>
        VerificationDateCollection ConvertToVerificationDates(ushort[] data);

        /// <summary>
        /// Преобразование технологической истории.
        /// </summary>
        List<ITechnologicalHistory> ConvertToTechnologicalHistoryRowCollection(byte[] data);
    }
}
