using System;
using System.Collections.Generic;
using System.Linq;

namespace PM1703MO1BTWorkerLibrary.Spectr
{
    /// <summary>
    /// Defaults: E = 0 + 3 * ch with no quadratic term, and FWHM 20 keV at 122 keV and 50 keV at
    /// 662 keV.
    /// </summary>
    public class SpectrSpe : ISpectr, ICloneable
    {
        #region Fields

        /// <summary>
        /// These FWHM points match the constants in CalibrationMath.Fwhm; changing them here does
        /// not change that function.
        /// </summary>
        private double _ener1 = 122;
        private double _ener2 = 662;
        private double _fwhm1 = 20;
        private double _fwhm2 = 50;
        private double _cfC;
        /// <summary>
        /// At 3 keV per channel, 1024 channels span 3072 keV, the last entry of
        /// CalibrationMath.WindowEnergies.
        /// </summary>
        private double _cfB = 3;
        private double _cfA;

        #endregion

        #region Ctor

        /// <summary>
        /// Конструктор класса спектра
        /// </summary>
        /// <param name="data">Данные спектра</param>
        /// <param name="temp">Температура</param>
        public SpectrSpe(IEnumerable<UInt16> data, Int16 temp)
        {
            // The counts are copied into a new list, so later changes to the source sequence do
            // not affect this spectrum.
            SpectrData = data.ToList();
            Temperature = temp;
            SpectrDeviceType = "PM1703MA-II";
        }

        #endregion

        #region Implementation of ISpectr

        /// <summary>
        /// Температура
        /// </summary>
        public Int16 Temperature { get; private set; }

        /// <summary>
        /// Тип устройсва
        /// </summary>
        public string SpectrDeviceType { get; set; }

        /// <summary>
        /// Данные, количество каналов 2^16, в битах
        /// </summary>
        public List<UInt16> SpectrData { get; private set; }

        /// <summary>
        /// Время начала измерения
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Серийный номер
        /// </summary>
        public String SerialNumber { get; set; }
        
        /// <summary>
        /// Значение в ROI1
        /// </summary>
        public double ENER1
        {
            get { return _ener1; }
            set { _ener1 = value; }
        }

        /// <summary>
        /// Значение в ROI2
        /// </summary>
        public double ENER2
        {
            get { return _ener2; }
            set { _ener2 = value; }
        }

        /// <summary>
        /// Ширина линии в ROI1
        /// </summary>
        public double FWHM1
        {
            get { return _fwhm1; }
            set { _fwhm1 = value; }
        }

        /// <summary>
        /// Ширина линии в ROI2
        /// </summary>
        public double FWHM2
        {
            get { return _fwhm2; }
            set { _fwhm2 = value; }
        }

        /// <summary>
        /// Коэффициент А функции нелинейной калибровки
        /// </summary>
        public double CfA
        {
            get { return _cfA; }
            set { _cfA = value; }
        }

        /// <summary>
        /// Коэффициент B функции нелинейной калибровки
        /// </summary>
        public double CfB
        {
            get { return _cfB; }
            set { _cfB = value; }
        }

        /// <summary>
        /// Коэффициент С функции нелинейной калибровки
        /// </summary>
        public double CfC
        {
            get { return _cfC; }
            set { _cfC = value; }
        }


        /// <summary>
        /// Реальное время
        /// </summary>
        public uint RealTime { get; set; }

        #endregion
        #region Implementation of ICloneable

        /// <summary>
        /// The counts are copied into an independent list. Temperature goes through the constructor
        /// because its setter is private.
        /// </summary>
        public object Clone()
        {
            return new SpectrSpe(SpectrData.Select(p => p), Temperature)
            {
                SpectrDeviceType = SpectrDeviceType, StartTime = StartTime, SerialNumber = SerialNumber,
                ENER1 = ENER1, ENER2 = ENER2, FWHM1 = FWHM1, FWHM2 = FWHM2,
                CfA = CfA, CfB = CfB, CfC = CfC, RealTime = RealTime
            };
        }

        #endregion
    }
}
