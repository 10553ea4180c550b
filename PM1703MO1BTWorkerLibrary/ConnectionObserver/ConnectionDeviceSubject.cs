/*
 * Watches WMI for serial ports appearing and disappearing and reports those whose Plug and Play ID
 * contains both _vid and _pid. The constructor starts the watcher at once. Each event passes
 * through OnWMIEvent, which builds a ComDeviceInfo and raises HasConnected or HasDisconnected.
 * GetCurrentConnectedDevices applies the same filter to ports that are already present, which the
 * events cannot report. Dispose clears the subscribers, then stops and releases the watcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace PM1703MO1BTWorkerLibrary.ConnectionObserver
{
    public class ConnectionDeviceSubject : IConnectionDeviceSubject, IDisposable
    {
        public ConnectionDeviceSubject()
        {
            // WITHIN 1 makes WMI poll every second, so a change can be reported up to about a
            // second late.
            var query = "SELECT * FROM __InstanceOperationEvent WITHIN 1 WHERE TargetInstance isa 'Win32_SerialPort'";
            _managementEventWatcher = new ManagementEventWatcher(new WqlEventQuery(query));
            _managementEventWatcher.EventArrived += new EventArrivedEventHandler(OnWMIEvent);
            _managementEventWatcher.Start();
        }


        /// <summary>
        /// Called by the watcher for each event on its own callback thread, so handlers run off the
        /// caller's thread.
        /// </summary>
        public void OnWMIEvent(Object sender, EventArrivedEventArgs e)
        {
            PropertyData pd = e.NewEvent.Properties["TargetInstance"];
            ManagementBaseObject mbo = pd.Value as ManagementBaseObject;

            if (mbo != null)
            {
                var deviceIdPropValue = mbo.Properties["DeviceID"];
                var pnpPropValue = mbo.Properties["PNPDeviceID"];

                var deviceInfo = new ComDeviceInfo(pnpPropValue.Value.ToString(), deviceIdPropValue.Value.ToString());
                // Both substrings may sit anywhere in the ID; the port's DeviceID becomes the
                // Name.
                if (deviceInfo.PlugAndPlayId.Contains(_vid) && deviceInfo.PlugAndPlayId.Contains(_pid))
                {
                    var deviceArgs = new ComDeviceInfoEventArgs(deviceInfo);

                        // Modification events and any other class fall to the default branch and
                        // raise nothing.
                        switch (e.NewEvent.ClassPath.ClassName)
                    {
                        case "__InstanceCreationEvent":
                            OnHasConnected(deviceArgs);
                            break;
                        case "__InstanceDeletionEvent":
                            OnHasDisconnected(deviceArgs);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public event EventHandler<ComDeviceInfoEventArgs> HasConnected;
        public event EventHandler<ComDeviceInfoEventArgs> HasDisconnected;

        /// <summary>
        /// Вызывает событие <see cref="HasConnected"/>
        /// </summary>
        /// <param name="e">параметр обработчика события <see cref="HasConnected"/></param>
        void OnHasConnected(ComDeviceInfoEventArgs e)
        {
            if (HasConnected != null)
                HasConnected(this, e);
        }

        /// <summary>
        /// Вызывает событие <see cref="HasDisconnected"/>
        /// </summary>
        /// <param name="e">параметр обработчика события <see cref="HasDisconnected"/></param>
        void OnHasDisconnected(ComDeviceInfoEventArgs e)
        {
            if (HasDisconnected != null)
                HasDisconnected(this, e);
        }


        /// <summary>
        /// Runs one synchronous query; with no matching port the result is an empty list, not null.
        /// </summary>
        public List<IComDeviceInfo> GetCurrentConnectedDevices()
        {
            ManagementObjectCollection ports;
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_SerialPort"))
                ports = searcher.Get();

            var result = new List<IComDeviceInfo>();
            using (ports)
            foreach(var port in ports)
            {
                string pnpDeviceID = (string)port.GetPropertyValue("PNPDeviceID");
                string dropDeviceID = (string)port.GetPropertyValue("DeviceID");
                // Each port is disposed once its two properties are read; the using statement
                // disposes the collection itself.
                port.Dispose();
                if (pnpDeviceID.Contains(_pid) && pnpDeviceID.Contains(_vid))
                {
                    result.Add(new ComDeviceInfo(pnpDeviceID, dropDeviceID));
                }
            }
            return result;
        }


        public void Dispose()
        {
            // A new delegate to the same method on the same instance compares equal, so this does
            // unsubscribe.
            _managementEventWatcher.EventArrived -= new EventArrivedEventHandler(OnWMIEvent);

            HasConnected = null;
            HasDisconnected = null;
            _managementEventWatcher.Stop();
            _managementEventWatcher.Dispose();
        }


        private ManagementEventWatcher _managementEventWatcher;

        readonly string _vid = "VID_2047";
        readonly string _pid = "PID_0A1B";
    }
}
