/*
 * Scans instrument data files for gamma and neutron alarms and saves the results beside each
 * input. Process hands one file to MakeSearch, which loads it and derives thresholds from its
 * background spectrum in SetCalibrationValues. It then feeds each foreground spectrum, with its
 * gross counts, in order to CheckAlarmForTest. That method keeps history and alarm-episode state
 * in fields between calls, so MakeSearch must reset that state first. Alarms, the algorithm
 * version and an average dose rate from CalculateAvgDer are attached to the data, and per-run
 * totals feed the console table and PrintResult.
 */
using PM1703ReplayTools.ANSI;
using PM1703ReplayTools.ANSI.Detector;
using PM1703ReplayTools.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.IO;

namespace PM1703ReplayTools
{
	public class Algorithm
    {
        /// <summary>
        /// Window lengths in samples (8, 16 and 32) that scale the per-quarter-second background
        /// rates into expected counts; the rates come from dividing by TotalSeconds * 4.
        /// </summary>
        private const int T_TC_Ansi = 8;
        private const int T_TC = 16;
        private const int T_TC8s = 32;

		/// <summary>
		/// Console column widths, used by both the header and each result row.
		/// </summary>
		readonly int[] _columnLengths = new[] { 25, 20, 10 };

		private IInputSettings _settings;

		/// <summary>
		/// Per-run totals for PrintResult; they are not reset between files.
		/// </summary>
		private int _nAllFiles;
		private int _nErrorFiles;
		private int _nAlarmedFiles;

        /// <summary>
        /// Alarm thresholds in counts. They are set per file by SetCalibrationValues, or once by
        /// the second constructor.
        /// </summary>
        private int W_Am;
        private int W_Co_57;
        private int W_Ba;
        private int W_Cs;
        private int W_Co_60;
        private int W_Bax;
        private int W_Ba8s;
        private int W_Ba8x;
        private int W_Cs_2;
        private int W_Co_60_2;
        private int W_Cs_2l;
        private int W_Co_60_2l;
        private int Porog_N;
        private double SigmaGamma;
        private double SigmaNeutron;
        /// <summary>
        /// Background spectrum, replaced per file; the classification step subtracts a scaled share
        /// of it from summed counts.
        /// </summary>
        private ushort[] _backgroundChannelData;

        /// <summary>
        /// Length of the current streak of quiet samples. At 4 it ends the alarm episode, and from
        /// 240 on it switches the single-sample thresholds to the settings-based set.
        /// </summary>
        private int _numberWithoutAlarms;
        /// <summary>
        /// Set once an episode's light color has been classified, so the classification runs at
        /// most once until the next reset.
        /// </summary>
        private bool _wasCheckCondition;
        /// <summary>
        /// Counts every gamma-evaluated sample since the last reset, alarmed or not; classification
        /// waits until it reaches 20.
        /// </summary>
        private int _alarmCountForDelay;

        /// <summary>
        /// Counts quiet samples only while the quiet streak is under 4. Nothing in this class
        /// resets it except the setter.
        /// </summary>
        public int WithoutAlarmCount { get => _withoutAlarmCount; set => _withoutAlarmCount = value; }

        private int _withoutAlarmCount;

        /// <summary>
        /// Current-sample spectra gathered since the last episode reset, used to classify the light
        /// color.
        /// </summary>
        private List<ushort[]> _channelDataCollection = new List<ushort[]>();

        /// <summary>
        /// Full sample history for the current file, used to look back skipCount - 1 samples;
        /// MakeSearch replaces it per file.
        /// </summary>
        private List<Spectrum> _prevSpectrumCollection;

        private List<GrossCounts> _prevGrossCollection;

        /// <summary>
        /// Persists across calls, so gamma alarms raised before classification carry Yellow and
        /// later ones carry the decided color.
        /// </summary>
        private AlarmLightColor _color = AlarmLightColor.Yellow;
		/// <summary>
		/// Loads and prints the settings, then writes the table header. Thresholds stay unset until
		/// a file is processed.
		/// </summary>
		public Algorithm(string settingsFileName)
		{
			_nAllFiles = 0;
			_nErrorFiles = 0;
			_nAlarmedFiles = 0;

			_settings = InputSettings.LoadFromFile(settingsFileName);
			_settings.Print();
			Console.WriteLine();

			ShowSeparatedLine(Messages.InputFileName, Messages.ProcessResult, Messages.Alarmed);
			ShowSeparateHyphens();
		}

