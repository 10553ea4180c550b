/*
 * Declares the transport exposed by IDeviceManager.UsbExchange. It covers finding a device,
 * request-response exchange and frame reads keyed by serial, and a streaming mode whose results
 * arrive as events. Each timeout parameter defaults to 1000.
 */
using System;

namespace PM1703MO1BTWorkerLibrary.InternalManagement
{
    internal interface IDeviceExchange : IDisposable
    {
        DeviceInfo CurrentDevice { get; }

        bool ExchangingStream {get; set;}


        bool FindDevice();

        /// <summary>
        /// serial defaults to null when omitted.
        /// </summary>
        void Close(string serial = null);

        /// <summary>
        /// Returns reply bytes through recv with no status value.
        /// </summary>
        void ExchangeData(string serial, byte[] send, out byte[] recv, int timeout = 1000);

        /// <summary>
        /// Читает следующий кадр прибора, ничего не посылая
        /// </summary>
        byte[] ReadData(string serial, int timeout = 1000);

        event EventHandler<DataStreamEventArgs> ReceivedDataStream;

        event EventHandler<DataStreamEventArgs> ReceivedHeader;

        event EventHandler BrokeReceivingDataStream;

        /// <summary>
        /// Returns void, so anything it produces can reach callers only through the three events
        /// above.
        /// </summary>
        void ExchangeDataStream(string serial, byte[] send, int timeout = 1000);
    }
}
