/*
 * Carries a list of history records to event handlers, holding the caller's list by reference
 * rather than a copy.
 */
using System;
using System.Collections.Generic;

namespace PM1703MO1BTWorkerLibrary.TechnologicalHistory
{
    public class TechnologicalHistoryEventArgs:EventArgs
    {
        public List<ITechnologicalHistory> Histories { get; private set; }

        public TechnologicalHistoryEventArgs(List<ITechnologicalHistory> histories)
        {
            Histories = histories;
        }

    }
}
