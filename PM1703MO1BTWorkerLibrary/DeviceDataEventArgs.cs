/*
 * Carries one settings set to ReceivedDeviceData subscribers: either full settings or just
 * hardware version, serial and permissions.
 */
using System;

namespace PM1703MO1BTWorkerLibrary
{
    /// <summary>
    /// Аргументы события <see cref="IDeviceWorker.ReceivedDeviceData"/>
    /// </summary>
    public class DeviceDataEventArgs : EventArgs
    {
        public IDeviceData Data { get; private set; }

        public DeviceDataEventArgs(IDeviceData data)
        {
            Data = data;
        }
    }
}
