/*
 * Describes one history event with its time, code, info byte, state word, dose values and count
 * rates. The nullable members let an event leave out values it does not carry.
 */
using System;
using PM1703MO1BTWorkerLibrary.History;

namespace PM1703MO1BTWorkerLibrary.History
{
    public interface IHistoryItemEvent
    {
        /// <summary>
        /// Время записи события
        /// </summary>
        DateTime Time { get; set; }

        byte Info { get; set; }

        ushort State { get; set; }

        Nullable<Double> DoseRate { get; set; } 

        Nullable<Double> Dose { get; set;}

        /// <summary>
        /// DoseTime is a non-nullable UInt32, unlike Dose, so it always holds a number.
        /// </summary>
        UInt32 DoseTime { get; set; }

        HistoryEventCode Code {get; set; }

        Nullable<UInt32> CPS { get; set; }

        Nullable<Single> CPS_N { get; set; }
    }
}
