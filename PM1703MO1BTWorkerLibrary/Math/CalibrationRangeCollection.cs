using System.Collections.Generic;
using System.Linq;

namespace PM1703MO1BTWorkerLibrary.Math
{
    /// <summary>
    /// Калибровочные линии (по возрастанию энергии) с диапазонами каналов
    /// </summary>
    public class CalibrationRangeCollection : List<ICalibrationRange>
    {
        /// <summary>
        /// One range per CalibrationEnergies entry, in that order, so the last item is the 1408 keV
        /// line that TempratureWorker picks with LastOrDefault.
        /// </summary>
        public CalibrationRangeCollection(double coefficientB, double coefficientP, double coefficientQ)
            : base(CalibrationMath.CalibrationEnergies.Select(p => new CalibrationRange(p, coefficientB, coefficientP, coefficientQ)))
        {
        }
    }
}
