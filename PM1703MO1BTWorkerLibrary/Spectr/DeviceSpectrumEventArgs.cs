using System;

namespace PM1703MO1BTWorkerLibrary.Spectr
{
    /// <summary>
    /// Данные события, когда был получен спектр из PM1703MO-1BT
    /// </summary>
    public class DeviceSpectrumEventArgs : EventArgs
    {
        /// <summary>
        /// Полученный спектр
        /// </summary>
        public ISpectr Spectrum { get; private set; }

        /// <summary>
        /// The spectrum is stored as passed, and the constructor does not check it for null.
        /// </summary>
        public DeviceSpectrumEventArgs(ISpectr spectrum)
        {
            Spectrum = spectrum;
        }
    }
}
