using System.Collections.Generic;
using System.Linq;
using PM1703MO1BTWorkerLibrary.Exceptions;

namespace PM1703MO1BTWorkerLibrary.Math
{
    /// <summary>
    /// Расчёт температурной калибровки: полином по найденным центроидам и каналы окон по нему
    /// </summary>
    public static class CalibrationMath
    {
        /// <summary>
        /// Калибровочные линии, кэВ: те, что SpectrHelpers пишет в $ENER_DATA файла .spe
        /// </summary>
        public static readonly double[] CalibrationEnergies = { 344.28, 1408 };

        /// <summary>
        /// Границы восьми окон прибора (восемь чисел окна температурной таблицы), кэВ:
        /// нижние границы окон W0..W5 и верхняя граница W5 из энергетической калибровки N42
        /// (45 96 170 475 777 1380 3000) и конец спектра из 1024 каналов при 3 кэВ на канал (SpectrSpe)
        /// </summary>
        public static readonly ushort[] WindowEnergies = { 45, 96, 170, 475, 777, 1380, 3000, 3072 };

        /// <summary>
        /// FWHM линии, кэВ: FWHM^2 линейна по энергии, через точки SpectrSpe по умолчанию (20 кэВ при 122, 50 кэВ при 662)
        /// </summary>
        public static double Fwhm(double energy)
        {
            // Gives b = (2500 - 400) / 540 ≈ 3.889, so Fwhm(662) = sqrt(400 + 3.889 * 540) = 50.
            // Below about 19.1 keV the radicand is negative and the result is NaN.
            const double e1 = 122, f1 = 20, e2 = 662, f2 = 50;
            var b = (f2 * f2 - f1 * f1) / (e2 - e1);
            return System.Math.Sqrt(f1 * f1 + b * (energy - e1));
        }

        /// <summary>
        /// Канал для энергии по калибровке E = A + B * ch + C * ch^2 (корень в области положительного наклона)
        /// </summary>
        public static double EnergyToChannel(double energy, double a, double b, double c)
        {
            // With c near zero the quadratic formula would divide by zero, so the linear inverse
            // is used instead.
            if (System.Math.Abs(c) < 1e-12)
                return (energy - a) / b;
            // Uses the '+' root. Example: a = 0, b = 3, c = 0.001, E = 662 gives (-3 +
            // sqrt(11.648)) / 0.002 ≈ 206.4. A negative discriminant yields NaN.
            return (-b + System.Math.Sqrt(b * b - 4 * c * (a - energy))) / (2 * c);
        }

        /// <summary>
        /// Полином наименьших квадратов E(ch) через центроиды найденных линий: по двум линиям прямая, по трём и более парабола
        /// </summary>
        /// <exception cref="CentroidNotFoundException">найдено меньше двух центроидов</exception>
        /// <exception cref="CalibrationMathException">по центроидам полином не решается</exception>
        public static IPolynomialRegressionInfo PolynomialRegression(IEnumerable<ICalibrationRange> ranges)
        {
            // Ranges without a centroid are dropped. Each point is {channel, energy}.
            var points = ranges.Where(p => p.Centroid.HasValue).Select(p => new[] { p.Centroid.Value, p.Energy }).ToList();
            if (points.Count < 2)
                throw new CentroidNotFoundException(string.Format("Not enough centroids for the calibration: {0} found, 2 needed", points.Count));

            // Two points give degree 1 and three or more give degree 2; the degree never exceeds
            // 2.
            var degree = System.Math.Min(2, points.Count - 1);
            // нормальные уравнения (X^T X) k = X^T y
            var n = degree + 1;
            // Augmented n x (n+1) matrix: m[i, j] = Σ ch^(i+j), and the last column holds Σ E *
            // ch^i.
            var m = new double[n, n + 1];
            foreach (var p in points)
                for (var i = 0; i < n; i++)
                {
                    for (var j = 0; j < n; j++)
                        m[i, j] += System.Math.Pow(p[0], i + j);
                    m[i, n] += p[1] * System.Math.Pow(p[0], i);
                }

            var k = Solve(m, n);
            // C is 0 for a straight-line fit.
            return new PolynomialRegressionInfo(k[0], k[1], degree == 2 ? k[2] : 0);
        }

        /// <summary>
        /// Каналы границ окон прибора по полиному
        /// </summary>
        public static List<ICalibrationChannel> CalculateWindowChannels(IPolynomialRegressionInfo info)
        {
            return WindowEnergies
                .Select(p => (ICalibrationChannel)new CalibrationChannel(p, EnergyToChannel(p, info.A, info.B, info.C)))
                .ToList();
        }

        private static double[] Solve(double[,] m, int n)
        {
            for (var col = 0; col < n; col++)
            {
                // Partial pivoting: picks the row at or below col with the largest absolute value
                // in this column.
                var pivot = Enumerable.Range(col, n - col).OrderByDescending(r => System.Math.Abs(m[r, col])).First();
                // A near-zero pivot means the system is singular, for example when all centroids
                // sit at the same channel.
                if (System.Math.Abs(m[pivot, col]) < 1e-12)
                    throw new CalibrationMathException("The centroids do not define a calibration");
                for (var j = 0; j <= n; j++)
                {
                    var t = m[col, j];
                    m[col, j] = m[pivot, j];
                    m[pivot, j] = t;
                }
                // Gauss-Jordan elimination clears rows both above and below, leaving a diagonal
                // matrix that the return divides through.
                for (var r = 0; r < n; r++)
                {
                    if (r == col)
                        continue;
                    var f = m[r, col] / m[col, col];
                    for (var j = col; j <= n; j++)
                        m[r, j] -= f * m[col, j];
                }
            }
            return Enumerable.Range(0, n).Select(i => m[i, n] / m[i, i]).ToArray();
        }
    }
}
