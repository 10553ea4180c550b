/*
 * Hands a list of history rows to event handlers. The list reference is stored as given, so
 * handlers and the raiser share the same list.
 */
using System;
using System.Collections.Generic;
using PM1703MO1BTWorkerLibrary.History;

namespace PM1703MO1BTWorkerLibrary
{
    public class HistoryRowsEventArgs : EventArgs
    {
        public List<IHistoryRow> Collection
        {
            get;
            private set;
        }

        public HistoryRowsEventArgs(List<IHistoryRow> historyRowCollection)
        {
            Collection = historyRowCollection;
        }
    }
}
