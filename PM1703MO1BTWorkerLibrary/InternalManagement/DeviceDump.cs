namespace PM1703MO1BTWorkerLibrary.InternalManagement
{
    /// <summary>
    /// Values are explicit and declared out of numeric order: SearchThreshold 0x0036 comes before
    /// ThresholdShift 0x001E. Reordering lines changes nothing, but editing a number does. All
    /// values are even and distinct.
    /// </summary>
    internal enum DeviceDump
    {
        /// <summary>
        /// Время  прогрева прибора - порог по времени перекалибровки = smyGauge * 60
        /// </summary>
        CalibrationTime = 0x0000,

        /// <summary>
        /// Порог регистрации по Sigma
        /// </summary>
        Sigma = 0x0002,

        /// <summary>
        /// Интервал записи в историю
        /// </summary>
        IntervalHistory = 0x0004,

        /// <summary>
        /// Порог напряжения батарейки "Низкий"
        /// </summary>
        BatteryThreshold = 0x0006,

        /// <summary>
        /// Кодировка 1 глобального флага управляющего параметрами прибора
        /// 0x0001 - 
        /// 0x0002 - 
        /// 0x0004 - 
        /// 0x0008 - кол-во цифр отображения (2/3)
        /// 0x0010 - режим индикации: миллиРентген/Час
        /// </summary>
        Flags1 = 0x0008,

        /// <summary>
        /// Кодировка 2 глобального флага управляющего параметрами прибора
        /// 0x0001 - Звуковая сигнализация разрешена
        /// 0x0002 - Вибросигнализация разрешена
        /// 0x0004 - в режиме радиометра работает и поиск (в режиме муляжа не работает)
        /// 0x0008 - если был сброс ТАБТ - то поиск и максимум начинает цикл ПО КНОПКЕ 
        /// 0x0010 - включена сигнализация фонарика световой сигнализации
        /// 0x0020 - 
        /// 0x0040 - 
        /// 0x0080 - максимум начинает цикл после окончания перекалибровки
        /// 0x0100 - 
        /// 0x0200 - 
        /// 0x0400 - выводить показания по (1/10/100/1000)/readSecs // при CPS_1 == 1 выводить показания по 1/readSecs
        /// 0x0800 - 
        /// 0x1000 - 
        /// 0x2000 - 
        /// 0x4000 - 
        /// 0x8000 - ЭтоВРЕМЕННЫЙтест 
        /// </summary>
        Flags2 = 0x000A,

        /// <summary>
        /// Наклон п.ф.
        /// </summary>
        GammaCoefficient = 0x000C,

        /// <summary>
        /// Порог ДЭ для выравнивания коэффициентов времени
        /// </summary>
        DerCoefficient = 0x000E,

        /// <summary>
        /// Коэффициент влияния температуры
        /// </summary>
        TemperatureCoefficient = 0x0010,

        /// <summary>
        /// Пороговое значение (ADU) для пересчета ТАБТ -> ДЭ
        /// </summary>
        RomThreshold = 0x0012,

        /// <summary>
        /// CalibrationTime through OverloadSearchMode run from 0x0000 to 0x0016 in steps of 2,
        /// twelve entries with no gap.
        /// </summary>
        EnergyLimit1 = 0x0014,

        /// <summary>
        /// No description. IDumpData exposes it as a ushort of the same name.
        /// </summary>
        OverloadSearchMode = 0x0016,

        /// <summary>
        /// Плавающий порог поиска см. мкЗв/ч
        /// </summary>
        SearchThreshold = 0x0036,

        /// <summary>
        /// Смещение порога детектирования
        /// </summary>
        ThresholdShift = 0x001E,

        /// <summary>
        /// Калибровка2 - 1332кэВ
        /// </summary>
        EnergyLimit2 = 0x002C,

        /// <summary>
        /// This sits right after EnergyLimit2 (0x002C), while EnergyLimit4 and EnergyLimit5 are at
        /// 0x005A and 0x005C.
        /// </summary>
        EnergyLimit3 = 0x002E,

        /// <summary>
        /// Компенсация температурного изменения детектора (mem_Temper_Correction)
        /// NULL in _archive_(
        /// </summary>
        TemperatureCorrection = 0x003C,

        /// <summary>
        /// Серийный номер
        /// </summary>
        SerialNumber = 0x0040,

        /// <summary>
        /// Тип прибора
        /// </summary>
        DeviceName = 0x0050,

        /// <summary>
        /// Калибровка2 - 6125кэВ
        /// </summary>
        EnergyLimit4 = 0x005A,
		
        /// <summary>
        /// Калибровка2 - 7247кэВ
        /// </summary>
        EnergyLimit5 = 0x005C,

        /// <summary>
        /// Граница энергий для окна1(табт/1с)
        /// </summary>
        WindowCoefficient1 = 0x0060,

        /// <summary>
        /// Граница энергий для окна2(табт/1с)
        /// </summary>
        WindowCoefficient2 = 0x0062,

        /// <summary>
        /// Граница энергий для окна3(табт/1с)
        /// </summary>
        WindowCoefficient3 = 0x0064,

        /// <summary>
        /// Порог можности дозы
        /// </summary>
        DeThreshold = 0x006C,

        /// <summary>
        /// Порог ДЭ1
        /// </summary>
        DerThreshold1 = 0x0070,

        /// <summary>
        /// Порог ДЭ2
        /// </summary>
        DerThreshold2 = 0x0074,

        /// <summary>
        /// Порог ДЭ
        /// </summary>
        DerThreshold = 0x0078,
    }
}
