namespace PM1703MO1BTWorkerLibrary
{
    /// <summary>
    /// Property names follow DeviceDump members, with a type per field: ushort words, float
    /// thresholds and energy limits, and strings for SerialNumber and DeviceName. Flags1 and Flags2
    /// are get-only; their bits appear as separate settable bools below.
    /// </summary>
    public interface IDumpData
    {

        /// <summary>
        /// Время прогрева прибора
        /// </summary>
        ushort CalibrationTime { get; set; }

        /// <summary>
        /// Порог регистрации по Sigma
        /// </summary>
        float Sigma { get; set; }

        /// <summary>
        /// Интервал записи в историю
        /// </summary>
        ushort IntervalHistory { get; set; }

        /// <summary>
        /// Порог напряжения батарейки "Низкий"
        /// </summary>
        float BatteryThreshold { get; set; }

        /// <summary>
        /// Кодировка 1 глобального флага управляющего параметрами прибора
        /// 0x0001 - глобальный сброс ТАБТ
        /// 0x0002
        /// 0x0004
        /// 0x0008 - кол-во цифр отображения (2/3)
        /// 0x0010 - ActivityMeasurement - режим индикации: миллиРентген/Час
        /// 0x0020 - индикация в Зивертах (ActivityMeasurement)
        /// 0x0040 
        /// 0x0080 
        /// 0x0100 
        /// 0x0200 
        /// 0x0400 
        /// 0x0800 
        /// 0x1000 - выводить на индикатор температуру вместо прямого счета
        /// 0x2000 - включение ступенчатой зарядки
        /// 0x4000 
        /// 0x8000
        /// </summary>
        DeviceFlag1 Flags1 { get;}

        /// <summary>
        /// Кодировка 2 глобального флага управляющего параметрами прибора
        ///0x0001 - Звуковая сигнализация разрешена
        ///0x0002 - Вибросигнализация разрешена
        ///0x0004 - в режиме радиометра работает и поиск (в режиме муляжа не работает)
        ///0x0008 - если был сброс ТАБТ - то поиск и максимум начинает цикл ПО КНОПКЕ 
        ///0x0010 - включена сигнализация фонарика световой сигнализации
        ///0x0020 - 
        ///0x0040 - 
        ///0x0080 - максимум начинает цикл после окончания перекалибровки
        ///0x0100 - 
        ///0x0200 - 
        ///0x0400 - выводить показания по (1/10/100/1000)/readSecs
        ///??? при CPS_1 == 1 выводить показания по 1/readSecs
        ///0x0800 
        ///0x1000 
        ///0x2000 
        ///0x4000 
        ///0x8000 - ЭтоВРЕМЕННЫЙтест 
        /// </summary>
        DeviceFlag2 Flags2 { get; }

        /// <summary>
        /// Наклон п.ф.
        /// </summary>
        ushort GammaCoefficient { get; set; }

        /// <summary>
        /// Порог ДЭ для выравнивания коэффициентов времени
        /// </summary>
        ushort DerCoefficient { get; set; }

        /// <summary>
        /// Коэффициент влияния температуры
        /// </summary>
        ushort TemperatureCoefficient { get; set; }

        /// <summary>
        /// Пороговое значение (ADU) для пересчета ТАБТ -> ДЭ
        /// </summary>
        ushort RomThreshold { get; set; }

        /// <summary>
        /// No description. DeviceDump places OverloadSearchMode at 0x0016, right after EnergyLimit1
        /// at 0x0014.
        /// </summary>
        ushort OverloadSearchMode { get; set; }

        /// <summary>
        /// Калибровка2 - 669кэВ
        /// </summary>
        float EnergyLimit1 { get; set; }

        /// <summary>
        /// Калибровка2 - 1332кэВ
        /// </summary>
        float EnergyLimit2 { get; set; }

        /// <summary>
        /// Калибровка2 - 2506кэВ
        /// </summary>
        float EnergyLimit3 { get; set; }

        /// <summary>
        /// Калибровка2 - 6125кэВ
        /// </summary>
        float EnergyLimit4 { get; set; }

