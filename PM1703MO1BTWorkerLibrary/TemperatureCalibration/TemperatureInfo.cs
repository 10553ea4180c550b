/*
 * Pairs a detector temperature with the local time at which the instance was created.
 * TempratureWorker measures how long a temperature has held by subtracting BeginDate from
 * DateTime.Now.
 */
using System;

namespace PM1703MO1BTWorkerLibrary.TemperatureCalibration
{
    internal class TemperatureInfo : ITemperatureInfo
    {
        public TemperatureInfo(int temp)
        {
            Temperature = temp;
            BeginDate = DateTime.Now;
        }

        #region Implementation of ITemperatureInfo

        /// <summary>
        /// Температура
        /// </summary>
        public int Temperature { get; private set; }

        /// <summary>
        /// Дата начала выдерживания температуры
        /// </summary>
        public DateTime BeginDate { get; private set; }

        #endregion
    }
}
