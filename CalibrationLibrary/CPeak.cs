/*
 * Finds one peak in an integer channel spectrum and fits its centroid, amplitude, FWHM and a
 * straight background line. FindPeakInArea first uses CheckArea to confirm that the calibration
 * gives a usable width at the area's centre. GetAproxPeakParams then widens the area, smooths it
 * with a Gaussian-shaped convolution, takes the strongest significant maximum and the minima
 * beside it as rough bounds, and derives background, amplitude and FWHM from the raw spectrum.
 * ArrangeByMinimumSqare refines amplitude, centroid and FWHM one at a time by least squares. The
 * calibration and spectrum given to the constructor are shared by every method and are only read.
 */
using System;
using System.Collections.Generic;

namespace CalibrationCalculationLibrary
{
    internal class CPeak
    {
        /// <summary>
        /// Lower floor used in two places: for the FWHM taken from the calibration, in the
        /// calibration's energy units, and for the number of channels the minimum searches keep
        /// walking past the last new minimum.
        /// </summary>
        private const int MIN_FWHM_VALUE = 3;
        /// <summary>
        /// Half-width of the convolution window on the left, in multiples of the peak's FWHM
        /// expressed in channels; FWHM_MAGIC_MAX does the same on the right.
        /// </summary>
        private const double FWHM_MAGIC_MIN = 1.75;    // 4 * сигма
        private const double FWHM_MAGIC_MAX = 1.75;             // 4 * сигма
        /// <summary>
        /// Widens the kernel by 10% over the calibrated FWHM in channels before the weights are
        /// computed.
        /// </summary>
        private const double FWHM_MAGIC_COEFF = 1.1;
        /// <summary>
        /// Significance test: a value v counts as a peak only when v &gt; 3.1 * sqrt(|v|), which
        /// means above about 9.6. For v = 9, 3.1 * 3 = 9.3 fails; for v = 16, 3.1 * 4 = 12.4
        /// passes.
        /// </summary>
        private const double SEARCH_PEAK_SIGMA = 3.1;

        #region properties
        /// <summary>
        /// calibration
        /// </summary>
        private ICalibration Calibration { get; set; }

        /// <summary>
        /// spectrum
        /// </summary>
        private int[] Spectrum { get; set; }
        #endregion

        #region ctors
        /// <summary>
        /// 
        /// </summary>
        /// <param name="calibration"></param>
        /// <param name="spectrum"></param>
        public CPeak(ICalibration calibration, int[] spectrum)
        {
            // An empty spectrum is rejected with the same ArgumentNullException as a null one.
            if (calibration == null || spectrum == null || spectrum.Length == 0)
                throw new ArgumentNullException();

            Calibration = calibration;
            Spectrum = spectrum;
        }
        #endregion

        #region private methods
        /// <summary>
        /// добивка пика
        /// </summary>
        /// <param name="peakInfo"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">
        /// Spectrum is not defind</exception>
        /// <exception cref="ArgumentException">
        /// Centroide less than LoChannel or
        /// centroide great than HiChannel</exception>
        private PeakInfo CalculatePeakArea(PeakInfo peakInfo)
        {
            if (Spectrum == null || Spectrum.Length == 0 || Calibration == null)
                throw new ArgumentNullException();

            // The bounds are reset to the whole spectrum, so the convolution below starts at
            // channel 0 and its indexes equal channel numbers, which lets iCent index it directly.
            peakInfo.LoChannel = 0;
            peakInfo.HiChannel = Spectrum.Length - 1;

            // Truncates the centroid, which must lie strictly inside the spectrum so that both
            // neighbouring channels exist.
            var iCent = (int)peakInfo.Centroide;

            if (iCent <= peakInfo.LoChannel || iCent >= peakInfo.HiChannel)
                throw new ArgumentException();

            CheckArea(peakInfo.LoChannel, peakInfo.HiChannel);

            var convData = CalculateConvolutionData(peakInfo.LoChannel, peakInfo.HiChannel);
            if (convData == null)
                throw new Exception();

            #region check: is peak in describe area
            // Fails when the convolution at the centroid does not pass the SEARCH_PEAK_SIGMA test,
            // meaning no significant peak sits there.
            if ((SEARCH_PEAK_SIGMA) * Math.Sqrt(Math.Abs(convData[iCent])) >= convData[iCent])
            {
                throw new Exception();
            }
            #endregion

            peakInfo.LoChannel = this.FindMinLeftPosition(convData, 0, iCent);
            if (peakInfo.LoChannel < 0)
                throw new Exception();
            peakInfo.HiChannel = this.FindMinRightPosition(convData, iCent, convData.Length);
            if (peakInfo.HiChannel < 0)
                throw new Exception();
            return peakInfo;
        }
        #endregion

