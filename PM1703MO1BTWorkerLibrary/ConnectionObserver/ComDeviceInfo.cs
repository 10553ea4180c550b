/*
 * Immutable pair of a port's Plug and Play ID and name; ConnectionDeviceSubject fills the name
 * with the port's DeviceID.
 */
namespace PM1703MO1BTWorkerLibrary.ConnectionObserver
{
    public class ComDeviceInfo : IComDeviceInfo
    {
        public ComDeviceInfo(string pnpID, string name)
        {
            PlugAndPlayId = pnpID;
            Name = name;
        }

        public string Name { get; private set; }
        public string PlugAndPlayId { get; private set; }
    }
}