        /// <summary>
        /// Sets every threshold directly and leaves _settings null. CheckAlarmForTest works on
        /// these values, but SetCalibrationValues would throw when it reads the settings.
        /// </summary>
        public Algorithm(int wCs_2L, int wCs2, int wCs, int wCo60_2L, int wCo602, int wCo60, int wCo57, int wBax, int wBa8X, int wBa8S, int wBa, int wAm, int porog_N, ushort[] backgroundChannelData)
        {
            W_Cs_2l = wCs_2L;
            W_Cs_2 = wCs2;
            W_Cs = wCs;
            W_Co_60_2l = wCo60_2L;
            W_Co_60_2 = wCo602;
            W_Co_60 = wCo60;
            W_Co_57 = wCo57;
            W_Bax = wBax;
            W_Ba8x = wBa8X;
            W_Ba8s = wBa8S;
            W_Ba = wBa;
            W_Am = wAm;
            Porog_N = porog_N;
            _backgroundChannelData = backgroundChannelData;
        }

        private void ShowSeparateHyphens()
		{
			var strBuilder = new StringBuilder();
			var between = 2;
			foreach (var item in _columnLengths)
			{
				// Each column is width - 2 hyphens followed by 2 spaces; for example, 23 hyphens
				// and 2 spaces for width 25.
				var strItem = string.Empty.PadLeft(item - between, '-');
				var str = strItem.PadRight(strItem.Length + between, ' ');
				strBuilder.Append(str);
			}
			Console.WriteLine(strBuilder.ToString());
		}

		private void ShowSeparatedLine(params string[] strArr)
		{
			var list = new List<string>(strArr);
			// Missing trailing cells become empty strings, so a two-value error row still fills
			// three columns. Values beyond three are ignored.
			if (strArr.Length < _columnLengths.Length)
			{
				for (var i = 0; i < _columnLengths.Length - strArr.Length; i++)
				{
					list.Add(string.Empty);
				}
			}

			var strBuilder = new StringBuilder();
			for (var i = 0; i < _columnLengths.Length; i++)
			{
				// PadRight never truncates, so a value longer than its width pushes the later
				// columns right.
				var item = list[i].PadRight(_columnLengths[i]);
				strBuilder.Append(item);
			}
			Console.WriteLine(strBuilder.ToString());
		}

		/// <summary>
		/// Runs the full analysis for one file and writes the output file. It returns whether any
		/// alarm was raised, and any exception propagates to Process.
		/// </summary>
		private bool MakeSearch(string inputFileName)
		{
			var data = InstrumentData.LoadFromFile(inputFileName);
            SetCalibrationValues(data);
            // The first matching measurement is used. If either one is missing, the property
            // access below throws and Process counts the file as an error.
            var bgMeasurement = data.Measurements.FirstOrDefault(p => p.Class == MeasurementClass.Background);
            var fgMeasurement = data.Measurements.FirstOrDefault(p => p.Class == MeasurementClass.Foreground);

            // Coefficients keep document order, and CalculateAvgDer reads the first six by index,
            // one per channel.
            var coeffArray = fgMeasurement.InstrumentState.Characteristics.Characteristics.Where(p => p.Name == "DER conversion coefficient").ToArray();
            var increment = 0;
            // Resets all per-file detection state. Without this, history and the open episode from
            // the previous file would leak into this one.
            _prevSpectrumCollection = null;
            _prevGrossCollection = null;
            _channelDataCollection = new List<ushort[]>();
            _numberWithoutAlarms = 0;
            _wasCheckCondition = false;
            _alarmCountForDelay = 0;
            _color = AlarmLightColor.Yellow;
            // Sample ids start at 1, and gross counts are paired with spectra by index. ToList
            // forces in-order evaluation, which the stateful CheckAlarmForTest needs.
            var alarms = fgMeasurement.Spectrums.Select((t, i) => CheckAlarmForTest(++increment, t, fgMeasurement.GrossCounts[i]))
            .Where(alarm => alarm != null).ToList();

			if (alarms.Count > 0)
			{
				_nAlarmedFiles++;
			}

            var assembly = Assembly.GetExecutingAssembly();
            var fileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);

            // Replaces any analysis results already present in the loaded data.
            data.AnalysisResults = new AnalysisResults
            {
                Alarms = alarms,

                AlgorithmVersion = new AnalysisAlgorithmVersion
                {
                    ComponentName = "Software",
                    ComponentVersion = fileVersionInfo.FileVersion
                },

                DoseAnalysisResults = new DoseAnalysisResults
                {
                    AverageDoseRateValue = new AverageDoseRateValue
                    {
                        Units = "uSv/h",
                        Value = Math.Round(CalculateAvgDer(bgMeasurement.Spectrums.FirstOrDefault(), fgMeasurement.Spectrums, coeffArray), 2)
                    }
                },

                StartDateTime = DateTime.Now
            };