        #region public methods
        /// <summary>
        /// найти пик в интервале (LoChannel - HiChannel)
        /// </summary>
        /// <param name="loChannel"></param>
        /// <param name="hiChannel"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">
        /// LoChannel must be less than HiChannel</exception>
        /// <exception cref="Exception">result is not defined</exception>
        public PeakInfo FindPeakInArea(int loChannel, int hiChannel)
        {
            if (loChannel >= hiChannel)
                throw new ArgumentException("LoChannel must be less than HiChannel");

            // CheckArea throws before any convolution is done if the calibration gives no usable
            // width for this area.
            var peakInfo = new PeakInfo { LoChannel = loChannel, HiChannel = hiChannel };
            CheckArea(loChannel, hiChannel);           

            // Rough estimate of the bounds, centroid, background line, amplitude and FWHM, taken
            // from the widened, convolved area.
            peakInfo = GetAproxPeakParams(peakInfo);           
            // Least-squares refinement of amplitude, centroid and FWHM; the bounds and background
            // line from the estimate are kept.
            peakInfo = ArrangeByMinimumSqare(peakInfo);           
        

            // Any fitted value that is not positive is reported as a failure instead of being
            // returned.
            if (peakInfo.Centroide <= 0 || peakInfo.Amplitude <= 0 || peakInfo.Fwhm <= 0)
                throw new Exception("result is not defined");
            return peakInfo;
        }

        /// <summary>
        /// Checks that the calibration gives a usable peak width for the area. It takes the
        /// midpoint of the energies at both ends and the FWHM there, floored at MIN_FWHM_VALUE. It
        /// then converts centre ± FWHM/2 back to channels with Quadratic.Calculate. It throws when
        /// the midpoint energy is not positive, when the window would reach zero energy, or when
        /// the width covers less than one channel.
        /// </summary>
        private void CheckArea(int loChannel, int hiChannel)
        {
            var loEnergy = Calibration.GetEnergyValue(loChannel);
            var hiEnergy = Calibration.GetEnergyValue(hiChannel);

            var roughCentr = (hiEnergy + loEnergy) / 2;
            if (roughCentr <= 0) throw new ArgumentException("can't calculate approximate Centroid value");

            #region calculate approximate FWHM value
            var roughFwhm = Calibration.GetFwhmValue(roughCentr);
            if (roughFwhm < MIN_FWHM_VALUE)
            {
                roughFwhm = MIN_FWHM_VALUE;
            }

            if (roughCentr <= roughFwhm / 2)
            {
                throw new Exception("Fwhm value is not suitable for Centroid");
            }

            var quadr = new Quadratic(Calibration.A, Calibration.B, Calibration.C);
            // Example: with A = 0, B = 2, C = 0 and a FWHM of 8, the span is (c+4)/2 - (c-4)/2 = 4
            // channels, which passes.
            if (Math.Abs(quadr.Calculate(roughCentr + roughFwhm / 2) - (quadr.Calculate(roughCentr - roughFwhm / 2))) < 1)
            {
                throw new ArgumentException("can't calculate approximate Fwhm value");
            }
            #endregion
        }

        /// <summary>
        /// вычислить приближенные значения параметров
        /// </summary>
        /// <param name="peakInfo"></param>
        /// <returns>интервал подсчета</returns>
        /// <exception cref="Exception">
        /// GetAproxPeakParams()
        /// </exception>
        private PeakInfo GetAproxPeakParams(PeakInfo peakInfo)
        {
            // Copies the input so the caller's PeakInfo stays unchanged.
            var newPeakInfo = new PeakInfo
            {
                Amplitude = peakInfo.Amplitude,
                Centroide = peakInfo.Centroide,
                Fwhm = peakInfo.Fwhm,
                HiChannel = peakInfo.HiChannel,
                LinA = peakInfo.LinA,
                LinB = peakInfo.LinB,
                LoChannel = peakInfo.LoChannel
            };

            // Widens the area by half its width on each side, clamped to the spectrum. LoChannel
            // 100 and HiChannel 140 give 20 extra channels, so the area becomes 80..160.
            var addChannelForCalc = (peakInfo.HiChannel - peakInfo.LoChannel) / 2;
            newPeakInfo.LoChannel = newPeakInfo.LoChannel - addChannelForCalc;
            if (newPeakInfo.LoChannel < 0)
                newPeakInfo.LoChannel = 0;

            newPeakInfo.HiChannel = newPeakInfo.HiChannel + addChannelForCalc;
            if (newPeakInfo.HiChannel > Spectrum.Length - 1)
                newPeakInfo.HiChannel = Spectrum.Length - 1;


            // Index 0 of the result corresponds to channel newPeakInfo.LoChannel.
            var convData = CalculateConvolutionData(newPeakInfo.LoChannel, newPeakInfo.HiChannel);

            // ArrangePeak receives the offset and returns absolute channels with amplitude, FWHM
            // and background zeroed. GetBkgCoeff then fills these in from the raw spectrum.
            newPeakInfo = ArrangePeak(convData, newPeakInfo.LoChannel);
            newPeakInfo = GetBkgCoeff(newPeakInfo);
            return newPeakInfo;
        }