        /// <summary>
        /// Калибровка2 - 7247кэВ
        /// </summary>
        float EnergyLimit5 { get; set; }

        /// <summary>
        /// Плавающий порог поиска см. мкЗв/ч
        /// </summary>
        ushort SerachThreshold { get; set; }

        /// <summary>
        /// Смещение порога детектирования
        /// </summary>
        ushort ThresholdShift { get; set; }

        /// <summary>
        /// Компенсация температурного изменения детектора (mem_Temper_Correction)
        /// NULL in _archive_(
        /// </summary>
        ushort TemperatureCorrection { get; set; }

        /// <summary>
        /// Серийный номер
        /// </summary>
        string SerialNumber { get; set; }

        /// <summary>
        /// Тип прибора
        /// </summary>
        string DeviceName { get; set; }

        /// <summary>
        /// Граница энергий для окна1(табт/1с)
        /// </summary>
        ushort WindowCoefficient1 { get; set; }

        /// <summary>
        /// Граница энергий для окна2(табт/1с)
        /// </summary>
        ushort WindowCoefficient2 { get; set; }

        /// <summary>
        /// Граница энергий для окна3(табт/1с)
        /// </summary>
        ushort WindowCoefficient3 { get; set; }

        /// <summary>
        /// Порог можности дозы
        /// </summary>
        float DeThreshold { get; set; }

        /// <summary>
        /// Порог МД
        /// </summary>
        float DerThreshold { get; set; }

        /// <summary>
        /// Порог (доза) 1
        /// </summary>
        float DerThreshold1 { get; set; }

        /// <summary>
        /// Порог (доза) 2
        /// </summary>
        float DerThreshold2 { get; set; }

        /// <summary>
        /// Гамма порог из спектра детектора
        /// </summary>
        ushort UThreshold { get; set; }

        /// <summary>
        /// ResetDe through QuickShutdown repeat, in the same order, the named bits of DeviceFlag1.
        /// Example in that enum: 0x0021 = ResetDe (0x0001) | IndicationInSv (0x0020).
        /// </summary>
        bool ResetDe { get; set; }

        bool DigitAfterPoint { get; set; }

        bool ActivityMeasurement { get; set; }

        /// <summary>
        /// This is DeviceFlag1 bit 0x0020. SettingsPermissions.IndicationInSv is bit 0x0100 of a
        /// different word.
        /// </summary>
        bool IndicationInSv { get; set; }

        bool MeasurementModePermission { get; set; }

        bool SearchtModePermission { get; set; }

        /// <summary>
        /// This is DeviceFlag1 bit 0x0100, not SettingsPermissions.IndicationDe at 0x0800.
        /// </summary>
        bool IndicationDe { get; set; }

        bool ChangeAlertPermission { get; set; }

        /// <summary>
        /// DeviceFlag1 bit 0x0400, the same value as DeviceFlag2.IndicationInCps, so a bit value
        /// can only be read together with its word.
        /// </summary>
        bool ChangeSigmaCountPermission { get; set; }

        bool TemperatureIndication { get; set; }

        bool QuickShutdown { get; set; }

        /// <summary>
        /// SoundPermission through IndicationZeros repeat, in the same order, the named bits of
        /// DeviceFlag2.
        /// </summary>
        bool SoundPermission { get; set; }

        bool VibroPermission { get; set; }

        /// <summary>
        /// This is DeviceFlag2 bit 0x0004. AlarmSettings.SearchInMeasuringMode is a separate flag
        /// at 0x0010.
        /// </summary>
        bool SearchInMeasurementModePermission { get; set; }

        bool PeakByPushButton { get; set; }

        bool LightPermission { get; set; }

        bool OffLightWithSound { get; set; }

        bool PeakByBeginCalibration { get; set; }

        bool IndicationInCps { get; set; }

        /// <summary>
        /// This is the top bit of the Flags2 word, 0x8000.
        /// </summary>
        bool IndicationZeros { get; set; }
    }
}
