namespace PM1703MO1BTWorkerLibrary.Math
{
    /// <summary>
    /// Описывает прямую линию.
    /// </summary>
    public interface IStraightLine
    {
        /// <summary>
        /// Свободный параметр.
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

        /// <summary>
        /// Получить значение y.
        /// </summary>
        double GetY(double x);

        /// <summary>
        /// Получить значение x.
        /// </summary>
        double GetX(double y);
    }
}