        /// <summary>
        /// Computes the convolution value at one channel. The spectrum around it is weighted by (1
        /// - 2x)·exp(-x), where x grows with the squared distance from the channel. Weights are
        /// positive while x &lt; 0.5 and negative beyond that, so a narrow peak adds positively
        /// while its wings count against it. Any exception gives 0, including a window that leaves
        /// the spectrum or a calibration that cannot be inverted.
        /// </summary>
        private double CalculatePeakAreaGaus(int channel)
        {
            try
            {
                var energy = Calibration.GetEnergyValue(channel);
                if (energy <= 0)
                    throw new ArgumentException("bad energy calibration");

                var quadr = new Quadratic(Calibration.A, Calibration.B, Calibration.C);

                var fwhm = Calibration.GetFwhmValue(energy);
                if (fwhm < MIN_FWHM_VALUE)
                    fwhm = MIN_FWHM_VALUE;
                if (energy <= fwhm / 2)
                    throw new ArgumentException("bad energy or fwhm calibration");

                // Converts the peak width to channels by inverting the energy calibration at
                // energy ± FWHM/2.
                var dChannelForFWHM = (quadr.Calculate(energy + fwhm / 2) - quadr.Calculate(energy - fwhm / 2));
                if (dChannelForFWHM <= 0)
                    throw new ArgumentException("bad energy calibration");

                // The window spans 1.75 widths plus one channel on each side, truncated. With
                // dChannelForFWHM = 8 and channel 100, it runs from 85 to 115.
                var beginPos = (int)(channel - FWHM_MAGIC_MIN * dChannelForFWHM - 1);
                var endPos = (int)(channel + FWHM_MAGIC_MAX * dChannelForFWHM + 1);

                if (beginPos < 0 || endPos >= Spectrum.Length)
                    throw new ArgumentException("bad fwhm calibration");

                var result = 0.0d;
                for (var i = beginPos; i <= endPos; i++)
                {
                    // Scaled so that exp(-x) is 0.5 at half the widened width. With width 8 * 1.1
                    // = 8.8 and distance 4.4, x = 2.7726 * 19.36 / 77.44 ≈ 0.693.
                    var x = 2.7726 * ((i - channel) * (i - channel)) / Math.Pow((dChannelForFWHM * FWHM_MAGIC_COEFF), 2);
                    var gaussX = (1 - 2 * x) * Math.Exp(-x);
                    result += gaussX * Spectrum[i];
                }

                return result;
            }
            catch (Exception)
            {
                // Every exception is swallowed, so channels near the spectrum edges contribute a
                // flat 0 to the convolution.
                return 0.0d;
            }
        }

        /// <summary>
        /// получить свертку => this.CalculatePeakAreaGaus
        /// </summary>
        /// <param name="beginPos"></param>
        /// <param name="endPos"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">Range for convoluation is not valid</exception>
        private double[] CalculateConvolutionData(int beginPos, int endPos)
        {
            // The result has endPos - beginPos + 1 entries, both ends included, and element i
            // holds the value for channel beginPos + i. Equal bounds throw.
            var nSize = endPos - beginPos;
            if (nSize <= 0)
                throw new ArgumentException("Range for convoluation is not valid");

            var pCnvData = new double[nSize + 1];
            for (var i = 0; i <= nSize; i++)
            {
                pCnvData[i] = CalculatePeakAreaGaus(i + beginPos);
            }
            return pCnvData;
        }

