namespace PM1703MO1BTWorkerLibrary.Math
{
    /// <summary>
    /// Описывает калибровочный канал.
    /// </summary>
    public interface ICalibrationChannel
    {
        /// <summary>
        /// Энергия окна.
        /// </summary>
        ushort WindowEnergy { get; }

        /// <summary>
        /// Значение канала.
        /// </summary>
        double Channel { get; set; }
    }
}
