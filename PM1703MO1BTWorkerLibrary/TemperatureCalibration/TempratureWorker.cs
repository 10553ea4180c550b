/*
 * Runs temperature calibration as a state machine advanced by repeated CheckTemprature calls. It
 * waits for a detector temperature covered by a window, then for that temperature to stay within
 * TempratureDelta for EqualTemperatureMinutes, then clears the device spectrum and lets counts
 * accumulate until the temperature moves beyond the delta. It then reads the spectrum, finds
 * centroids, fits a polynomial and fills the window matching the held temperature, which it
 * returns. _currentTemperatureInfo and _startedDateTime hold the phase between calls, and the
 * caller's lastCentroid carries the previous peak position between measurements.
 */
using System;
using System.IO;
using System.Linq;
using PM1703MO1BTWorkerLibrary.Logger;
using PM1703MO1BTWorkerLibrary.Math;
using PM1703MO1BTWorkerLibrary.Spectr;

namespace PM1703MO1BTWorkerLibrary.TemperatureCalibration
{
    public class TempratureWorker : ITempratureWorker
    {
        /// <summary>
        /// Null means no reference temperature is held yet. Otherwise it holds the temperature
        /// being waited on and the time that wait began.
        /// </summary>
        private ITemperatureInfo _currentTemperatureInfo;
        private IDeviceWorker _deviceWorker;
        /// <summary>
        /// Null until the temperature has held long enough and accumulation has started; only its
        /// nullness is ever tested.
        /// </summary>
        private DateTime? _startedDateTime;
        /// <summary>
        /// P, Q and B are used only when no range collection was supplied, to build a new
        /// collection for each measurement.
        /// </summary>
        private double _coeffP;
        private double _coeffQ;
        private double _coeffB;
        /// <summary>
        /// When supplied, this same instance is reset and refilled on every measurement. It is also
        /// stored as the returned window's Centroids.
        /// </summary>
        private CalibrationRangeCollection _calibrationRangeCollection;

        private TempratureWorker(int equalTemperatureMinutes, int tempratureDelta)
        {
            // Every instance talks to the device through the DeviceWorker singleton.
            _deviceWorker = DeviceWorker.Instance;
            EqualTemperatureMinutes = equalTemperatureMinutes;
            TempratureDelta = tempratureDelta;
        }

        public TempratureWorker(int equalTemperatureMinutes, int tempratureDelta, double coeffP, double coeffQ,
                                double coeffB) : this(equalTemperatureMinutes, tempratureDelta)
        {
            _coeffP = coeffP;
            _coeffQ = coeffQ;
            _coeffB = coeffB;
        }

        public TempratureWorker(int equalTemperatureMinutes, int tempratureDelta,
                                CalibrationRangeCollection calibrationRangeCollection)
            : this(equalTemperatureMinutes, tempratureDelta)
        {
            _calibrationRangeCollection = calibrationRangeCollection;
        }
   
        private CalibrationRangeCollection FillCentroidsAndGetCalibrationRangeCollection(ISpectr spectrum, ref double? lastCentroid)
        {
            // The coefficients are passed in B, P, Q order, unlike the constructor's P, Q, B
            // order.
            var calibrationRangeCollection = _calibrationRangeCollection
                                             ?? new CalibrationRangeCollection(_coeffB, _coeffP, _coeffQ);
            ISpectrumSmoothing smoothing = new SpectrumSmoothing();

            // A width of 3 averages each channel with its neighbours. The smoothed copy carries
            // SpectrSpe default calibration coefficients, and FindCentroid then uses those
            // defaults.
            var smoothingSpectrum = smoothing.Smooth(spectrum, 3);
            // Clearing first means a range whose peak is not found below keeps a null Centroid
            // instead of a stale value.
            calibrationRangeCollection.ForEach(p => p.Centroid = null);

            // The last range, with its unscaled bounds, serves as the reference peak for measuring
            // drift.
            var calibrationRange = calibrationRangeCollection.LastOrDefault();

            var centroid = SpectrHelpers.FindCentroid(smoothingSpectrum, calibrationRange.LeftChannel, calibrationRange.RightChannel);

            double? coeff = null;

            // The drift ratio compares this peak with the previous measurement's, e.g. 210 after
            // 200 gives 1.05.
            if (lastCentroid.HasValue)
            {
                coeff = centroid / lastCentroid.Value;
            }

            // A zero centroid means no peak was found, so the next call skips scaling.
            lastCentroid = centroid > 0 ? centroid : (double?)null;

            calibrationRangeCollection.ForEach(p =>
            {
                var left = p.LeftChannel;
                var right = p.RightChannel;
                if (coeff.HasValue)
                {
                    // Bounds are scaled by the drift ratio, e.g. 400–440 becomes 420–462 at 1.05.
                    // Convert.ToUInt16 throws OverflowException for results above 65535.
                    left = Convert.ToUInt16(System.Math.Round(left*coeff.Value));
                    right = Convert.ToUInt16(System.Math.Round(right*coeff.Value));
                }

                var centroidValue = SpectrHelpers.FindCentroid(smoothingSpectrum, left, right);
                var centroidUInt16Value = (UInt16)System.Math.Round(centroidValue);
                // A centroid counts only if it is positive and, once rounded, lies inside the
                // scaled bounds. This rejects peaks the library placed outside the range.
                if (centroidValue > 0 && centroidUInt16Value>=left && centroidUInt16Value<=right)
                {                    
                    p.Centroid = centroidValue;
                }
            });

            return calibrationRangeCollection;
        }


