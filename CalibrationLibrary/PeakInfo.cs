namespace CalibrationCalculationLibrary
{
    /// <summary>
    /// информация о пике
    /// </summary>
    public class PeakInfo
    {
        /// <summary>
        /// положение центра
        /// </summary>
        public double Centroide { get; internal set; }

        /// <summary>
        /// ширина пика
        /// </summary>
        public double Fwhm { get; internal set; }

        /// <summary>
        /// левая граница
        /// </summary>
        public int LoChannel { get; internal set; }

        /// <summary>
        /// правая граница
        /// </summary>
        public int HiChannel { get; internal set; }

        /// <summary>
        /// линейная составляющая А
        /// </summary>
        public double LinA { get; internal set; }

        /// <summary>
        /// линейная составляющая В Y = A + B * X
        /// </summary>
        public double LinB { get; internal set; }

        /// <summary>
        /// амплитуда
        /// </summary>
        public double Amplitude { get; internal set; }

        /// <summary>
        /// энергия
        /// </summary>
        public double Energy { get; set; }

        /// <summary>
        /// Outside the library only Energy has a public setter. The other values can only be filled
        /// in from inside this assembly.
        /// </summary>
        public PeakInfo()
        { }
    }
}
