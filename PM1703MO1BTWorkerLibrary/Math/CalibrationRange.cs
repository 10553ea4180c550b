using System;

namespace PM1703MO1BTWorkerLibrary.Math
{
    /// <summary>
    /// Калибровочная линия и диапазон каналов, в котором ищется её пик
    /// </summary>
    public class CalibrationRange : ICalibrationRange
    {
        /// <summary>
        /// Channels are computed once here. Call RecalculateChannels after the coefficients change.
        /// </summary>
        public CalibrationRange(double energy, double coefficientB, double coefficientP, double coefficientQ)
        {
            Energy = energy;
            RecalculateChannels(coefficientB, coefficientP, coefficientQ);
        }

        public double Energy { get; private set; }

        public double? Centroid { get; set; }

        public ushort LeftChannel { get; set; }

        public ushort RightChannel { get; set; }

        /// <summary>
        /// Диапазон: энергия линии ± её FWHM, в каналах по калибровке E = P + B * ch + Q * ch^2
        /// </summary>
        public void RecalculateChannels(double coefficientB, double coefficientP, double coefficientQ)
        {
            var fwhm = CalibrationMath.Fwhm(Energy);
            LeftChannel = ToChannel(Energy - fwhm, coefficientB, coefficientP, coefficientQ);
            RightChannel = ToChannel(Energy + fwhm, coefficientB, coefficientP, coefficientQ);
        }

        private static ushort ToChannel(double energy, double coefficientB, double coefficientP, double coefficientQ)
        {
            // P is the constant term, B the linear term and Q the quadratic term, which matches
            // EnergyToChannel(energy, a, b, c).
            var channel = CalibrationMath.EnergyToChannel(energy, coefficientP, coefficientB, coefficientQ);
            // Negative channels are clamped to 0. Math.Round rounds halves to even, so 2.5 becomes
            // 2. Values above 65535 throw OverflowException.
            return Convert.ToUInt16(System.Math.Max(0, System.Math.Round(channel)));
        }
    }
}
