/*
 * Pairs a read-only live-time TimeSpan with a ushort array of channel values.
 */
using System;

namespace PM1703MO1BTWorkerLibrary.ANSIHelpers
{
    public interface IChannelData
    {
        TimeSpan LiveTimeDuration {get;}

        ushort[] Value {get;}
    }
}
