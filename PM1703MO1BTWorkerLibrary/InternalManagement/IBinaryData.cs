/*
 * Request passed to IDeviceManager.SendData: a ParameterId, its bytes and an int timeout.
 */
namespace PM1703MO1BTWorkerLibrary.InternalManagement
{
    internal interface IBinaryData
    {
        ParameterId Parameter { get; }

        byte[] Data { get; }

        int Timeout { get; }
    }
}
