/*
 * Numbers the kinds of history event as byte codes 0 through 23. IHistoryItemEvent.Code holds one
 * of them, so each code maps to one named event.
 */
namespace PM1703MO1BTWorkerLibrary.History
{
    public enum HistoryEventCode : byte
    {
        /// <summary>
        /// Zero is Unknown, so a Code left at its default value reads as Unknown rather than as a
        /// real event.
        /// </summary>
        Unknown = 0,

        On = 1,

        Off = 2,

        Calibration = 3,

        Backround = 4,

        AlarmSearch = 5,

        AlertStopDer = 6,

        AlarmNeutron = 7,

        DoseRateThreshold1 = 8,

        DoseRateThreshold2 = 9,

        DoseRateOvl = 10,

        DoseThreshold1 = 11,

        DoseThreshold2 = 12,

        DoseOvl = 13,

        DoseReset = 14,

        Sigma = 15,

        Sound = 16,

        Vibro = 17,

        Radio = 18,

        Mode = 19,

        Battery = 20,

        ScreenMode = 21,

        MaxDer = 22,

        Error = 23,
    }
}
