/*
 * Divides and multiplies doubles in decimal arithmetic and converts the result back to double.
 */
namespace PM1703MO1BTWorkerLibrary.Extensions
{
    public static class DoubleExtensions
    {
        public static double Divide(this double val1, double val2)
        {
            // The cast to decimal throws OverflowException for NaN, infinity or values beyond
            // decimal range, and a zero divisor throws DivideByZeroException instead of producing
            // infinity.
            return (double)decimal.Divide((decimal)val1, (decimal)val2);
        }

        public static double Multiply(this double val1, double val2)
        {
            return (double)decimal.Multiply((decimal)val1, (decimal)val2);
        }
    }
}
