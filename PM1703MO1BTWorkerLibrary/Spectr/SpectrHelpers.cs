/*
 * Writes a spectrum to a line-based text file in which each tag line is followed by its value
 * lines. Also finds a peak centroid inside a channel range by handing the spectrum and its
 * calibration coefficients to CalibrationCalculationLibrary. Numeric values in the file use
 * invariant or explicit '.' formatting, so they do not depend on the machine's culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using CalibrationCalculationLibrary;

namespace PM1703MO1BTWorkerLibrary.Spectr
{
    /// <summary>
    /// Вспомогательные методы для спектра
    /// </summary>
    public class SpectrHelpers
    {
        /// <summary>
        /// Сохранить спектр в формат *.SPE
        /// </summary>
        /// <param name="spectr">Спектр</param>
        /// <param name="fileName">полное имя файла</param>
        public static void SaveToSpeFile(ISpectr spectr, string fileName)
        {
            try
            {
                // FileMode.Create truncates any existing file of the same name.
                var file = File.Open(fileName, FileMode.Create, FileAccess.Write);
                // Encoding.UTF8 makes the writer emit a byte-order mark at the start of the file.
                using (var sw = new StreamWriter(file, Encoding.UTF8))
                {
                    // Это фиксированная строка, изменить которую невозможно

                    sw.WriteLine("$MCA_166_ID:");
                    sw.WriteLine("{0}", spectr.SpectrDeviceType);
                    sw.WriteLine("$DATE_MEA:");
                    sw.WriteLine(spectr.StartTime.ToString("dd.MM.yyyy HH:mm:ss"));
                    sw.WriteLine("$MEAS_TIM:");
                    sw.WriteLine(spectr.RealTime.ToString(CultureInfo.InvariantCulture));
                    sw.WriteLine("$SN:");
                    sw.WriteLine(spectr.SerialNumber);
                    sw.WriteLine("$TEMP:");
                    // The temperature is written as a whole number.
                    sw.WriteLine((Int32)spectr.Temperature);
                    if (spectr.SpectrData != null)
                    {
                        sw.WriteLine("$DATA:");
                        sw.WriteLine("0 " + (spectr.SpectrData.Count - 1).ToString(CultureInfo.InvariantCulture));
                        foreach (var data in spectr.SpectrData)
                        {
                            sw.WriteLine((Int32)data);
                        }
                    }
                    sw.WriteLine("FWHM_FWHM1:");
                    sw.WriteLine(spectr.FWHM1.ToString("0.00", CultureInfo.InvariantCulture));
                    sw.WriteLine("FWHM_FWHM2:");
                    sw.WriteLine(spectr.FWHM2.ToString("0.00", CultureInfo.InvariantCulture));
                    sw.WriteLine("FWHM_EXP1:");
                    sw.WriteLine("0");
                    sw.WriteLine("FWHM_EXP2:");
                    sw.WriteLine("0");
                    sw.WriteLine("FWHM_Energie1:");
                    sw.WriteLine(spectr.ENER1.ToString("0.00", CultureInfo.InvariantCulture));
                    sw.WriteLine("FWHM_Energie2");
                    sw.WriteLine(spectr.ENER2.ToString("0.00", CultureInfo.InvariantCulture));
                    sw.WriteLine("$ENER_FIT:");
                    // Writes coefficients A, B and C with 2, 4 and 7 decimals, e.g. 0.00 3.0000
                    // 0.0000000 for the SpectrSpe defaults.
                    sw.WriteLine(String.Format(CultureInfo.InvariantCulture, "{0:0.00} {1:0.0000} {2:0.0000000}", spectr.CfA,
                                               spectr.CfB, spectr.CfC));
                    sw.WriteLine("$ENER_DATA:");
                    sw.WriteLine("2");
                    var numberFormatInfo = new NumberFormatInfo()
                        {
                            NumberDecimalSeparator = ".",
                        };
                    // The two reference points turn an energy into a channel using only A and B.
                    // With A = 0 and B = 3 this line reads 469.333 1408, the format giving two or
                    // three decimals.
                    sw.WriteLine(String.Format(numberFormatInfo, "{0:0.00#} 1408", (1408 - spectr.CfA) / spectr.CfB));
                    sw.WriteLine(String.Format(numberFormatInfo, "{0:0.00#} 344.28", (344.28 - spectr.CfA) / spectr.CfB));
                    sw.Flush();
                    sw.Close();
                }
                file.Close();
            }
            catch
            {
                // Exceptions from opening or writing the file propagate to the caller unchanged.
                throw;
            }
        }

        /// <summary>
        /// Returns the centroid of the peak found between the bounds, or 0 when the library throws.
        /// Callers therefore treat a non-positive result as no peak.
        /// </summary>
        public static double FindCentroid(ISpectr spec, UInt16 lowBound, UInt16 hightBound)
        {
            // Reversed bounds are swapped, so (300, 200) searches channels 200 to 300.
            if (lowBound > hightBound)
            {
                var t = lowBound;
                lowBound = hightBound;
                hightBound = t;
            }

            // The search uses the spectrum's own A, B, C, FWHM and energy values with a NaI
            // detector model. A spectrum carrying default coefficients is therefore searched with
            // those defaults.
            var calibration = CalibrationCreator.Create(DetectorType.NaI, spec.CfA, spec.CfB, spec.CfC, spec.FWHM1, spec.ENER1, spec.FWHM2, spec.ENER2);
            // Channel counts are widened to int for the library. A null SpectrData makes Select
            // throw here, outside the try block.
            var spectrumArray = spec.SpectrData.Select(x => (int)x).ToArray();
            var core = new CalibrationLibrary(calibration, spectrumArray);
            try
            {
                var pi = core.FindPeakInArea(lowBound, hightBound);                
                return pi.Centroide;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
