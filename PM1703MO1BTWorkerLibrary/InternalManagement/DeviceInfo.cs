/*
 * Pairs a serial number string with a SerialPort. After construction, each changes only through
 * its Change method.
 */
using System.IO.Ports;

namespace PM1703MO1BTWorkerLibrary.InternalManagement 
{
    public class DeviceInfo
    {
        public string SerialNumber { get; private set; }
        public SerialPort Port { get; private set; }

        public DeviceInfo(string serialNumber, SerialPort port)
        {
            SerialNumber = serialNumber;
            Port = port;
        }

        public void ChangeSerialNumber(string serial)
        {
            SerialNumber = serial;
        }

        public void ChangePort(SerialPort serialPort)
        {
            Port = serialPort;
        }

        /// <summary>
        /// Reads Port.PortName, so Port must not be null here.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: {1}", Port.PortName, SerialNumber);
        }
    }
}
