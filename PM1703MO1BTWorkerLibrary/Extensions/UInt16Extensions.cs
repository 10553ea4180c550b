/*
 * Divides a ushort by an int in decimal arithmetic and returns a double; a zero divisor throws.
 */
namespace PM1703MO1BTWorkerLibrary.Extensions
{
    public static class UInt16Extensions
    {
        public static double Divide(this ushort val1, int val2)
        {
            return (double)decimal.Divide(val1, val2);
        }
    }
}
