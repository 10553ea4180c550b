/*
 * Builds a new energy calibration from one to three fitted peaks with known energies. Peaks are
 * sorted by centroid, and each must have energy, centroid and FWHM of at least 1. Three peaks give
 * an exact quadratic, two give a line, and one changes only the gain of the current calibration.
 * Peak widths in channels become energy widths through the slope of the new curve. The result is
 * built through the current calibration's New, so its FWHM model is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalibrationCalculationLibrary
{
    internal class CPolinom
    {
        #region properties
        /// <summary>
        /// calibration
        /// </summary>
        private ICalibration Calibration { get; set; }
        #endregion

        #region ctors
        /// <summary>
        /// 
        /// </summary>
        /// <param name="calibration"></param>
        public CPolinom(ICalibration calibration)
        {
            Calibration = calibration;
        }
        #endregion

        #region public methds
        /// <summary>
        /// Расчитывает калибровку sа них
        /// </summary>
        /// <param name="peaks"></param>
        /// <returns>Новую калибровку</returns>
        /// <exception cref="ArgumentNullException">Peaks is null</exception>
        /// <exception cref="ArgumentException">Must be 1 - 3 calibeation points</exception>
        public ICalibration Calculate(IEnumerable<PeakInfo> peaks)
        {
            if (peaks == null)
                throw new ArgumentNullException();

            // After sorting, pi[0] has the lowest channel and the last entry the highest; the
            // three-point case uses these as its outer points.
            var pi = peaks.OrderBy(i => i.Centroide).ToArray();

            if (pi.Any(i => i.Energy < 1 || i.Centroide < 1 || i.Fwhm < 1))
                throw new ArgumentException("all peaks must be defined");

            ICalibration newCalibration;

            switch (pi.Length)
            {
                case 3:
                    // Fits the exact quadratic E = a + b·ch + c·ch² through three points. c comes
                    // from eliminating b between the differences to point 0; b and a then follow
                    // by back-substitution.
                    var cNew_3 = ((pi[1].Energy - pi[0].Energy - (pi[2].Energy - pi[0].Energy) * (pi[1].Centroide - pi[0].Centroide) / (pi[2].Centroide - pi[0].Centroide))
                               / (Math.Pow(pi[1].Centroide, 2) - Math.Pow(pi[0].Centroide, 2) - (pi[2].Centroide + pi[0].Centroide) * (pi[1].Centroide - pi[0].Centroide)));
                    var bNew_3 = (pi[2].Energy - pi[0].Energy - cNew_3 * (Math.Pow(pi[2].Centroide, 2) - Math.Pow(pi[0].Centroide, 2))) / (pi[2].Centroide - pi[0].Centroide);
                    var aNew_3 = pi[0].Energy - bNew_3 * pi[0].Centroide - cNew_3 * Math.Pow(pi[0].Centroide, 2);

                    // FWHM in energy = (b + 2c·ch) · FWHM in channels, taken at the lowest and
                    // highest peaks.
                    var fwhm1 = (bNew_3 * pi[0].Fwhm + 2 * cNew_3 * pi[0].Fwhm * pi[0].Centroide);
                    var fwhm2 = (bNew_3 * pi[2].Fwhm + 2 * cNew_3 * pi[2].Fwhm * pi[2].Centroide);
                    // New runs MakeFwhmPolinom, so equal energies, or a FWHM that does not rise
                    // with energy, make it throw.
                    newCalibration
                        = Calibration.New(aNew_3, bNew_3, cNew_3, fwhm1, pi[0].Energy, fwhm2, pi[2].Energy);
                    break;

                // Fits a straight line through two points. Peaks at channels 100 and 300 with
                // energies 200 and 600 give b = 2 and a = 0.
                case 2:
                    // для двух точек
                    var bNew_2 = (pi[1].Energy - pi[0].Energy) / (pi[1].Centroide - pi[0].Centroide);
                    var aNew_2 = pi[0].Energy - bNew_2 * pi[0].Centroide;

                    // коэффициент квадратичности для двухточечной калибровки равен 0
                    var cNew_2 = 0d;

                    var fwhm_2_1 = bNew_2 * pi[0].Fwhm;
                    var fwhm_2_2 = bNew_2 * pi[1].Fwhm;

                    newCalibration
                        = Calibration.New(aNew_2, bNew_2, cNew_2, fwhm_2_1, pi[0].Energy, fwhm_2_2, pi[1].Energy);
                    break;

                // Keeps A and C from the current calibration and solves only the gain, so the
                // curve passes through the single peak.
                case 1:
                    var aNew_1 = Calibration.A;
                    var cNew_1 = Calibration.C;

                    var bNew_1 = (pi[0].Energy - aNew_1 - cNew_1 * Math.Pow(pi[0].Centroide, 2)) / pi[0].Centroide;
                    var fwhm_1 = bNew_1 * pi[0].Fwhm;
                    // The new peak replaces whichever stored FWHM point is nearer in energy. The
                    // other point keeps its energy, but its FWHM is scaled by measured/predicted
                    // FWHM at the peak. For example, a prediction of 50 and a measured 55 multiply
                    // it by 1.1.
                    if (Math.Abs(pi[0].Energy - Calibration.Energy2) < Math.Abs(pi[0].Energy - Calibration.Energy1))
                    {
                        var fwhm_2 = fwhm_1;
                        var scaledFwhm1 = fwhm_1 / Calibration.GetFwhmValue(pi[0].Energy) * Calibration.Fwhm1;
                        newCalibration
                             = Calibration.New(aNew_1, bNew_1, cNew_1, scaledFwhm1, Calibration.Energy1, fwhm_2, pi[0].Energy);
                    }
                    else
                    {
                        newCalibration
                            = Calibration.New(aNew_1, bNew_1, cNew_1, fwhm_1, pi[0].Energy, fwhm_1 / Calibration.GetFwhmValue(pi[0].Energy) * Calibration.Fwhm2, Calibration.Energy2);
                    }
                    break;
                // Zero peaks, or more than three, are rejected.
                default:
                    throw new ArgumentException("Must be 1 - 3 calibeation points");
            }
            return newCalibration;
        }
        #endregion

    }
}
