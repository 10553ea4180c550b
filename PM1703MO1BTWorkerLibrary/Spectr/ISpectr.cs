using System;
using System.Collections.Generic;

namespace PM1703MO1BTWorkerLibrary.Spectr
{
    /// <summary>
    /// Спектр.
    /// </summary>
    public interface ISpectr : ICloneable
    {
        /// <summary>
        /// Получить температуру в градусах Цельсия.
        /// </summary>
        short Temperature { get; }

        /// <summary>
        /// Получить данные спектра.
        /// </summary>
        List<ushort> SpectrData { get; }

        /// <summary>
        /// Энергия ENER1 в кэВ (участка от 0 до 0.1/0.7 МэВ).
        /// </summary>
        double ENER1 { get; set; }

        /// <summary>
        /// Энергия ENER2 в кэВ (участка от 0 до 3/3 МэВ).
        /// </summary>
        double ENER2 { get; set; }

        /// <summary>
        /// Ширина на полувысоте FWHM1 пика 661.66 кэВ 137-Cs (в кэВ) (для участка от 0 до 0.1/0.7 МэВ).
        /// </summary>
        double FWHM1 { get; set; }

        /// <summary>
        /// Ширина на полувысоте FWHM2 пика 661.66 кэВ 137-Cs (в кэВ) (для участка от 0 до 3/3 МэВ).
        /// </summary>
        double FWHM2 { get; set; }

        /// <summary>
        /// Калибровка КаБэСи.
        /// </summary>
        double CfA { get; set; }

        /// <summary>
        /// Калибровка КаБэСи.
        /// </summary>
        double CfB { get; set; }

        /// <summary>
        /// Калибровка КаБэСи.
        /// </summary>
        double CfC { get; set; }

        /// <summary>
        /// Тип спектра. Если «N», то нейтронный спектр, иначе «B».
        /// </summary>
        string SpectrDeviceType { get; set; }

        /// <summary>
        /// Время начала спектра.
        /// </summary>
        DateTime StartTime { get; set; }

        /// <summary>
        /// Время спектра. 
        /// </summary>
        uint RealTime { get; set; }

        /// <summary>
        /// Серийный номер.
        /// </summary>
        string SerialNumber { get; set; }
    }
}
