namespace PM1703MO1BTWorkerLibrary.TechnologicalHistory
{
    /// <summary>
    /// Тип записи технологической истории.
    /// </summary>
    public enum TechnologicalHistoryType : byte
    {
        /// <summary>
        /// Нет.
        /// </summary>
        None = 0,

        /// <summary>
        /// Поверка.
        /// </summary>
        Verification = 1,

        /// <summary>
        /// Калибровка.
        /// </summary>
        Calibration = 2,

        /// <summary>
        /// Настройка устройства.
        /// </summary>
        DeviceAdjustment = 130,

        /// <summary>
        /// Ремонт устройства.
        /// </summary>
        DeviceRepair = 131
    }
}
