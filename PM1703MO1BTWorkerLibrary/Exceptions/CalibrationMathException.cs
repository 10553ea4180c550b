/*
 * Exception that carries a caller-supplied message for a failed calibration calculation.
 */
using System;

namespace PM1703MO1BTWorkerLibrary.Exceptions
{
    public class CalibrationMathException : Exception
    {
        public CalibrationMathException(string msg) : base(msg)
        {
        }
    }
}
