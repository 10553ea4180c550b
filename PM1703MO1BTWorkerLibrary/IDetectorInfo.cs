/*
 * Read-only snapshot of detector readings: count rate, accuracy, Der, temperature and spectrum
 * accumulation time.
 */
using System;

namespace PM1703MO1BTWorkerLibrary
{
    public interface IDetectorInfo
    {
        int Cps { get; }

        int Accuracy { get; }

        double Der { get; }

        short Temperature { get; }

        TimeSpan SpectrumAccumulationTime { get; }
    }
}