			var fullPath = Path.GetFullPath(inputFileName);
			var directoryPath = Path.GetDirectoryName(fullPath);
			var filename = Path.GetFileNameWithoutExtension(inputFileName);
			// For example, scan.n42 is written as scan_output.n42 in the same folder as the input.
			var outputFilePath = Path.Combine(directoryPath, string.Format("{0}_output.n42", filename));

			data.SaveToFile(outputFilePath);

			return alarms.Count > 0;
		}

        /// <summary>
        /// Derives every threshold as the expected count over a window plus a spread term. For
        /// example, channels 2+3 at 5 counts per quarter second give 5*16 = 80 for W_Cs. With
        /// CoefficientNGamma 4, SigmaGamma is 40 and 40*sqrt(80)/10 = 35.78, so Convert.ToInt32
        /// rounds 115.78 to 116.
        /// </summary>
        private void SetCalibrationValues(InstrumentData data)
        {
            Measurement bgMeasurement = data.Measurements.FirstOrDefault(p => p.Class == MeasurementClass.Background);
            Spectrum spectrum = bgMeasurement.Spectrums.FirstOrDefault();
            GrossCounts grossCounts = bgMeasurement.GrossCounts.FirstOrDefault();
            _backgroundChannelData = spectrum.ChannelDataValue;
            // Dividing by TotalSeconds * 100 / 25, which is TotalSeconds * 4, gives counts per
            // quarter second for each channel.
            var arraySeconds = spectrum.ChannelDataValue.Select(channel => channel / (bgMeasurement.RealTimeDurationValue.TotalSeconds * 100 / 25)).ToList();
            // Convert.ToUInt16 parses the CountData text and throws on non-numeric text or values
            // above 65535.
            var neutronSeconds = Convert.ToUInt16(grossCounts.CountData) / (bgMeasurement.RealTimeDurationValue.TotalSeconds * 100 / 25);
            SigmaGamma = _settings.CoefficientNGamma * 10;
            SigmaNeutron = _settings.CoefficientNNeutron * 10;

            W_Am = Convert.ToInt32((arraySeconds[0] + arraySeconds[1]) * T_TC + SigmaGamma * Math.Sqrt((arraySeconds[0] + arraySeconds[1]) * T_TC) / 9.0);

            W_Co_57 = Convert.ToInt32(arraySeconds[1] * T_TC + SigmaGamma * Math.Sqrt(arraySeconds[1] * T_TC) / 9.5);

            W_Ba8s = Convert.ToInt32((arraySeconds[1] + arraySeconds[2]) * T_TC8s + SigmaGamma * Math.Sqrt((arraySeconds[1] + arraySeconds[2]) * T_TC8s) / 10.0);

            W_Ba8x = Convert.ToInt32((arraySeconds[1] + arraySeconds[2]) * T_TC8s + SigmaGamma * Math.Sqrt((arraySeconds[1] + arraySeconds[2]) * T_TC8s) / 12.7);

            W_Ba = Convert.ToInt32((arraySeconds[1] + arraySeconds[2]) * T_TC + SigmaGamma * Math.Sqrt((arraySeconds[1] + arraySeconds[2]) * T_TC) / 10.0);

            W_Bax = Convert.ToInt32((arraySeconds[1] + arraySeconds[2]) * T_TC + SigmaGamma * Math.Sqrt((arraySeconds[1] + arraySeconds[2]) * T_TC) / 12.0);

            W_Cs = Convert.ToInt32((arraySeconds[2] + arraySeconds[3]) * T_TC + SigmaGamma * Math.Sqrt((arraySeconds[2] + arraySeconds[3]) * T_TC) / 10.0);

            // The Co-60 rate gets 0.07 added before scaling, in both the square root and the mean.
            W_Co_60 = Convert.ToInt32((arraySeconds[4] + arraySeconds[5] + 0.07) * T_TC + SigmaGamma * Math.Sqrt((arraySeconds[4] + arraySeconds[5] + 0.07) * T_TC) / 10.0);

            // The 2-second variants use the 8-sample window and add 1 before rounding.
            W_Cs_2 = Convert.ToInt32((arraySeconds[2] + arraySeconds[3]) * T_TC_Ansi + SigmaGamma * Math.Sqrt((arraySeconds[2] + arraySeconds[3]) * T_TC_Ansi) / 10.0 + 1);

            W_Co_60_2 = Convert.ToInt32((arraySeconds[4] + arraySeconds[5] + 0.07) * T_TC_Ansi + SigmaGamma * Math.Sqrt((arraySeconds[4] + arraySeconds[5] + 0.07) * T_TC_Ansi) / 10.0 + 1);

            // These "l" variants use a fixed 4 times the square root, independent of settings.
            // They apply until 240 consecutive quiet samples.
            W_Cs_2l = Convert.ToInt32((arraySeconds[2] + arraySeconds[3]) * T_TC_Ansi + 4.0 * Math.Sqrt((arraySeconds[2] + arraySeconds[3]) * T_TC_Ansi));

            W_Co_60_2l = Convert.ToInt32((arraySeconds[4] + arraySeconds[5] + 0.07) * T_TC_Ansi + 4.0 * Math.Sqrt((arraySeconds[4] + arraySeconds[5] + .07) * T_TC_Ansi));

            // For example, 0.5 neutrons per quarter second and CoefficientNNeutron 3 give 8 +
            // 30*sqrt(8.16)/10 = 16.57. That rounds to 17, and adding 1 gives Porog_N = 18.
            Porog_N = Convert.ToInt32(neutronSeconds * T_TC + SigmaNeutron * Math.Sqrt((neutronSeconds + .01) * T_TC) / 10.0) + 1;
        }

