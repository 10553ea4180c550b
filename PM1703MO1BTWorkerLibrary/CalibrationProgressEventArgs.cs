/*
 * Reports calibration progress to event handlers as a percentage plus estimated elapsed and
 * remaining time. The constructor sets the values once and does not range-check them, so percent
 * is stored exactly as given.
 */
using System;

namespace PM1703MO1BTWorkerLibrary
{
    public class CalibrationProgressEventArgs : EventArgs
    {
        public int Percent
        {
            get;
            private set;
        }

        public TimeSpan EstimatedTimeLeft
        {
            get;
            private set;
        }

        public TimeSpan EstimatedTimePassed
        {
            get;
            private set;
        }

        public CalibrationProgressEventArgs(int percent, TimeSpan estimatedTimeLeft, TimeSpan estimatedTimePassed)
        {
            Percent = percent;
            EstimatedTimeLeft = estimatedTimeLeft;
            EstimatedTimePassed = estimatedTimePassed;
        }
    }
}
