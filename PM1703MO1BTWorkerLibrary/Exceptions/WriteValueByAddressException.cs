/*
 * Exception with a fixed message for an incorrect address or value in a write.
 */
using System;

namespace PM1703MO1BTWorkerLibrary.Exceptions
{
    public class WriteValueByAddressException : Exception
    {
        public WriteValueByAddressException() : base("Incorrect address or value")
        {
        }
    }
}