    /// <summary>
    /// Sums channels 0–5 over all foreground spectra, weights each channel by its coefficient,
    /// averages per spectrum, divides by 4 and scales by 5.1e-5. Spectra need at least six
    /// channels, and there must be at least six coefficients.
    /// </summary>
    private double CalculateAvgDer(Spectrum background, Spectrum[] fgSpectrums, Characteristic[] derConversionCoefficients)
    {
        var totalArray = new long[6];           
        foreach (Spectrum spectrum in fgSpectrums)
        {
            for (int i = 0; i < totalArray.Length; i++)
            {
                totalArray[i] += spectrum.ChannelDataValue[i];
            }
        }

        double sum = 0;

        for (int i = 0; i < totalArray.Length; i++)
        {
            // Commas become dots and the invariant culture is used, so either decimal mark parses
            // regardless of the machine's locale.
            double coefficient = double.Parse(derConversionCoefficients[i].Value.Replace(',', '.'), NumberStyles.Any,  CultureInfo.InvariantCulture);
            sum += (totalArray[i] * coefficient);
        }

        sum /= fgSpectrums.Length;
        sum /= 4.0;

        // For example, a weighted sum of 4,000,000 over 10 spectra gives 400,000, then 100,000
        // after dividing by 4, and 100,000 * 5.1e-5 = 5.1.
        double finalCount = (sum * 5.1 * 1e-11 * 1e6);

        return finalCount;
    }

        public void PrintResult()
        {
	        Console.WriteLine();
            Console.WriteLine($"{Messages.InputFiles}:\t{_nAllFiles}");
            // Processed count is derived as all files minus failed ones.
            Console.WriteLine($"{Messages.Processed}:\t{_nAllFiles - _nErrorFiles}");
            Console.WriteLine($"{Messages.HasError}:\t\t{_nErrorFiles}");
            Console.WriteLine($"{Messages.Alarm}:\t{_nAlarmedFiles}");
        }

        /// <summary>
        /// Counts the file first, so failures still appear in the total. Any exception from
        /// loading, analysis or saving is swallowed and shown as an error row.
        /// </summary>
        public void Process(string inputFileName)
        {
            try
            {
                _nAllFiles++;

                var bResult = MakeSearch(inputFileName);
                var shortName = Path.GetFileName(inputFileName);

                // The third column prints the bool as True or False.
                ShowSeparatedLine(shortName, Messages.Ok, bResult.ToString());
            }
            catch (Exception)
            {
                _nErrorFiles++;

                var shortName = Path.GetFileName(inputFileName);
                ShowSeparatedLine(shortName, Messages.Error);
            }
        }

