namespace PM1703MO1BTWorkerLibrary.Math
{
    /// <summary>
    /// Калибровка E = A + B * ch + C * ch^2, найденная методом наименьших квадратов
    /// </summary>
    public class PolynomialRegressionInfo : IPolynomialRegressionInfo
    {
        /// <summary>
        /// C is 0 when only two centroids were fitted, and EnergyToChannel then takes its linear
        /// branch.
        /// </summary>
        public PolynomialRegressionInfo(double a, double b, double c)
        {
            A = a;
            B = b;
            C = c;
        }

        public double A { get; private set; }

        public double B { get; private set; }

        public double C { get; private set; }
    }
}
