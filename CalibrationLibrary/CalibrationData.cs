/*
 * Stores the quadratic channel-to-energy coefficients and two FWHM reference points, and models
 * FWHM as the square root of a straight line in energy. MakeFwhmPolinom must run before
 * GetFwhmValue, since FwhmA and FwhmB stay 0 until then; New and CalibrationCreator.Create both
 * call it.
 */
using System;

namespace CalibrationCalculationLibrary
{
    internal class CalibrationData : ICalibration
    {
        #region ctor
        public CalibrationData(double a, double b, double c, double fwhm1, double energy1, double fwhm2, double energy2)
        {
            A = a;
            B = b;
            C = c;
            Fwhm1 = fwhm1;
            Energy1 = energy1;
            Fwhm2 = fwhm2;
            Energy2 = energy2;
        }
        #endregion

        #region properties
        public double A { get; private set; }
        public double B { get; private set; }
        public double C { get; private set; }
        public double Fwhm1 { get; private set; }
        public double Energy1 { get; private set; }
        public double Fwhm2 { get; private set; }
        public double Energy2 { get; private set; }
        protected double FwhmA { get; set; }
        protected double FwhmB { get; set; }
        #endregion

        #region methods
        /// <summary>
        /// Orders the two points by energy, then requires distinct energies and a FWHM that
        /// strictly rises with energy; otherwise it throws ArgumentException.
        /// </summary>
        protected void CheckValues()
        {
            if (Energy1 > Energy2)
            {
                var energy1 = Energy1;
                var energy2 = Energy2;
                var fwhm1 = Fwhm1;
                var fwhm2 = Fwhm2;

                Swap(ref energy1, ref energy2);
                Swap(ref fwhm1, ref fwhm2);

                Energy1 = energy1;
                Energy2 = energy2;
                Fwhm1 = fwhm1;
                Fwhm2 = fwhm2;
            }

            if (Energy1 == Energy2)
                throw new ArgumentException();

            if (Fwhm1 >= Fwhm2)
                throw new ArgumentException();
        }

        public virtual void MakeFwhmPolinom()
        {
            CheckValues();

            // FWHM² is linear in energy through both points. (100, 10) and (500, 30) give FwhmB =
            // (900 - 100) / 400 = 2 and FwhmA = 100 - 200 = -100, so the FWHM at 300 is sqrt(500)
            // ≈ 22.4.
            FwhmB
                = (Math.Pow(Fwhm2, 2) - Math.Pow(Fwhm1, 2)) / (Energy2 - Energy1);

            FwhmA = Math.Pow(Fwhm1, 2) - FwhmB * Energy1;
        }

        public virtual double GetFwhmValue(double energy)
        {
            return Math.Sqrt(FwhmA + FwhmB * energy);
        }

        public double GetEnergyValue(double channel)
        {
            return A + B * channel + C * channel * channel;
        }

        /// <summary>
        /// Virtual, so callers holding only an ICalibration get a new object of the same kind with
        /// its FWHM model already built.
        /// </summary>
        public virtual ICalibration New(double a, double b, double c, double fwhm1, double energy1, double fwhm2, double energy2)
        {
            var calibration = new CalibrationData(a, b, c, fwhm1, energy1, fwhm2, energy2);
            calibration.MakeFwhmPolinom();
            return calibration;
        }

        private static void Swap<T>(ref T x, ref T y)
        {
            var temp = y;
            y = x;
            x = temp;
        }
        #endregion
    }
}
