using System;
using System.Collections.Generic;

namespace CalibrationCalculationLibrary
{
    /// <summary>
    /// helper class for using CalibrationLibray
    /// </summary>
    public sealed class CalibrationLibrary
    {
        #region ctors
        /// <summary>
        /// create an instance of object of class
        /// </summary>
        /// <param name="calibration">object that implements ICalibration interface (use CalibrationCreator)</param>
        /// <param name="spectrum">spectrum where peaks is to be searched</param>
        /// <exception cref="ArgumentNullException"/>
        public CalibrationLibrary(ICalibration calibration, int[] spectrum)
        {
            // An empty spectrum is rejected with the same ArgumentNullException as a null one, so
            // the other methods can rely on at least one channel.
            if (calibration == null || spectrum == null || spectrum.Length == 0)
                throw new ArgumentNullException();

            Calibration = calibration;
            Spectrum = spectrum;
        }
        #endregion

        #region properties
        /// <summary>
        /// calibration
        /// </summary>
        private ICalibration Calibration { get; set; }

        /// <summary>
        /// spectrum
        /// </summary>
        private int[] Spectrum { get; set; }
        #endregion

        #region methods
        /// <summary>
        /// find peak's info in the area
        /// </summary>
        /// <param name="loChannel">left value of the area</param>
        /// <param name="hiChannel">right value of the area</param>
        /// <returns>object with info about found peak</returns>
        /// <exception cref="ArgumentException"/>
        /// <exception cref="Exception"/>
        public PeakInfo FindPeakInArea(int loChannel, int hiChannel)
        {
            // A new CPeak is built on every call from the stored calibration and spectrum, so this
            // object keeps no search state between calls.
            var peak = new CPeak(Calibration, Spectrum);
            return peak.FindPeakInArea(loChannel, hiChannel);
        }

        /// <summary>
        /// make polinomal calibration by peak's info
        /// </summary>
        /// <param name="peaks"></param>
        /// <returns>ICalibration object</returns>
        /// <exception cref="ArgumentException">Must be 1 - 3 calibeation points</exception>
        public ICalibration PolinomCalculation(IEnumerable<PeakInfo> peaks)
        {
            // The result is a separate ICalibration. Calibration is never reassigned after the
            // constructor, so ChannelToEnergy and EnergyToChannel keep using the original
            // coefficients.
            var cp = new CPolinom(Calibration);
            return cp.Calculate(peaks);
        }

        /// <summary>
        /// convert channel to energy by quadratic approximation
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public double ChannelToEnergy(double channel)
        {
            // E = A + B·ch + C·ch². For example, A=2, B=3, C=0.001 and ch=100 give 2+300+10=312.
            return Calibration.A + Calibration.B * channel + Calibration.C * Math.Pow(channel, 2);
        }

        /// <summary>
        /// convert energy to channel by quadratic approximation
        /// </summary>
        /// <param name="energy"></param>
        /// <returns></returns>
        public double EnergyToChannel(double energy)
        {
            // Inverse of ChannelToEnergy. With A=2, B=3, C=0, an energy of 302 gives channel 100.
            // It throws ArgumentException when B and C are both near zero or when there is no real
            // root.
            var quadr = new Quadratic(Calibration.A, Calibration.B, Calibration.C);
            return quadr.Calculate(energy);
        }
        #endregion

    }
}
