using System;

namespace CalibrationCalculationLibrary
{
    /// <summary>
    /// кривая второго порядка
    /// </summary>
    internal class Quadratic
    {
        #region constants
        /// <summary>
        /// погрешность вычислений
        /// </summary>
        private const double TOLERANCE = 0.0000000001;
        #endregion

        #region variables
        private double A { get; set; }
        private double B { get; set; }
        private double C { get; set; }
        #endregion

        #region ctors
        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        internal Quadratic(double a, double b, double c)
        {
            A = a;
            B = b;
            C = c;
        }
        #endregion

        #region public methods
        /// <summary>
        /// вычислить по начениям А, В, С, для значения Х
        /// </summary>
        /// <param name="value">х (канал или энергия)</param>
        /// <returns>y (канаал или энергия)</returns>
        public double Calculate(double value)
        {
            // When C is within TOLERANCE of zero, the curve is treated as linear and inverted
            // directly. For example, A=2, B=3 and value 302 give 100.
            if (Math.Abs(C) < TOLERANCE)
            {
                if (Math.Abs(B) > TOLERANCE)
                    return (value - A) / B;

                throw new ArgumentException("C and B can't be 0");
            }

            #region квадратное уравнение
            // This solves C·x² + B·x + (A − value) = 0, so the constant term is A minus the input
            // value.
            var discriminant = B * B - 4 * (A - value) * C;
            if (discriminant < 0)
                throw new ArgumentException("the discriminant is less than 0");
            var x1 = (-B - Math.Sqrt(discriminant)) / (2 * C);
            var x2 = (-B + Math.Sqrt(discriminant)) / (2 * C);
            // The larger root is returned. For A=0, B=0, C=1 and value 4, the roots are −2 and 2,
            // and the result is 2.
            return Math.Max(x1, x2);
            #endregion
        }
        #endregion
    }
}
