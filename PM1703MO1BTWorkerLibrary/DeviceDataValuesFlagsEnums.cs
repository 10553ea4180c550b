using System;
using System.Xml.Serialization;

namespace PM1703MO1BTWorkerLibrary
{
	/// <summary>
    /// Кодировка 1 глобального флага управляющего параметрами прибора
    /// </summary>
    [Flags]
    public enum DeviceFlag1 : ushort
    {
        /// <summary>
        /// Глобальный сброс ТАБТ
        /// </summary>
        ResetDe = 0x0001,

        /// <summary>
        /// None2, None3 and the other None members name bits with no described meaning. With them,
        /// every one of the 16 bits is named, so any nonzero word prints as names.
        /// </summary>
        None2 = 0x0002,

        None3 = 0x0004,

        /// <summary>
        /// Кол-во цифр отображения (2/3)
        /// </summary>
        DigitAfterPoint = 0x0008,

        /// <summary>
        /// Режим индикации: миллиРентген/Час - ActivityMeasurement
        /// </summary>
        ActivityMeasurement = 0x0010,

        /// <summary>
        /// Индикация в Зивертах (ActivityMeasurement)
        /// </summary>
        IndicationInSv = 0x0020,

        /// <summary>
        /// MeasurementModePermission through ChangeSigmaCountPermission (0x0040 to 0x0400) have no
        /// description. IDumpData repeats each as a bool with the same name.
        /// </summary>
        MeasurementModePermission = 0x0040,

        SearchtModePermission = 0x0080,

        IndicationDe = 0x0100,

        ChangeAlertPermission = 0x0200,

        ChangeSigmaCountPermission = 0x0400,

        None5 = 0x0800,

        /// <summary>
        /// Выводить на индикатор температуру вместо прямого счета
        /// </summary>
        TemperatureIndication = 0x1000,

        /// <summary>
        /// включение ступенчатой зарядки
        /// </summary>
        QuickShutdown = 0x2000,

        None6 = 0x4000,

        /// <summary>
        /// 0x8000 is the top bit of the ushort, so this word has no room for further flags.
        /// </summary>
        None7 = 0x8000,
    }


    /// <summary>
    /// Кодировка 2 глобального флага управляющего параметрами прибора
    /// </summary>
    [Flags]
    public enum DeviceFlag2 : ushort
    {
        /// <summary>
        /// Звуковая сигнализация разрешена
        /// </summary>
        SoundPermission     = 0x0001,

        /// <summary>
        /// Вибросигнализация разрешена
        /// </summary>
        VibroPermission     = 0x0002,

        /// <summary>
        /// В режиме радиометра работает и поиск (в режиме муляжа не работает)
        /// </summary>
        SearchInMeasurementModePermission  = 0x0004,

        /// <summary>
        /// Если был сброс ТАБТ - то поиск и максимум начинает цикл ПО КНОПКЕ 
        /// </summary>
        PeakByPushButton    = 0x0008,

        /// <summary>
        /// Включена сигнализация фонарика световой сигнализации
        /// </summary>
        LightPermission     = 0x0010,

        None2               = 0x0020,

        /// <summary>
        /// This is bit 0x0040 of the second word, the same value as MeasurementModePermission in
        /// DeviceFlag1. A bit value means nothing unless you know which word it came from.
        /// </summary>
        OffLightWithSound   = 0x0040,

        /// <summary>
        /// Максимум начинает цикл после окончания перекалибровки
        /// </summary>
        PeakByBeginCalibration  = 0x0080,

        None3 = 0x0100,

        None4 = 0x0200,

        /// <summary>
        /// Выводить показания по (1/10/100/1000)/readSecs
        /// при CPS_1 == 1 выводить показания по 1/readSecs
        /// </summary>
        IndicationInCps     = 0x0400,

        None5 = 0x0800,

        None6 = 0x1000,

        None7 = 0x2000,

        None8 = 0x4000,

        /// <summary>
        /// ЭтоВРЕМЕННЫЙтест 
        /// </summary>
        IndicationZeros     = 0x8000,
    }

    /// <summary>
    /// Values are set explicitly and are unevenly spaced. A cast yields the member's number, not
    /// its position in the list.
    /// </summary>
    internal enum DeviceCommand : ushort
    {
        /// <summary>
        /// Смещение порога детектирования
        /// </summary>
        ThresholdOffset = 0x0000,

        CoefficientNGamma = 0x0004, //наклон п.ф.

        /// <summary>
        /// Интервал записи истории
        /// </summary>
        HistoryInterval = 0x0008,

        /// <summary>
        /// Доступные для сброса настройки
        /// </summary>
        SettingsPermissions = 0x000A,

        /// <summary>
        /// This member shares its name with the AlarmSettings enum type. Outside this enum, write
        /// DeviceCommand.AlarmSettings.
        /// </summary>
        AlarmSettings = 0x000C,

        /// <summary>
        /// Смещение из-за температурного изменения
        /// </summary>
        TemperatureCorrection = 0x000E,

        /// <summary>
        /// Пороги ТАБТ по времени перекалибровки, пауза перед и после набора 
        /// </summary>
        SafetyThreshold = 0x0018, 

        EnergyCalibration = 0x0030,

        CoefficientNNeutron = 0x0040,

        DeviceWindows = 0x0050,

        VerificationDates = 0x0060,
    }
}
