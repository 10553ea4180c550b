// Стенд вместо библиотеки единиц изготовителя (Galraro.DimUnits), которой нет вне его сборок:
// только то, что вызывает проект. TexasConverter переводит 32-битное число с плавающей точкой
// формата TMS320 (порядок в старшем байте, затем знак и 23 бита мантиссы) в double;
// UnitValue и UnitCode - значение дозы или мощности дозы в единицах, с переводом в кратную единицу.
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

namespace Galraro.DimUnits
{
    /// <summary>
    /// единицы мощности дозы и дозы: зиверты и рентгены с кратными приставками
    /// </summary>
    public enum UnitCode
    {
        uSvh, mSvh, Svh,
        uRh, mRh, Rh,
        uSv, mSv, Sv,
        uR, mR, R
    }

    /// <summary>
    /// Значение в единицах: от 1000 и больше переводится в следующую приставку (мк -> м -> без приставки)
    /// </summary>
    public class UnitValue
    {
        // единицы одного ряда от меньшей к большей, шаг 1000
        private static readonly UnitCode[][] Scales =
        {
            new[] { UnitCode.uSvh, UnitCode.mSvh, UnitCode.Svh },
            new[] { UnitCode.uRh, UnitCode.mRh, UnitCode.Rh },
            new[] { UnitCode.uSv, UnitCode.mSv, UnitCode.Sv },
            new[] { UnitCode.uR, UnitCode.mR, UnitCode.R }
        };

        private static readonly string[] Names =
        {
            "uSv/h", "mSv/h", "Sv/h", "uR/h", "mR/h", "R/h", "uSv", "mSv", "Sv", "uR", "mR", "R"
        };

        public UnitValue(double value, UnitCode code)
        {
            var scale = Array.Find(Scales, p => Array.IndexOf(p, code) >= 0);
            var index = Array.IndexOf(scale, code);
            while (Math.Abs(value) >= 1000 && index < scale.Length - 1)
            {
                value /= 1000;
                index++;
            }
            Value = value;
            Code = scale[index];
        }

        public double Value { get; private set; }

        public UnitCode Code { get; private set; }

        /// <summary>
        /// число с заданным количеством знаков после запятой и единица
        /// </summary>
        public string ToString(int digits)
        {
            return Math.Round(Value, digits).ToString("0." + new string('#', digits), System.Globalization.CultureInfo.InvariantCulture) + " " + Names[(int)Code];
        }

        public override string ToString()
        {
            return ToString(2);
        }
    }
}
