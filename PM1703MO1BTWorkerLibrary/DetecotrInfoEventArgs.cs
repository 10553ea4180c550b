using System;

namespace PM1703MO1BTWorkerLibrary
{
    /// <summary>
    /// Аргументы события <see cref="IDeviceWorker.ReceivedDetectorInfo"/>
    /// </summary>
    public class DetecotrInfoEventArgs : EventArgs
    {
        public IDetectorInfo DetectorInfo { get; private set; }

        public DetecotrInfoEventArgs(IDetectorInfo detectorInfo)
        {
            DetectorInfo = detectorInfo;
        }
    }
}
