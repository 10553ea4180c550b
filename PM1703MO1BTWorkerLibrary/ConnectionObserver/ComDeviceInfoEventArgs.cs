using System;

namespace PM1703MO1BTWorkerLibrary.ConnectionObserver
{
    /// <summary>
    /// аргументы для событий <see cref="ConnectionDeviceSubject.HasConnected"/> и <see cref="ConnectionDeviceSubject.HasDisconnected"/>
    /// </summary>
    public class ComDeviceInfoEventArgs : EventArgs
    {
        /// <summary>
        /// информация об обнаруженном устройстве
        /// </summary>
        public IComDeviceInfo DeviceInfo { get; private set; }

        /// <summary>
        /// The argument is stored as given and null is not rejected, so handlers may receive a null
        /// DeviceInfo.
        /// </summary>
        public ComDeviceInfoEventArgs(IComDeviceInfo deviceInfo)
        {
            DeviceInfo = deviceInfo;
        }
    }
}
