/*
 * Exception for a failure to send data; the parameterless constructor supplies a default message.
 */
using System;

namespace PM1703MO1BTWorkerLibrary.Exceptions
{
    public class SendingDeviceException : Exception
    {
        public SendingDeviceException(string message) : base(message)
        { }
        public SendingDeviceException() : this("Failure to send data")
        { }
    }
}
