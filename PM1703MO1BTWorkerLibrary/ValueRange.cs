/*
 * Closed numeric range over any value type that can be treated as a double. Construction rejects
 * types that cannot be, and ranges whose minimum exceeds the maximum.
 */
using System;
using System.Globalization;

namespace PM1703MO1BTWorkerLibrary
{
    /// <summary>
    /// Класс диапазона
    /// </summary>
    /// <typeparam name="TNumeric"></typeparam>
    public class ValueRange<TNumeric> : IValueRange<TNumeric>
        where TNumeric : struct
    {
        public ValueRange(TNumeric min, TNumeric max)
        {
            double valMin = 0, valMax = 0;
            // Support is tested by formatting each bound and parsing it back as a double with the
            // current culture. int and double pass, while a type such as bool throws
            // TypeLoadException.
            if (!Double.TryParse(min.ToString(), out valMin) || 
                !Double.TryParse(max.ToString(), out valMax))
            {
                throw new TypeLoadException("This type don't support");
            }
            // Equal bounds are allowed. The single string argument becomes the exception's
            // ParamName.
            if (valMin > valMax)
            {
                throw new ArgumentOutOfRangeException("Min value greater than max value");
            }
            Min = min;
            Max = max;
        }

        #region Implementation of IValueRange<TNumeric>

        ///
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        ///
        public override string ToString()
        {
            // A fixed '.' separator and no grouping give output such as (1.5 - 1000) on any
            // culture.
            var numberFormatInfo = new NumberFormatInfo()
                {
                    NumberDecimalSeparator = ".",
                    NumberGroupSeparator = string.Empty
                };
            return string.Format("({0} - {1})", Convert.ToDouble(Min).ToString(numberFormatInfo),
                                 Convert.ToDouble(Max).ToString(numberFormatInfo));
        } 

        /// <summary>
        /// Минимальное значение
        /// </summary>
        public TNumeric Min { get; private set; }

        /// <summary>
        /// Максимальное значение
        /// </summary>
        public TNumeric Max { get; private set; }

        /// <summary>
        /// Входит ли значений в диапазон
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public bool EnterInRange(TNumeric val)
        {
            // Values are compared as doubles with both ends inclusive, e.g. 10 lies inside (0 -
            // 10).
            var min = Convert.ToDouble(Min);
            var max = Convert.ToDouble(Max);
            var v = Convert.ToDouble(val);

            return min <= v && v <= max;
        } 

        #endregion
    }
}
