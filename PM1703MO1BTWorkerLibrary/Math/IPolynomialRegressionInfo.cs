namespace PM1703MO1BTWorkerLibrary.Math
{
    /// <summary>
    /// Информация о полиноме регрессии.
    /// </summary>
    public interface IPolynomialRegressionInfo
    {
        /// <summary>
        /// Коэффициент A.
        /// </summary>
        double A { get; }

        /// <summary>
        /// Коэффициент B.
        /// </summary>
        double B { get; }

        /// <summary>
        /// Коэффициент C.
        /// </summary>
        double C { get; }
    }
}