        /// <summary>
        /// Evaluates one sample against the thresholds and returns a neutron or gamma Alarm, or
        /// null. It must be called in sample order after the state is reset, because it reads and
        /// updates history and episode fields.
        /// </summary>
        public Alarm CheckAlarmForTest(int id, Spectrum spec, GrossCounts gross)
        {
            Alarm alarm = null;
            if (_prevSpectrumCollection == null)
            {
                _prevSpectrumCollection = new List<Spectrum>();
            }
            if (_prevGrossCollection == null)
            {
                _prevGrossCollection = new List<GrossCounts>();
            }

            const int delay = 2;
            // Gives 2000 ms / 250 + 1 = 9, so each sample is compared with the one 8 positions
            // earlier.
            int skipCount = Convert.ToInt32(TimeSpan.FromSeconds(delay).TotalMilliseconds / 250.0) + 1;
            Spectrum previousSpectrum = null;
            GrossCounts previousGross = null;
            _prevSpectrumCollection.Add(spec);
            _prevGrossCollection.Add(gross);
            // The first 8 calls of a file return null without touching the episode counters or the
            // collection.
            if (_prevSpectrumCollection.Count >= skipCount && _prevGrossCollection.Count >= skipCount)
            {
                previousSpectrum = _prevSpectrumCollection[_prevSpectrumCollection.Count - skipCount];
                previousGross = _prevGrossCollection[_prevGrossCollection.Count - skipCount];
            }
            else 
                return null;
            var channelData = spec.ChannelDataValue;
            // Adds the earlier and current spectra channel by channel over the earlier spectrum's
            // length. Convert.ToUInt16 throws if a channel sum exceeds 65535.
            var sum = previousSpectrum.ChannelDataValue
                .Select((p, i) => Convert.ToUInt16(p + channelData[i]))
                .ToArray();
            var grossCount = Convert.ToUInt16(gross.CountData);
            var neutronSum = Convert.ToUInt16(grossCount + Convert.ToUInt16(previousGross.CountData));
            // Neutron is checked first. On a hit, the method returns before any gamma state is
            // updated, so that sample is not collected or counted.
            if (Porog_N <= neutronSum)
            {
                alarm = new Alarm()
                {
                    Category = AlarmCategory.Neutron,
                    Description = $"Alarm in search mode. Gross '{gross.ID}'",
                    DetectorInformationReferences = gross.DetectorInformationReference,
                    ID = $"A-{id}",
                    LightColor = AlarmLightColor.Blue
                };
                return alarm;
            }
            // Window conditions compare the two-sample sum with the 16- and 8-sample thresholds;
            // the Cs and Co-60 "_2" conditions below use the current sample alone.
            var condition_Co60 = W_Co_60 < sum[4] + sum[5];
            var condition_Cs = W_Cs < sum[2] + sum[3];
            var condition_Ba = W_Ba < sum[1] + sum[2];
            var condition_Am = W_Am < sum[0] + sum[1];
            var condition_Co57 = W_Co_57 < sum[1];
            // 60 * 4 = 240 consecutive quiet samples switch from the fixed "l" thresholds to the
            // settings-based ones.
            var condition_Co60_2 =
                (_numberWithoutAlarms >= 60 * 4 ? W_Co_60_2 : W_Co_60_2l) < channelData[4] + channelData[5];
            var condition_Cs_2 = (_numberWithoutAlarms >= 60 * 4 ? W_Cs_2 : W_Cs_2l) < channelData[2] + channelData[3];
            var isAlarm = condition_Co60 || condition_Cs || condition_Ba || condition_Am || condition_Co57 ||
                          condition_Co60_2 || condition_Cs_2;
            // Every gamma-evaluated sample joins the episode collection, whether or not it alarms.
            _channelDataCollection.Add(channelData);
            _alarmCountForDelay++;
            if (isAlarm)
            {
                _numberWithoutAlarms = 0;
                // Color classification only starts after 20 samples since the last reset. Earlier
                // alarms keep the current color.
                if (_alarmCountForDelay >= 20)
                {
                   var channelDataCounter = new List<ushort[]>();
                   // Takes every eighth sample (skipCount - 1), so a 40-sample collection yields
                   // indices 0, 8, 16, 24 and 32.
                   for (int i = 0; i < _channelDataCollection.Count; i += skipCount - 1)
                    {
                        channelDataCounter.Add(_channelDataCollection[i]);
                    }
                    // Classification runs only while the collection holds fewer than 100 samples
                    // and only once per episode.
                    if (_channelDataCollection.Count < 100 && !_wasCheckCondition)
                    {
                       var arSum = new int[6];
                        foreach (ushort[] wArr in channelDataCounter)
                        {
                            for (int j = 0; j < arSum.Length; j++)
                            {
                                arSum[j] += wArr[j];
                            }
                        }
                        // Ratios with a zero denominator fall back to 0 instead of dividing.
                        var soot32 = arSum[2] != 0 ? (double)arSum[1] / arSum[2] : 0d;
                        var soot54 = arSum[4] != 0 ? (double)arSum[5] / arSum[4] : 0d;
                        var rap54 = (double)(arSum[4] + arSum[5]) / arSum.Sum();
                        var t345 = (double)(arSum[3] + arSum[4] + arSum[5]) / arSum.Sum();
                        var soot33 = arSum[2] != 0 ? (double)arSum[3] / arSum[2] : 0d;
                        var dtotal = arSum.Sum() / 4d;
                        var arc = new double[6];
                        for (int c = 0; c < arc.Length; c++)
                        {
                            // Subtracts background scaled by the sampled count. For example, a
                            // background channel of 300 with 5 sampled spectra removes 300/30*5 =
                            // 50.
                            arc[c] = arSum[c] - _backgroundChannelData[c] / 30.0 * channelDataCounter.Count;
                        }
                        // Any one of these net-count tests is enough to classify. If none passes,
                        // the color is left unchanged and classification can be retried on a later
                        // alarm.
                        if (arc[0] >= 115 || arc[0] + arc[1] >= 220 || arc[2] + arc[3] >= 180 || arc[3] + arc[4] + arc[5] >= 110)
                        {
                            _wasCheckCondition = true;
                            // dtotal is the summed counts divided by 4; 200 or more forces Red
                            // before any nuclide test.
                            if (dtotal >= 200)
                            {
                                _color = AlarmLightColor.Red;
                            }
                            else if (condition_Co60)
                            {
                                // Only the first true condition among Co-60, Cs and Ba decides the
                                // color. Green needs the specific ratio ranges below, and every
                                // other path gives Red.
                                if (soot32 < 1.03)
                                {
                                    if (soot54 < 0.17)
                                    {
                                        _color = AlarmLightColor.Red;
                                    }
                                    else if (rap54 > 0.12)
                                    {
                                        if (soot33 < 0.32)
                                        {
                                            _color = AlarmLightColor.Green;
                                        }
                                        else
                                        {
                                            _color = AlarmLightColor.Red;
                                        }
                                    }
                                    else
                                    {
                                        _color = AlarmLightColor.Green;
                                    }
                                }
                                else
                                {
                                    _color = AlarmLightColor.Red;
                                }
                            }
                            else if (condition_Cs)
                            {
                                if (soot32 < 1.03)
                                {
                                    if (t345 > 0.07)
                                    {
                                        if (soot33 > 0.08 && soot33 < 0.25)
                                        {
                                            _color = AlarmLightColor.Green;
                                        }
                                        else
                                        {
                                            _color = AlarmLightColor.Red;
                                        }
                                    }
                                    else
                                    {
                                        _color = AlarmLightColor.Red;
                                    }
                                }
                                else
                                {
                                    _color = AlarmLightColor.Red;
                                }
                            }
                            else if (condition_Ba)
                            {
                                if (soot32 < 1.03)
                                {
                                    if (t345 > 0.07)
                                    {
                                        _color = AlarmLightColor.Green;
                                    }
                                    else
                                    {
                                        _color = AlarmLightColor.Red;
                                    }
                                }
                                else
                                {
                                    _color = AlarmLightColor.Red;
                                }
                            }

                           // If no nuclide branch applied, the color would still be Yellow here,
                           // so classified episodes always end up Red or Green.
                           if (_color == AlarmLightColor.Yellow)
                            {
                                _color = AlarmLightColor.Red;
                            }
                        }
                    }
                }
                // Gamma alarm ids share the "A-" numbering with neutron alarms, based on sample
                // position.
                alarm = new Alarm()
                {
                    Category = AlarmCategory.Gamma,
                    Description = $"Alarm in search mode. Spectrum '{spec.ID}'",
                    DetectorInformationReferences = spec.DetectorInformationReference,
                    ID = $"A-{id}",
                    LightColor = _color
                };
            }
            else if (++_numberWithoutAlarms >= 4)
            {
                // Reached on the fourth and every later consecutive quiet sample. It closes the
                // episode, so the next alarm starts a fresh collection and color.
                _channelDataCollection = new List<ushort[]>();
                _color = AlarmLightColor.Yellow;
                _wasCheckCondition = false;
                _alarmCountForDelay = 0;
            }
            else
            {
                // Only quiet samples 1 to 3 of a streak reach this branch.
                _withoutAlarmCount++;
            }

            return alarm;
        }
    }
}
