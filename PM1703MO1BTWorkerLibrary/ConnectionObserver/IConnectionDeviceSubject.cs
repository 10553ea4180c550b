/*
 * Declares a disposable source of device connect and disconnect events, plus the name and Plug and
 * Play id that describe each connected device.
 */
using System;
using System.Collections.Generic;

namespace PM1703MO1BTWorkerLibrary.ConnectionObserver
{
	public interface IConnectionDeviceSubject : IDisposable
    {
        event EventHandler<ComDeviceInfoEventArgs> HasConnected;

        event EventHandler<ComDeviceInfoEventArgs> HasDisconnected;

        /// <summary>
        /// Returns a list for the moment of the call, alongside the two events.
        /// </summary>
        List<IComDeviceInfo> GetCurrentConnectedDevices();
    }

    public interface IComDeviceInfo
    {
        /// <summary>
        ///  Имя устройства
        /// </summary>
        string Name { get;}

        /// <summary>
        /// Идентификатор подключенного устройсва
        /// </summary>
        string PlugAndPlayId { get;}
    }

}
