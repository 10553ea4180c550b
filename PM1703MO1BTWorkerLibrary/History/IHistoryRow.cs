using System;

namespace PM1703MO1BTWorkerLibrary.History
{
    public interface IHistoryRow
    {
        DateTime Time { get; set; }

        /// <summary>
        /// Тип строки в истории
        /// </summary>
        HistoryType Type { get; set; }

        /// <summary>
        /// Значения счета во входном окне при регистрации сообщения или значения porog_T1 при событии OFF
        /// </summary>
        Nullable<ushort> Cps { get; set; }

        /// <summary>
        /// CPS+CPS_N или Count_U для прибора с настройкой только по CPS_U
        /// </summary>
        Nullable<float> CpsN { get; set; }

        /// <summary>
        /// Der and De are nullable, so a missing value stays distinct from 0.0.
        /// </summary>
        Nullable<double> Der { get; set;} // мкЗв/час

        Nullable<double> De { get; set;} // усложненный счет

        /// <summary>
        /// This is the only member of the row without a setter.
        /// </summary>
        bool IndicationInSv { get; }
    }
}
