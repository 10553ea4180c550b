using System;

namespace PM1703MO1BTWorkerLibrary.TemperatureCalibration
{
    /// <summary>
    /// Описывает информацию о температуре.
    /// </summary>
    internal interface ITemperatureInfo
    {
        /// <summary>
        /// Температура.
        /// </summary>
        int Temperature { get; }

        /// <summary>
        /// Дата начала действия температуры.
        /// </summary>
        DateTime BeginDate { get; }
    }
}
