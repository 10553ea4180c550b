using System;

namespace CalibrationCalculationLibrary
{
    /// <summary>
    /// interface for calibration
    /// calibration by square equation
    /// </summary>
    public interface ICalibration
    {
        /// <summary>
        /// offset coefficient at square equation
        /// </summary>
        double A { get; }

        /// <summary>
        /// gain coefficient at square equation
        /// </summary>
        double B { get; }

        /// <summary>
        /// kvadro coefficient at square equation
        /// </summary>
        double C { get; }

        /// <summary>
        /// Fwhm of 1-th calibration point
        /// </summary>
        double Fwhm1 { get; }

        /// <summary>
        /// Energy of 1-th calibration point
        /// </summary>
        double Energy1 { get; }

        /// <summary>
        /// Fwhm of 2-th calibration point
        /// </summary>
        double Fwhm2 { get; }

        /// <summary>
        /// Energy of 2-th calibration point
        /// </summary>
        double Energy2 { get; }

        /// <summary>
        /// get implementation new ICalibrataion object
        /// </summary>
        /// <param name="a">offset</param>
        /// <param name="b">gain</param>
        /// <param name="c">kvadro (can be = 0)</param>
        /// <param name="fwhm1">fwhm of 1-th calibration point</param>
        /// <param name="energy1">energy of 1-th calibration point</param>
        /// <param name="fwhm2">fwhm of 2-th calibration point</param>
        /// <param name="energy2">energy of 2-th calibration point</param>
        /// <returns></returns>
        ICalibration New(double a, double b, double c, double fwhm1, double energy1, double fwhm2, double energy2);

        /// <summary>
        /// calculate with fwhm calibration points foe making FWHM = Func(energy)
        /// </summary>
        void MakeFwhmPolinom();

        /// <summary>
        /// calculate fwhm for point with energy
        /// </summary>
        /// <param name="energy"></param>
        /// <returns></returns>
        double GetFwhmValue(double energy);

        /// <summary>
        /// calculate energy for point with channel (for quadratic equation)
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        double GetEnergyValue(double channel);
    }
}
