// Стенд вместо библиотеки единиц изготовителя (Galraro.DimUnits), которой нет вне его сборок:
// только то, что вызывает проект. TexasConverter переводит 32-битное число с плавающей точкой
// формата TMS320 (порядок в старшем байте, затем знак и 23 бита мантиссы) в double.
using System;

namespace Galraro.DimUnits
{
    public static class TexasConverter
    {
        public static double BYTE_TO_DOUBLE(byte[] data, int offset)
        {
            var word = BitConverter.ToUInt32(data, offset);
            var exponent = (sbyte)(word >> 24);
            if (exponent == -128)
                return 0;

            var fraction = (word & 0x7FFFFF) / (double)(1 << 23);
            var mantissa = (word & 0x800000) == 0 ? 1 + fraction : -2 + fraction;
            return mantissa * Math.Pow(2, exponent);
        }
    }
}
