/*
 * Carries the outcome of a finished calibration to event handlers: whether the user cancelled it,
 * when it began and how long it ran. All three values are fixed by the constructor.
 */
using System;

namespace PM1703MO1BTWorkerLibrary
{
    public class CalibrationCompletedEventArgs : EventArgs
    {
        public DateTime BeginTime
        {
            get;
            private set;
        }

        public TimeSpan Time
        {
            get;
            private set;
        }

        public bool UserCancel
        {
            get;
            private set;
        }

        public CalibrationCompletedEventArgs(bool userCancel, DateTime beginTime, TimeSpan time)
        {
            UserCancel = userCancel;
            BeginTime = beginTime;
            Time = time;
        }
    }
}
