/*
 * Produces a moving-average copy of a spectrum. Channel 0 is kept as is, and every other channel
 * becomes the truncated mean of an odd, centred window that shrinks symmetrically near the edges
 * so it never runs past the data.
 */
using System;
using System.Collections.Generic;

namespace PM1703MO1BTWorkerLibrary.Spectr
{
    public class SpectrumSmoothing : ISpectrumSmoothing
    {
        /// <summary>
        /// An empty spectrum yields null. The returned SpectrSpe carries only the smoothed data and
        /// the temperature; its other properties hold SpectrSpe defaults.
        /// </summary>
        public ISpectr Smooth(ISpectr spectrum, int windowCoef)
        {
            List<UInt16> gss = new List<ushort>();
            if (spectrum.SpectrData.Count < 1)
            {
                return null;
            }
            int data_count = spectrum.SpectrData.Count;
            if (windowCoef % 2 == 0)
            {
                // Even widths are raised to the next odd number, e.g. 4 becomes 5 with pad 2,
                // which keeps the window centred.
                windowCoef++; 
            }
            int pad = (windowCoef - 1)/2;
            gss.Add(spectrum.SpectrData[0]);
            for (int i = 1; i < data_count; i++)
            {
                double x = 0;
                int start_idx, end_idx, window_size;
                if (i < pad && 2*i < data_count)
                {
                    start_idx = 0;
                    end_idx = 2*i;
                    window_size = end_idx + 1;
                }
                else if (i + pad > data_count - 1)
                {
                    // Mirrors the window around i up to the last channel. With 10 channels, pad 2
                    // and i = 8, channels 7 to 9 are averaged, and the last channel averages only
                    // itself.
                    start_idx = i - data_count + i + 1;
                    end_idx = data_count - 1;
                    window_size = end_idx - start_idx + 1;
                }
                else
                {
                    start_idx = i - pad;
                    end_idx = i + pad;
                    window_size = windowCoef;
                }
                for (int y = start_idx; y <= end_idx; ++y)
                {
                    x += spectrum.SpectrData[y];
                }
                // The mean is truncated toward zero when cast back to UInt16.
                gss.Add((UInt16) (x/window_size));
            }
            return new SpectrSpe(gss, spectrum.Temperature);
        }
    }
}
