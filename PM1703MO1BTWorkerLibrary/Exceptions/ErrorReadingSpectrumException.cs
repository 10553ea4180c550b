/*
 * Exception with a fixed message for a failure while reading a spectrum.
 */
using System;

namespace PM1703MO1BTWorkerLibrary.Exceptions
{
    public class ErrorReadingSpectrumException : Exception
    {
        public ErrorReadingSpectrumException() : base("Error reading the spectrum")
        {
        }
    }
}
