/*
 * Exception raised when no device is found, with either a default message or a caller-supplied
 * one.
 */
using System;

namespace PM1703MO1BTWorkerLibrary.Exceptions
{
    public class DeviceNotFoundException : Exception
    {
        public DeviceNotFoundException() : base("Device not found")
        {
        }

        public DeviceNotFoundException(string message) : base(message)
        {
        }
    }
}
