/*
 * Gives each history row type a fixed code value. IHistoryRow.Type holds one of these codes.
 */
namespace PM1703MO1BTWorkerLibrary.History
{
    /// <summary>
    /// The underlying type is int, though every value lies between 0x30 and 0x76. No member is
    /// zero, so a default Type matches no name.
    /// </summary>
    public enum HistoryType
    {

        DeviceOff = 0x30,

        DeviceOn = 0x31,

        Calibration = 0x43,

        Background = 0x46,

        Alaram = 0x41,

        AlaramN = 0x4E,

        DerThreshold1Alarm = 0x47,

        DerThreshold2Alarm = 0x67,

        OverloadDer = 0x4F,

        OverloadDe = 0x6F,

        DeThreshold1Alarm = 0x44,

        DeThreshold2Alarm = 0x64,

        ResetDe = 0x52,

        ChangedNCoefficent = 0x53,

        ChangedSignaling = 0x73,

        ChangedVibro = 0x76,

        LowBattery = 0x62,

        BatteryLow = 0x42,

        Overload = 0x4C,

        ChangedSound = 0x5A,

        ChangedLight = 0x58,

        ChangedSigmaGamma = 0x59,

        ChangedSigmaNeutron = 0x57,
    }
}
