using System;

namespace CalibrationCalculationLibrary
{
    /// <summary>
    /// types of detcters
    /// </summary>
    public enum DetectorType
    {
        CsI,
        NaI
    }

    /// <summary>
    /// class for making implementation of ICalibration interface
    /// </summary>
    public static class CalibrationCreator
    {
        /// <summary>
        /// create object of ICalibration
        /// </summary>
        /// <param name="type">detector type</param>
        /// <param name="a">offset coefficient at square equation (A)</param>
        /// <param name="b">gain coefficient at square equation (B)</param>
        /// <param name="c">kvadro coefficient at square equation (C) (can be 0)</param>
        /// <param name="fwhm1">Fwhm of 1-th calibration point</param>
        /// <param name="energy1">Energy of 1-th calibration point</param>
        /// <param name="fwhm2">Fwhm of 2-th calibration point</param>
        /// <param name="energy2">Energy of 2-th calibration point</param>
        /// <returns>implementation of ICalibration to use for searching peaks</returns>
        /// <exception cref="NotSupportedException"/>
        /// <exception cref="ArgumentException"/>
        public static ICalibration Create(DetectorType type, double a, double b, double c, double fwhm1, double energy1, double fwhm2, double energy2)
        {
            ICalibration calibration;
            switch (type)
            {
                case DetectorType.CsI:
                    calibration = new CalibrationData(a, b, c, fwhm1, energy1, fwhm2, energy2);
                    break;
                case DetectorType.NaI:
                    calibration = new CalibrationDataNaI(a, b, c, fwhm1, energy1, fwhm2, energy2);
                    break;
                default:
                    // Any other value, such as an integer cast to DetectorType, ends here instead
                    // of returning null.
                    throw new NotSupportedException();
            }
            // Create always calls MakeFwhmPolinom before returning, so callers receive a
            // calibration whose FWHM-versus-energy polynomial is already built from the two
            // calibration points.
            calibration.MakeFwhmPolinom();
            return calibration;
        }
    }
}
