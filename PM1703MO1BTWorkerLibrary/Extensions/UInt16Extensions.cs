namespace PM1703MO1BTWorkerLibrary.Extensions
{
    public static class UInt16Extensions
    {
        public static double Divide(this ushort val1, int val2)
        {
            var res = (double)(decimal.Divide((decimal)val1, (decimal)val2));

            return res;
        }
    }
}
