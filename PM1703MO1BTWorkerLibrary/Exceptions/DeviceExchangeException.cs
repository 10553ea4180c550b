/*
 * Exception carrying an ErrorId that says why a device exchange failed; it supplies no message of
 * its own.
 */
using System;

namespace PM1703MO1BTWorkerLibrary.Exceptions
{
    public class DeviceExchangeException : Exception
    {
        public ErrorId ErrorCode { get; private set; }

        public DeviceExchangeException(ErrorId error)
        {
            ErrorCode = error;
        }
    }
}
