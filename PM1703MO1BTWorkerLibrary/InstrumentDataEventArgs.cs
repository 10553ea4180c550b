using System;
using PM1703ReplayTools.ANSI;

namespace PM1703MO1BTWorkerLibrary
{
    /// <summary>
    /// Аргументы события <see cref="IReplayToolsWorker.ReceivedInstrumentData"/>: данные ANSI N42, снятые с прибора
    /// </summary>
    public class InstrumentDataEventArgs : EventArgs
    {
        /// <summary>
        /// Set only in the constructor, so the payload cannot change after the event is raised.
        /// </summary>
        public InstrumentData InstrumentData { get; private set; }

        public InstrumentDataEventArgs(InstrumentData instrumentData)
        {
            InstrumentData = instrumentData;
        }
    }
}