        #region Implementation of ITempratureWorker

        /// <summary>
        /// Время выдерживания постоянной температуры в минутах
        /// </summary>
        public int EqualTemperatureMinutes { get; private set; }

        /// <summary>
        /// Диапазон изменения температуры
        /// </summary>
        public int TempratureDelta { get; private set; }

        /// <summary>
        /// Проверка на изменение температуры
        /// </summary>
        /// <param name="temperatureWindowCollection">Коллекция строк графика температуры</param>
        /// <param name="lastCentroid"> </param>
        public ITemperatureWindow CheckTemprature(TemperatureWindowCollection temperatureWindowCollection, ref double? lastCentroid)
        {
            // The detector temperature is read on every call. Each call advances at most one phase
            // and returns null unless a measurement completes.
            var detectorInfo = _deviceWorker.GetDetectorInfo();
            var sourceTemp = detectorInfo.Temperature;          

            if (_currentTemperatureInfo == null)
            {
                // Tracking starts only at a temperature covered by some window.
                if (temperatureWindowCollection.Any(p => p.EnterInRange(sourceTemp)))
                {
                    _currentTemperatureInfo = new TemperatureInfo(sourceTemp);
                }
                return null;
            }
            else if (_startedDateTime == null)
            {
                // A drift of strictly more than the delta restarts the wait. With delta 2 and
                // reference 20, a reading of 23 restarts at 23 if a window covers it, while 22
                // keeps waiting.
                if (System.Math.Abs(_currentTemperatureInfo.Temperature - sourceTemp) > TempratureDelta)
                {
                    if (temperatureWindowCollection.Any(p => p.EnterInRange(sourceTemp)))
                    {
                        _currentTemperatureInfo = new TemperatureInfo(sourceTemp);
                    }
                    else
                    {
                        _currentTemperatureInfo = null;
                    }
                    return null;
                }

                var totalMinutes = (DateTime.Now - _currentTemperatureInfo.BeginDate).TotalMinutes;
                if (totalMinutes >= EqualTemperatureMinutes)
                {
                    // Clearing the device spectrum makes the later readout contain only counts
                    // collected at the held temperature.
                    _deviceWorker.ClearSpectrum();
                    _startedDateTime = DateTime.Now;
                    // The reference is renewed at the current reading if a window covers it, so
                    // the end of accumulation is measured from here. Otherwise the old reference
                    // stays.
                    if (temperatureWindowCollection.Any(p => p.EnterInRange(sourceTemp)))
                        _currentTemperatureInfo = new TemperatureInfo(sourceTemp);
                    return null;
                }
            }
            else
            {
                // Accumulation ends when the temperature leaves the delta, not after a fixed time;
                // until then the call returns null.
                if (System.Math.Abs(_currentTemperatureInfo.Temperature - sourceTemp) > TempratureDelta)
                {
                    try
                    {                        
                        var spectrum = _deviceWorker.ReadSpectrum();       

                        // The window is chosen by the held reference temperature rather than the
                        // current reading, because the spectrum was collected at the reference.
                        var temperatureWindow = temperatureWindowCollection.FirstOrDefault(                            
                            p => p.EnterInRange(_currentTemperatureInfo.Temperature));
                        
                        if (FileLogger != null)
                        {
                            var appPath = FileLogger.GetAppPath();
                            var ticks = DateTime.Now.Ticks.ToString();
                            // The file is named after the current tick count in the logger's
                            // application folder. The log line ties that name to the window's
                            // temperature bounds.
                            var fileName = System.IO.Path.Combine(appPath, string.Format("{0}.spe", ticks));
                            SpectrHelpers.SaveToSpeFile(spectrum, fileName);
                            FileLogger.LogToFile(string.Format("Spectrum for temperatures from {0} to {1} {2}.spe",
                                                               temperatureWindow.MinTemperature,
                                                               temperatureWindow.MaxTemperature, ticks));
                        }

                        var calibrationRangeCollection = FillCentroidsAndGetCalibrationRangeCollection(spectrum, ref lastCentroid);
                        var polynomialRegressionInfo = CalibrationMath.PolynomialRegression(calibrationRangeCollection);
                        var coefficientList = CalibrationMath.CalculateWindowChannels(polynomialRegressionInfo);
                        // Each fitted channel is rounded to an integer and paired with its
                        // position in the list.
                        temperatureWindow.WindowValues = coefficientList.Select((p,i)=> new WindowValue(Convert.ToUInt16(System.Math.Round(p.Channel)), i)).ToList();
                        temperatureWindow.Centroids = calibrationRangeCollection;
                        temperatureWindow.PolynomialRegression = polynomialRegressionInfo;
                        temperatureWindow.Spectrum = spectrum;
                        return temperatureWindow;
                    }
                    finally
                    {
                        // Runs on success and on exception alike, returning the worker to its
                        // first phase and clearing the device spectrum for the next cycle. An
                        // exception still propagates to the caller.
                        _startedDateTime = null;
                        _currentTemperatureInfo = null;
                        _deviceWorker.ClearSpectrum();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Логгер для записи
        /// </summary>
        public IFileLogger FileLogger { get; set; }

        #endregion
    }
}
