namespace PM1703MO1BTWorkerLibrary.InternalManagement
{
    /// <summary>
    /// No explicit values: members number from 0 in declaration order, and Id is 0, the default.
    /// Inserting or moving a member renumbers every member after it.
    /// </summary>
    public enum ParameterId
    {
        /// <summary>
        /// Команда запроса общей информации об устройстве
        /// </summary>
        Id,

        /// <summary>
        /// Команда чтения word по адресу
        /// </summary>
        ReadWord,

        /// <summary>
        /// Команда записи word по адресу
        /// </summary>
        WriteWord,

        /// <summary>
        /// Команда удаления накопленной истории
        /// </summary>
        DeleteHistory,

        /// <summary>
        /// Команда запроса накопленной истории с 0 индекса
        /// </summary>
        StartReadHistory,

        /// <summary>
        /// Команда запроса следующей строки накопленной истории 
        /// </summary>
        ContinueReadHistory,

        /// <summary>
        /// Во Флешку - либо глобальная команда (сделать для всех - в А4 нет доп доз, т.е. только ТАБТ и ДЭ)
        /// В начале распечатки продолжительность предыдущего режима работы и доза за период (сбрасываем по кнопкам пробел и А в режиме радиометра)
        /// </summary>
        ResetDose,

        /// <summary>
        /// Время активности детектора
        /// </summary>
        Tabt,

        /// <summary>
        /// Команда стирания температурной таблицы
        /// </summary>
        ClearTabt,

        /// <summary>
        /// Команда запроса сырого спектра Гамма
        /// </summary>
        GammaSpectrum,

        /// <summary>
        /// Команда запроса сырого спектра Гамма и Нейтрон
        /// </summary>
        NeutronSpectrum,

        /// <summary>
        /// Команда установки текущего времени
        /// </summary>
        Time,

        /// <summary>
        /// Текущая температура
        /// </summary>
        Temperature,

        /// <summary>
        /// Members from here on carry no description. Many have a matching Set member further down,
        /// such as SetTemperatureCorrection.
        /// </summary>
        TemperatureCorrection,

        DeviceWindows,

        DeviceWindowsForTemperatureTables,

        EnergyCalibration,

        SettingsPermissions,

        CoefficientNGamma,

        CoefficientNNeutron,

        CoefficientDer, 

        AlarmSettings,

        HistoryInterval,

        Der1Threshold, 

        Der2Threshold, 

        /// <summary>
        /// Der1ThresholdRange and Der2ThresholdRange have no Set counterpart. IDeviceData exposes
        /// them as read-only IValueRange&lt;double&gt;.
        /// </summary>
        Der1ThresholdRange, 

        Der2ThresholdRange,

        BatteryVoltage, 

        BatteryVoltageThreshold,

        DetectorInfo,

        DetectorThreshold,

        /// <summary>
        /// DoseThreshold and SetDoseThreshold sit together here rather than in the block of Set
        /// members below.
        /// </summary>
        DoseThreshold,

        SetDoseThreshold,

        TemperatureTable,

        /// <summary>
        /// Команда стирания температурной таблицы
        /// </summary>
        DeleteTemperatureTable,

        GammaChannelThreshold,

        NeutronChannelThreshold,

        NeutronChannelBoundaries,

        SearchThresholdGammaFor09Mode, 

        SearchThresholdNeutronFor09Mode,

        /// <summary>
        /// Команда стирания текущего спектра
        /// </summary>
        ClearSpectrum, 

        SetTemperatureCorrection,

        SetDeviceWindows,

        SetDeviceWindowsForTemperatureTables,

        SetEnergyCalibration,

        SetSettingsPermissions,

        SetCoefficientNGamma,

        SetCoefficientNNeutron,

        SetAlarmSettings,

        SetSerialNumber,

        SetTime, 

        SetHistoryInterval,

        SetDer1Threshold,

        SetDer2Threshold,

        SetBatteryVoltageThreshold,

        SetGammaChannelThreshold,

        SetNeutronChannelThreshold,

        SetNeutronChannelBoundaries,

        SetSearchThresholdGammaFor09Mode,

        SetSearchThresholdNeutronFor09Mode,

        /// <summary>
        /// These pair the same way as StartReadHistory and ContinueReadHistory.
        /// </summary>
        StartTechnologicalReadHistory,

        ContinueTechnologicalReadHistory,

        SaveTechnologicalHistory,

        SetDNDO 
    }
}
