/*
 * Exception that carries a caller-supplied message describing a syntax error.
 */
using System;

namespace PM1703MO1BTWorkerLibrary.Exceptions
{
    public class SyntaxErrorException : Exception
    {
        public SyntaxErrorException(string msg) : base(msg)
        {
        }
    }
}