        /// <summary>
        /// Pushes LoChannel left while the 3-channel mean keeps falling or stays level. It then
        /// makes the right side at least as wide as the left about the centroid. Reading
        /// Spectrum[LoChannel - 1] requires LoChannel ≥ 1.
        /// </summary>
        private PeakInfo ArrangeBounds(PeakInfo peakInfo)
        {
            var newPeakInfo = new PeakInfo
            {
                Amplitude = peakInfo.Amplitude,
                Fwhm = peakInfo.Fwhm,
                LinA = peakInfo.LinA,
                LinB = peakInfo.LinB,
                Centroide = peakInfo.Centroide,
                HiChannel = peakInfo.HiChannel,
                LoChannel = peakInfo.LoChannel
            };

            var curBkg = ((double)Spectrum[newPeakInfo.LoChannel] + Spectrum[newPeakInfo.LoChannel - 1] + Spectrum[newPeakInfo.LoChannel + 1]) / 3.0d;
            for (int i = peakInfo.LoChannel; i > 0; --i)
            {
                var curPoint = ((double)Spectrum[i] + Spectrum[i - 1] + Spectrum[i + 1]) / 3.0d;
                if (curPoint > curBkg)
                    break;
                newPeakInfo.LoChannel = i;
                curBkg = curPoint;
            }

            // Example: with Centroide 120, LoChannel 100 and HiChannel 130, the right side (10) is
            // shorter than the left (20), so HiChannel becomes 140.
            if ((newPeakInfo.HiChannel - newPeakInfo.Centroide) < (newPeakInfo.Centroide - newPeakInfo.LoChannel))
                newPeakInfo.HiChannel = (int)(newPeakInfo.Centroide + (newPeakInfo.Centroide - newPeakInfo.LoChannel));
            return newPeakInfo;
        }

