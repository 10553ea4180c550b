/*
 * Wraps one detector description for subscribers of ReceivedDetectorInfo; the value is set once,
 * in the constructor.
 */
using System;

namespace PM1703MO1BTWorkerLibrary
{
    /// <summary>
    /// Аргументы события <see cref="IDeviceWorker.ReceivedDetectorInfo"/>
    /// </summary>
    public class DetectorInfoEventArgs : EventArgs
    {
        public IDetectorInfo DetectorInfo { get; private set; }

        public DetectorInfoEventArgs(IDetectorInfo detectorInfo)
        {
            DetectorInfo = detectorInfo;
        }
    }
}
