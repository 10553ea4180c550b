using PM1703MO1BTWorkerLibrary.Logger;

namespace PM1703MO1BTWorkerLibrary.TemperatureCalibration
{
    /// <summary>
    /// Описывает работника с температурными данными.
    /// </summary>
    public interface ITempratureWorker
    {
        int EqualTemperatureMinutes { get; }

        /// <summary>
        /// Филлер для логгирования.
        /// </summary>
        IFileLogger FileLogger { get; set; }

        int TempratureDelta { get; }

        /// <summary>
        /// lastCentroid is nullable and passed by ref, so the caller's value may be read and
        /// replaced.
        /// </summary>
        ITemperatureWindow CheckTemprature(TemperatureWindowCollection temperatureWindowCollection, ref double? lastCentroid);
    }
}
