/*
 * Exception for a centroid that cannot be found, with either a default message or a
 * caller-supplied one.
 */
using System;

namespace PM1703MO1BTWorkerLibrary.Exceptions
{
    public class CentroidNotFoundException : Exception
    {
        public CentroidNotFoundException() : base("Centroid not found")
        { }

        public CentroidNotFoundException(string message) : base(message)
        { }
    }
}
