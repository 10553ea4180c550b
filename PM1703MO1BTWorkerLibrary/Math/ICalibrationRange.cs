namespace PM1703MO1BTWorkerLibrary.Math
{
    /// <summary>
    /// Описывает диапазон калибровки.
    /// </summary>
    public interface ICalibrationRange
    {
        /// <summary>
        /// Энергия окна.
        /// </summary>
        double Energy { get; }

        /// <summary>
        /// Центройд.
        /// </summary>
        double? Centroid { get; set; }

        /// <summary>
        /// Лвый канал окна.
        /// </summary>
        ushort LeftChannel { get; set; }

        /// <summary>
        /// Правый канал окна.
        /// </summary>
        ushort RightChannel { get; set; }

        /// <summary>
        /// Пересчитать каналы окна.
        /// </summary>
        void RecalculateChannels(double coefficientB, double coefficientP, double coefficientQ);
    }
}
