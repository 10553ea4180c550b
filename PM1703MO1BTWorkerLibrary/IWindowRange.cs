/*
 * Cloneable pair of settable int bounds. IDeviceCommandManager.SetNeutronChannelBoundaries takes
 * this interface.
 */
namespace PM1703MO1BTWorkerLibrary
{
    public interface IWindowRange : System.ICloneable
    {
        int Min { get; set; }

        int Max { get; set;}

    }
}
