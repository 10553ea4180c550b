/*
 * Starts and stops receiving instrument data for a device given by serial number and software
 * version. The data arrives through ReceivedInstrumentData.
 */
using System;

namespace PM1703MO1BTWorkerLibrary
{
    public interface IReplayToolsWorker
    {
        event EventHandler<InstrumentDataEventArgs> ReceivedInstrumentData;

        void StartReceivingInstrumentData(string serial, string softwareVer);

        void StopReceivingInstrumentData();
    }
}
