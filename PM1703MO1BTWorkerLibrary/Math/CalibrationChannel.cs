/*
 * Pairs a window boundary energy with its channel. The energy is fixed at construction, while the
 * channel stays writable so a caller can adjust it after it is computed.
 */
namespace PM1703MO1BTWorkerLibrary.Math
{
    /// <summary>
    /// Граница энергетического окна и её канал
    /// </summary>
    public class CalibrationChannel : ICalibrationChannel
    {
        public CalibrationChannel(ushort windowEnergy, double channel)
        {
            WindowEnergy = windowEnergy;
            Channel = channel;
        }

        public ushort WindowEnergy { get; private set; }

        public double Channel { get; set; }
    }
}
