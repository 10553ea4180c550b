/*
 * Declares starting a calibration for a given number of minutes and breaking it off. Progress is
 * reported through events and can also be polled.
 */
using System;

namespace PM1703MO1BTWorkerLibrary
{
    public interface IDeviceCalibration
    {
        int CurrentProgress { get; }

        TimeSpan EstimatedTimeLeft { get; }

        event EventHandler<CalibrationProgressEventArgs> ProgressChanged;

        event EventHandler<CalibrationCompletedEventArgs> CalibrationCompleted;

        void StartCalibration(int minutes);

        void BreakCalibration();
    }
}