        /// <summary>
        /// уточняет границы пика: => this.FindMaxPosition, this.FindMinLeftPosition, this.FindMinRightPosition
        /// </summary>
        /// <param name="data"></param>
        /// <param name="loChannel"></param>
        /// <returns></returns>
        /// <exception cref="Exception">
        /// can't find left peak's bound
        /// can't find right peak's bound
        /// </exception>
        private PeakInfo ArrangePeak(double[] data, int loChannel)
        {
            // Works on convolution indexes: it takes the largest significant maximum, then the
            // minimum on each side of it.
            var maxPos = FindMaxPosition(data, 0, data.Length);
            var newLoChannel = FindMinLeftPosition(data, maxPos, 0);
            var newHiChannel = FindMinRightPosition(data, maxPos, data.Length);

            // A right bound that is not positive is replaced by mirroring the left distance about
            // the maximum.
            if (newHiChannel <= 0)
                newHiChannel = maxPos + (maxPos - newLoChannel);
            if (maxPos <= newLoChannel)
                throw new Exception("can't find left peak's bound");
            if (maxPos >= newHiChannel)
                throw new Exception("can't find right peak's bound");

            // Adding loChannel converts the array indexes back to spectrum channels.
            var peakInfo = new PeakInfo
            {
                Amplitude = 0.0d,
                Fwhm = 0.0d,
                LinA = 0.0d,
                LinB = 0.0d,
                Centroide = loChannel + maxPos,
                HiChannel = loChannel + newHiChannel,
                LoChannel = loChannel + newLoChannel
            };
            return peakInfo;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="data"></param>
        /// <param name="startPos"></param>
        /// <param name="stopPos"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">
        /// bad positions value
        /// </exception>
        /// <exception cref="Exception">
        /// max positon was not found
        /// </exception>
        private int FindMaxPosition(double[] data, int startPos, int stopPos)
        {
            // The range is half-open, [startPos, stopPos).
            if (stopPos <= startPos || startPos < 0 || stopPos > data.Length)
            {
                throw new ArgumentException("bad positions value");
            }

            var nResult = -1;
            // The first element only seeds the running maximum. Because the comparison is strict,
            // that element is never returned, and ties keep the earlier index.
            var dTemp = data[startPos];
            for (var i = startPos; i < stopPos; i++)
            {
                // A candidate must exceed the running maximum and also pass the SEARCH_PEAK_SIGMA
                // test, so small maxima with few counts are ignored. If no candidate passes, the
                // method throws.
                if (dTemp < data[i]
                    && (SEARCH_PEAK_SIGMA) * Math.Sqrt(Math.Abs(data[i])) < data[i])
                {
                    nResult = i;
                    dTemp = data[i];
                }
            }

            if (nResult < startPos)
                throw new Exception("max positon was not found");

            return nResult;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="data"></param>
        /// <param name="startPos"></param>
        /// <param name="stopPos"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">
        /// bad positions value
        /// </exception>
        /// <exception cref="Exception">
        /// max positon was not found
        /// </exception>
        private int FindMinLeftPosition(double[] data, int startPos, int stopPos)
        {
            // Walks left from startPos down to stopPos inclusive, so stopPos must be below
            // startPos.
            if (stopPos >= startPos || stopPos < 0 || startPos >= data.Length)
            {
                throw new ArgumentException("bad positions value");
            }

            var nResult = -1;
            var dTemp = data[startPos];

            // Sets how long the walk continues without a new minimum: a quarter of the span, but
            // at least MIN_FWHM_VALUE channels.
            var addPos = (startPos - stopPos) / 4;
            if (addPos < MIN_FWHM_VALUE)
                addPos = MIN_FWHM_VALUE;

            // Tracks each new strict minimum and stops once addPos channels pass without one.
            // nResult starts at -1, so no stop can happen before the first minimum is found.
            // Example: values 50, 30, 20, 25, 26, 27 at indexes 10 down to 5 with addPos 3 give a
            // minimum at 8, and the walk stops at 5.
            for (var i = startPos; i >= stopPos; i--)
            {
                if (dTemp > data[i])
                {
                    nResult = i;
                    dTemp = data[i];
                }
                else if ((nResult - i) >= addPos)
                {
                    break;
                }
            }

            if (nResult < stopPos)
                throw new Exception("max positon was not found");

            // Returns one index beyond the minimum; in the example above, 7.
            return nResult - 1;
        }

        /// <summary>
        /// Walks left to the first value below 1 and returns the index one past it. sqrt(|v|) &gt;
        /// v holds for 0 &lt; v &lt; 1 and for every negative v. Throws if no such value exists.
        /// </summary>
        private int FindMinLeftPosition(double[] data, int startPos)
        {
            if (startPos < 0 || startPos >= data.Length)
            {
                throw new ArgumentException("bad positions value");
            }

            var nResult = -1;

            for (var i = startPos; i >= 0; i--)
            {
                if (Math.Sqrt(Math.Abs(data[i])) > data[i])
                {
                    nResult = i;
                    break;
                }
            }

            if (nResult < 0)
                throw new Exception("max positon was not found");

            return nResult - 1;
        }

        /// <summary>
        /// Mirror of the left search, going right over [startPos, stopPos) with the same
        /// quarter-span rule. Here a stop also requires a minimum found at an index above 0, and
        /// the result is one index to the right of the minimum.
        /// </summary>
        private int FindMinRightPosition(double[] data, int startPos, int stopPos)
        {
            if (stopPos <= startPos || startPos < 0 || stopPos > data.Length)
            {
                throw new ArgumentException("bad positions value");
            }

            var nResult = -1;
            var dTemp = data[startPos];

            var addPos = (stopPos - startPos) / 4;
            if (addPos < MIN_FWHM_VALUE)
                addPos = MIN_FWHM_VALUE;

            for (var i = startPos; i < stopPos; i++)
            {
                if (dTemp > data[i])
                {
                    nResult = i;
                    dTemp = data[i];
                }
                else if ((nResult > 0) && (i - nResult) >= addPos)
                {
                    break;
                }
            }

            if (nResult < startPos)
                throw new Exception("max positon was not found");

            return nResult + 1;
        }

        /// <summary>
        /// Right-hand version of the search for the first value below 1. Unlike the left version,
        /// it returns -1 instead of throwing when startPos is out of range or no value qualifies.
        /// </summary>
        private int FindMinRightPosition(double[] data, int startPos)
        {
            if (startPos < 0 || startPos >= data.Length)
            {
                return -1;
            }

            var nResult = -1;

            for (var i = startPos; i < data.Length; i++)
            {
                if (Math.Sqrt(Math.Abs(data[i])) > data[i])
                {
                    nResult = i;
                    break;
                }
            }

            if (nResult < startPos)
                return -1;

            return nResult + 1;
        }

        /// <summary>
        /// Fits a straight background line through the smoothed spectrum at the two bounds, then
        /// passes the result to GetAmplitudeAndFWHM. Requires LoChannel &lt; HiChannel &lt;
        /// Spectrum.Length.
        /// </summary>
        private PeakInfo GetBkgCoeff(PeakInfo peakInfo)
        {
            if (peakInfo == null)
            {
                throw new Exception();
            }

            if (peakInfo.HiChannel >= Spectrum.Length)
            {
                throw new Exception();
            }

            if (peakInfo.HiChannel <= peakInfo.LoChannel)
            {
                throw new Exception();
            }

            // Uses a three-channel mean centred on the bound, or a two-channel mean when LoChannel
            // is 0.
            var loBkg = (peakInfo.LoChannel > 0)
                            ? (Spectrum[peakInfo.LoChannel] + Spectrum[peakInfo.LoChannel - 1] + Spectrum[peakInfo.LoChannel + 1]) / 3.0
                            : (Spectrum[peakInfo.LoChannel] + Spectrum[peakInfo.LoChannel + 1]) / 2.0;

            // Uses three channels only while HiChannel is below Spectrum.Length - 2; otherwise it
            // averages HiChannel and HiChannel - 1.
            var hiBkg = (peakInfo.HiChannel < Spectrum.Length - 2)
                            ? (Spectrum[peakInfo.HiChannel] + Spectrum[peakInfo.HiChannel - 1] + Spectrum[peakInfo.HiChannel + 1]) / 3.0
                            : (Spectrum[peakInfo.HiChannel] + Spectrum[peakInfo.HiChannel - 1]) / 2.0;

            var newPeakInfo = new PeakInfo
            {
                Amplitude = peakInfo.Amplitude,
                Centroide = peakInfo.Centroide,
                Fwhm = peakInfo.Fwhm,
                HiChannel = peakInfo.HiChannel,
                LoChannel = peakInfo.LoChannel,
                LinB = (hiBkg - loBkg) / (peakInfo.HiChannel - peakInfo.LoChannel)
            };
            // The line passes through (LoChannel, loBkg) and (HiChannel, hiBkg). With bounds 80
            // and 160 and backgrounds 10 and 30, LinB = 20 / 80 = 0.25 and LinA = 10 - 0.25 * 80 =
            // -10.
            newPeakInfo.LinA = loBkg - newPeakInfo.LinB * peakInfo.LoChannel;

            return GetAmplitudeAndFWHM(newPeakInfo);
        }

        /// <summary>
        /// Estimates amplitude and FWHM from the raw spectrum minus the background line; the FWHM
        /// is measured on the right half only.
        /// </summary>
        private PeakInfo GetAmplitudeAndFWHM(PeakInfo peakInfo)
        {
            if (peakInfo == null)
            {
                throw new Exception();
            }
            if (peakInfo.Centroide >= Spectrum.Length)
            {
                throw new Exception();
            }

            var channel = (int)peakInfo.Centroide;
            var newPeakInfo = new PeakInfo
            {
                Centroide = peakInfo.Centroide,
                HiChannel = peakInfo.HiChannel,
                LoChannel = peakInfo.LoChannel,
                LinB = peakInfo.LinB,
                LinA = peakInfo.LinA,
                Fwhm = 0
            };

            // Net height at the truncated centroid: the 3-channel mean minus the background line
            // there. Channels Centroide - 1 and Centroide + 1 must therefore exist.
            newPeakInfo.Amplitude = (Spectrum[channel] + Spectrum[channel - 1] + Spectrum[channel + 1]) / 3.0d - (newPeakInfo.LinA + newPeakInfo.LinB * channel);

            var half = newPeakInfo.Amplitude / 2.0d;
            var nRight = peakInfo.HiChannel;
            // Walks right until the smoothed net count falls to half the amplitude, then doubles
            // that distance. Example: centroid 120 and amplitude 100; the first channel at or
            // below 50 is 126, so Fwhm = 12.
            for (var i = channel; i < nRight; i++)
            {
                var data = (Spectrum[i] + Spectrum[i - 1] + Spectrum[i + 1]) / 3.0d;
                if (data - (newPeakInfo.LinA + newPeakInfo.LinB * i) <= half)
                {
                    newPeakInfo.Fwhm = 2 * (i - channel);
                    return newPeakInfo;
                }
            }
            // Throws when the net count never reaches half height before HiChannel.
            throw new Exception();
        }

        /// <summary>
        /// Returns the sum of squared differences over LoChannel..HiChannel between the spectrum
        /// and a model: the background line plus a Gaussian with the current amplitude, centroid
        /// and FWHM. Returns -1 when the centroid is not strictly inside the bounds or an exception
        /// occurs; callers skip negative results.
        /// </summary>
        private double GetSpectrumGaussSquareArea(PeakInfo peakInfo)
        {
            var result = 0.0d;

            try
            {
                if (peakInfo != null && Spectrum != null &&
                     (peakInfo.LoChannel < peakInfo.Centroide && peakInfo.HiChannel > peakInfo.Centroide))
                {

                    // Derives sigma from the FWHM; the denominator is -2σ², so the exponent is -(i
                    // - c)² / (2σ²).
                    var sigma = peakInfo.Fwhm / 2.335d;
                    var denominator = -2 * sigma * sigma;

                    for (var i = peakInfo.LoChannel; i <= peakInfo.HiChannel; i++)
                    {
                        var dTemp = (i - peakInfo.Centroide) * (i - peakInfo.Centroide);
                        var appFunc = peakInfo.LinA + peakInfo.LinB * i + (peakInfo.Amplitude * Math.Exp((dTemp / denominator)));
                        result = result + (appFunc - Spectrum[i]) * (appFunc - Spectrum[i]);
                    }
                }
                else
                {
                    result = -1;
                }
            }
            catch (Exception)
            {
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Refines one parameter chosen by mode (0 amplitude, 1 centroid, 2 FWHM) by a
        /// coarse-to-fine grid search on the residual, holding the others fixed. The first pass
        /// tries integers. Each later pass tries 21 points from -1 to +1 around the best value,
        /// with a step ten times smaller, while naccur stays at most accur.
        /// </summary>
        private PeakInfo ArrangeItemByMinimumSqare(PeakInfo peakInfo, int accur, byte mode)
        {
            var newPeakInfo = new PeakInfo
            {
                Amplitude = peakInfo.Amplitude,
                Fwhm = peakInfo.Fwhm,
                LinA = peakInfo.LinA,
                LinB = peakInfo.LinB,
                Centroide = peakInfo.Centroide,
                HiChannel = peakInfo.HiChannel,
                LoChannel = peakInfo.LoChannel
            };

            int chStart;
            int chEnd;
            double backup;

            #region initialization
            // Sets the integer range of the first pass: 3/4 to 5/4 of the amplitude or FWHM, or
            // the centroid ± FWHM/4. For example, amplitude 100 scans 75..125.
            switch (mode)
            {
                case 0:
                    chStart = (int)(newPeakInfo.Amplitude * 3 / 4);
                    chEnd = (int)(newPeakInfo.Amplitude * 5 / 4 + 0.5);
                    backup = newPeakInfo.Amplitude;
                    break;
                case 1:
                    chStart = (int)(newPeakInfo.Centroide - newPeakInfo.Fwhm / 4);
                    chEnd = (int)(newPeakInfo.Centroide + newPeakInfo.Fwhm / 4 + 0.5);
                    backup = newPeakInfo.Centroide;
                    break;
                case 2:
                    chStart = (int)(newPeakInfo.Fwhm * 3 / 4);
                    chEnd = (int)(newPeakInfo.Fwhm * 5 / 4 + 0.5);
                    backup = newPeakInfo.Fwhm;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }

            // The starting best is the current value, truncated, with its residual; if no
            // candidate beats it, that value is kept. A starting fit that is invalid throws.
            var minPeak = new KeyValuePair<int, double>((int)backup,
                                                        GetSpectrumGaussSquareArea(newPeakInfo));
            if (minPeak.Value < 0)
                throw new Exception();

            // naccur divides the grid index (1, 10, 100) and naccurStep holds the value found so
            // far; with accur 100 there are three passes. Example: best 103 in 75..125, then
            // 102.0..104.0 in steps of 0.1 finds 103.4, then 103.30..103.50 in steps of 0.01.
            var naccur = 1;
            var naccurStep = 0.0d;
            while (naccur <= accur)
            {
                for (var l = chStart; l <= chEnd; l++)
                {
                    switch (mode)
                    {
                        case 0:
                            newPeakInfo.Amplitude = naccurStep + (double)l / naccur;
                            break;
                        case 1:
                            newPeakInfo.Centroide = naccurStep + (double)l / naccur;
                            break;
                        case 2:
                            newPeakInfo.Fwhm = naccurStep + (double)l / naccur;
                            break;
                    }

                    var tempResult = new KeyValuePair<int, double>(l, GetSpectrumGaussSquareArea(newPeakInfo));

                    // Candidates that give an invalid fit, such as a centroid outside the bounds,
                    // are skipped.
                    if (tempResult.Value < 0)
                        continue;

                    // Makes the candidate the new best; the pair swapped out is not used again.
                    if (tempResult.Value < minPeak.Value)
                        Swap(ref minPeak, ref tempResult);
                }

                // Needed because the inner loop left the parameter at its last tried value rather
                // than the best one.
                switch (mode)
                {
                    case 0:
                        newPeakInfo.Amplitude = naccurStep + (double)minPeak.Key / naccur;
                        naccurStep = newPeakInfo.Amplitude;
                        break;
                    case 1:
                        newPeakInfo.Centroide = naccurStep + (double)minPeak.Key / naccur;
                        naccurStep = newPeakInfo.Centroide;
                        break;
                    case 2:
                        newPeakInfo.Fwhm = naccurStep + (double)minPeak.Key / naccur;
                        naccurStep = newPeakInfo.Fwhm;
                        break;
                }
                naccur *= 10;
                chStart = -10;
                chEnd = 10;
                // Key 0 means no offset in the next pass. The residual carries over, so only a
                // real improvement moves the value.
                minPeak = new KeyValuePair<int, double>(0, minPeak.Value);
            }
            return newPeakInfo;
            #endregion
        }

        /// <summary>
        /// Runs the amplitude, centroid and FWHM refinements in turn up to 50 times, each seeing
        /// the values just found; the centroid's search width depends on the current FWHM. Stops
        /// early when all three are unchanged to two decimals, compared by truncating value * 100.
        /// </summary>
        private PeakInfo ArrangeByMinimumSqare(PeakInfo peakInfo)
        {
            var newPeakInfo = new PeakInfo
            {
                Amplitude = peakInfo.Amplitude,
                Fwhm = peakInfo.Fwhm,
                LinA = peakInfo.LinA,
                LinB = peakInfo.LinB,
                Centroide = peakInfo.Centroide,
                HiChannel = peakInfo.HiChannel,
                LoChannel = peakInfo.LoChannel
            };

            for (var i = 0; i < 50; i++)
            {

                var previousAmplitude = newPeakInfo.Amplitude;
                var previousCentroide = newPeakInfo.Centroide;
                var previousFwhm = newPeakInfo.Fwhm;

                // Rounds each value to the nearest integer for the coarse integer pass; the finer
                // passes then restore the fractional part.
                newPeakInfo.Amplitude = (int)(newPeakInfo.Amplitude + 0.5);
                newPeakInfo.Centroide = (int)(newPeakInfo.Centroide + 0.5);
                newPeakInfo.Fwhm = (int)(newPeakInfo.Fwhm + 0.5);

                newPeakInfo = ArrangeItemByMinimumSqare(newPeakInfo, 100, 0);
                newPeakInfo = ArrangeItemByMinimumSqare(newPeakInfo, 100, 1);
                newPeakInfo = ArrangeItemByMinimumSqare(newPeakInfo, 100, 2);

                if ((int)(newPeakInfo.Amplitude * 100) == (int)(previousAmplitude * 100)
                       && (int)(newPeakInfo.Centroide * 100) == (int)(previousCentroide * 100)
                       && (int)(newPeakInfo.Fwhm * 100) == (int)(previousFwhm * 100))
                {
                    break;
                }
            }

            return newPeakInfo;
        }

        /// <summary>
        /// Tries LoChannel at each position from five channels to its left up to itself, refitting
        /// the background each time, and keeps the one with the smallest residual. It then does the
        /// same for HiChannel. Exceptions from GetBkgCoeff propagate.
        /// </summary>
        private PeakInfo ArrangeBoundsByMinimumSqare(PeakInfo peakInfo)
        {
            var newPeakInfo = new PeakInfo
            {
                Amplitude = peakInfo.Amplitude,
                Fwhm = peakInfo.Fwhm,
                LinA = peakInfo.LinA,
                LinB = peakInfo.LinB,
                Centroide = peakInfo.Centroide,
                HiChannel = peakInfo.HiChannel,
                LoChannel = peakInfo.LoChannel
            };

            #region LoChannel                
            var minDifference = new KeyValuePair<int, double>(newPeakInfo.LoChannel, GetSpectrumGaussSquareArea(newPeakInfo));

            var chStart = newPeakInfo.LoChannel - 5;
            for (var i = chStart; i <= chStart + 5; i++)
            {
                newPeakInfo.LoChannel = i;
                newPeakInfo = GetBkgCoeff(newPeakInfo);
                var currDif = new KeyValuePair<int, double>(i, GetSpectrumGaussSquareArea(newPeakInfo));

                if (currDif.Value < 0)
                    continue;

                if (currDif.Value < minDifference.Value)
                    Swap(ref minDifference, ref currDif);
            }

            // Applies the winning bound and recomputes the background, because newPeakInfo still
            // holds the last bound tried.
            newPeakInfo.LoChannel = minDifference.Key;
            newPeakInfo = GetBkgCoeff(newPeakInfo);

            #endregion

            #region HiChannel                
            minDifference = new KeyValuePair<int, double>(newPeakInfo.HiChannel, GetSpectrumGaussSquareArea(newPeakInfo));
            chStart = newPeakInfo.HiChannel - 5;
            for (var i = chStart; i <= chStart + 5; i++)
            {
                newPeakInfo.HiChannel = i;
                newPeakInfo = GetBkgCoeff(newPeakInfo);
                var currDif = new KeyValuePair<int, double>(i, GetSpectrumGaussSquareArea(newPeakInfo));

                if (currDif.Value < 0)
                    continue;

                if (currDif.Value < minDifference.Value)
                    Swap(ref minDifference, ref currDif);
            }

            newPeakInfo.HiChannel = minDifference.Key;
            newPeakInfo = GetBkgCoeff(newPeakInfo);

            #endregion

            return newPeakInfo;
        }

        /// <summary>
        /// Exchanges two values; used to move a better candidate into the running minimum.
        /// </summary>
        private static void Swap<T>(ref T x, ref T y)
        {
            var temp = y;
            y = x;
            x = temp;
        }
        #endregion
    }
}
