/*
 * Mutable history row exposed through IHistoryRow, holding a time, a row type, two count values
 * and two double readings. IndicationInSv has a private setter that is never assigned here, so it
 * always reads false.
 */
using System;

namespace PM1703MO1BTWorkerLibrary.History
{
    class HistoryRow : IHistoryRow
    {
        public DateTime Time
        {
            get;
            set;
        }
        public float? CpsN
        {
            get;
            set;
        }
        public HistoryType Type
        {
            get;
            set;
        }
        public ushort? Cps
        {
            get;
            set;
        }
        public double? Der
        {
            get;
            set;
        }
        public double? De
        {
            get;
            set;
        }
        public bool IndicationInSv
        {
            get;
            private set;
        }
    }
}
