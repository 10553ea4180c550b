/*
 * Declares reading and clearing device history. Rows are reported through ReadHistoryCompleted.
 */
using System;
using System.Collections.Generic;

namespace PM1703MO1BTWorkerLibrary.History
{
    public interface IDeviceHistoryWorker
    {
        List<IHistoryRow> LatestHistoryRowCollection { get; }

        event EventHandler<HistoryRowsEventArgs> ReadHistoryCompleted;

        /// <summary>
        /// Returns void, so rows reach the caller only through the event or
        /// LatestHistoryRowCollection.
        /// </summary>
        void ReadHistory();

        void ClearHistory();
    }
}
