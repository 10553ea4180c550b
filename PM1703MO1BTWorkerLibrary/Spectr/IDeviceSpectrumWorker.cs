using System;

namespace PM1703MO1BTWorkerLibrary.Spectr
{
    /// <summary>
    /// Описывает базовый класс для работы со спектром.
    /// </summary>
    public interface IDeviceSpectrumWorker
    {
        /// <summary>
        /// Событие завершения операции чтения спектра.
        /// </summary>
        event EventHandler<DeviceSpectrumEventArgs> ReadSpectrumCompleted;

        /// <summary>
        /// Событие завершения операции чтения нейтронного спектра.
        /// </summary>
        event EventHandler<DeviceSpectrumEventArgs> ReadNeutronSpectrumCompleted;

        /// <summary>
        /// Читает спектр.
        /// </summary>
        ISpectr ReadSpectrum();

        /// <summary>
        /// Читает нейтронный спектр.
        /// </summary>
        void ReadNeutronSpectrum();

        /// <summary>
        /// Очищает спектр.
        /// </summary>
        void ClearSpectrum();
    }
}
