/*
 * Replaces the FWHM model with a straight line in energy up to 511; above that, the value at 511
 * is scaled by (energy / 511)^0.55. Here FwhmA is the slope and FwhmB the intercept, the reverse
 * of the base class. Base CheckValues orders the points first.
 */
using System;

namespace CalibrationCalculationLibrary
{
    internal class CalibrationDataNaI : CalibrationData
    {
        #region constants
        private const double MEDIUM_VALUE = 511;
        private const double MAGIC_COEFF = 57;
        #endregion

        #region methods
        public CalibrationDataNaI(double a, double b, double c, double fwhm1, double energy1, double fwhm2, double energy2)
            : base(a, b, c, fwhm1, energy1, fwhm2, energy2)
        { }

        public override void MakeFwhmPolinom()
        {
            CheckValues();

            if (Energy1 <= MEDIUM_VALUE && Energy2 <= MEDIUM_VALUE)
            {
                FwhmA
                   = (Fwhm2 - Fwhm1) / (Energy2 - Energy1);

                FwhmB
                    = Fwhm1 - FwhmA * Energy1;
            }
            else if (Energy1 >= MEDIUM_VALUE && Energy2 >= MEDIUM_VALUE)
            {
                // Both points at or above 511: only point 2 is used. FwhmA·(511 + 57) equals Fwhm2
                // / (Energy2 / 511)^0.55, so the curve passes through point 2.
                FwhmA
                    = Fwhm2 / (MEDIUM_VALUE + MAGIC_COEFF) / Math.Pow((Energy2 / MEDIUM_VALUE), 0.55);

                FwhmB
                    = MAGIC_COEFF * FwhmA;

            }
            else
            {
                // Points on both sides of 511: point 2 is scaled back to 511 and the line joins
                // point 1 to it. Example: (100, 20) and (1022, 73.2) give 73.2 / 2^0.55 ≈ 50, so
                // the slope is (50 - 20) / 411 ≈ 0.073.
                FwhmA
                    = (Fwhm2 / Math.Pow((Energy2 / MEDIUM_VALUE), 0.55) - Fwhm1) / (MEDIUM_VALUE - Energy1);
                FwhmB
                    = Fwhm1 - FwhmA * Energy1;
            }

        }

        public override double GetFwhmValue(double energy)
        {
            if (energy <= MEDIUM_VALUE)
            {
                return FwhmA * energy + FwhmB;
            }
            else
            {
                // Continuous at 511, because above it the linear value at 511 is multiplied by
                // (energy / 511)^0.55.
                return (FwhmA * MEDIUM_VALUE + FwhmB) * Math.Pow((energy / MEDIUM_VALUE), 0.55);
            }
        }

        public override ICalibration New(double a, double b, double c, double fwhm1, double energy1, double fwhm2, double energy2)
        {
            var calibration = new CalibrationDataNaI(a, b, c, fwhm1, energy1, fwhm2, energy2);
            calibration.MakeFwhmPolinom();
            return calibration;
        }
        #endregion
    }
}
