/*
 * Sends one IBinaryData with a bool success flag and reply bytes, and exposes an IDeviceExchange
 * as UsbExchange.
 */
using System;

namespace PM1703MO1BTWorkerLibrary.InternalManagement
{
    internal interface IDeviceManager : IDisposable
    {
        IDeviceExchange UsbExchange { get; }

        bool SendData(IBinaryData data, out byte[] receivedData);
    }
}
