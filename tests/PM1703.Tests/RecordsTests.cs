/*
 * Checks what the device records: history, technological records, spectra and temperature tables.
 * These are produced on the stand through the singleton worker, read back, and checked both
 * through the returned values and through the completion events. Each event test subscribes a
 * handler that copies the event payload into a local, and removes the handler in finally, because
 * the worker outlives the test. Other tests feed hand-built 32-byte history records and BLK
 * replies to the converters. They also check the temperature step of TempratureWorker and the
 * calibration fit of CalibrationMath on known numbers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using PM1703MO1BTWorkerLibrary;
using PM1703MO1BTWorkerLibrary.Exceptions;
using PM1703MO1BTWorkerLibrary.History;
using PM1703MO1BTWorkerLibrary.InternalManagement;
using PM1703MO1BTWorkerLibrary.InternalManagement.Converters;
using PM1703MO1BTWorkerLibrary.Math;
using PM1703MO1BTWorkerLibrary.Spectr;
using PM1703MO1BTWorkerLibrary.TechnologicalHistory;
using PM1703MO1BTWorkerLibrary.TemperatureCalibration;
using Xunit;

namespace PM1703.Tests
{
    /// <summary>
    /// These tests share the "Device" collection with the other stand tests, so they run one at a
    /// time against the shared worker.
    /// </summary>
    [Collection("Device")]
    public class RecordsTests
    {
        /// <summary>
        /// The singleton keeps its state and event subscriptions between tests. Each stand test
        /// here first calls ReceiveDeviceData on a fresh Stand.
        /// </summary>
        private readonly IDeviceWorker _worker = DeviceWorker.Instance;

        [Fact]
        public void HistoryGrowsWithWhatHappensAndClears()
        {
            using (Stand.Start())
            {
                _worker.ReceiveDeviceData();
                List<IHistoryRow> raised = null;
                EventHandler<HistoryRowsEventArgs> handler = (s, e) => raised = e.Collection;
                _worker.ReadHistoryCompleted += handler;
                try
                {
                    // A fresh stand holds only the power-on record. The event passes the same list
                    // object that the worker keeps as its latest collection.
                    _worker.ReadHistory();
                    Assert.Equal(new[] { HistoryType.DeviceOn }, _worker.LatestHistoryRowCollection.Select(p => p.Type).ToArray());
                    Assert.Same(_worker.LatestHistoryRowCollection, raised);

                    var data = _worker.LastLoadedData;
                    data.CoefficientNGamma = 6.5;
                    data.Vibro = false;
                    // One save with two changed settings logs two records, sigma first and then
                    // vibro, before the four resets.
                    _worker.SaveDeviceDataWithoutFinding(data);
                    for (var i = 0; i < 4; i++)
                        _worker.ResetDe();

                    _worker.ReadHistory();
                    Assert.Equal(new[] { HistoryType.DeviceOn, HistoryType.ChangedSigmaGamma, HistoryType.ChangedVibro,
                            HistoryType.ResetDe, HistoryType.ResetDe, HistoryType.ResetDe, HistoryType.ResetDe },
                        raised.Select(p => p.Type).ToArray());
                    // Settings change rows carry no DER, while reset rows do.
                    Assert.Null(raised[1].Der);
                    Assert.NotNull(raised[3].Der);

                    // After clearing, the next read raises the event with an empty list, which
                    // replaces raised.
                    _worker.ClearHistory();
                    _worker.ReadHistory();
                    Assert.Empty(raised);
                }
                finally
                {
                    // Removing the handler stops later tests that use the singleton from writing
                    // into this test's local.
                    _worker.ReadHistoryCompleted -= handler;
                }
            }
        }

        /// <summary>
        /// Builds one 32-byte history record in the machine's byte order. The device time goes at
        /// offset 0 and the record code at 4. For measurement records, cps goes at 6, DER as a
        /// float at 8 and DE as a double at 16.
        /// </summary>
        private static byte[] Record(char code, params ushort[] changed)
        {
            var record = new byte[32];
            BitConverter.GetBytes(DeviceParameters.DateTimeToDeviceTime(new DateTime(2026, 5, 6, 7, 8, 9))).CopyTo(record, 0);
            record[4] = (byte)code;
            BitConverter.GetBytes((ushort)321).CopyTo(record, 6);
            BitConverter.GetBytes(0.25f).CopyTo(record, 8);
            BitConverter.GetBytes(1.5).CopyTo(record, 16);
            // For settings records, the changed words are written from offset 6 over the
            // measurement fields. Eight words fill offsets 6 to 21.
            changed.SelectMany(BitConverter.GetBytes).ToArray().CopyTo(record, 6);
            return record;
        }

        [Fact]
        public void SettingsRecordIsSplitIntoWhatChanged()
        {
            var converter = new DeviceDataConverter();
            // старые: сигмы 53/50, флаги 0/звук+вибро; новые: сигма гамма 60, свет вместо вибро
            var changed = Record('S', 53, 50, 0, 0x0003, 60, 50, 0, 0x0005);
            // Only the third word differs here, from 0 to 0x0100. The expected result below is a
            // single ChangedNCoefficent row from this record.
            var unchanged = Record('S', 53, 50, 0, 0x0003, 53, 50, 0x0100, 0x0003);
            // One alarm record is followed by the two settings records. Each settings record
            // expands to one row per changed setting.
            var rows = converter.ConvertToHistoryRowCollection(Record('A').Concat(changed).Concat(unchanged).ToArray());

            // In this case, flag changes come before sigma changes, and vibro comes before light.
            Assert.Equal(new[] { HistoryType.Alaram, HistoryType.ChangedVibro, HistoryType.ChangedLight, HistoryType.ChangedSigmaGamma, HistoryType.ChangedNCoefficent },
                rows.Select(p => p.Type).ToArray());
            Assert.Equal(new DateTime(2026, 5, 6, 7, 8, 9), rows[0].Time);
            Assert.Equal((ushort)321, rows[0].Cps);
            Assert.Equal(0.25, rows[0].Der);
            Assert.Equal(1.5, rows[0].De);
            // Rows split from a settings record keep that record's time.
            Assert.All(rows.Skip(1), p => Assert.Equal(rows[0].Time, p.Time));
            // Settings rows carry neither DER nor cps.
            Assert.Null(rows[4].Der);
            Assert.Null(rows[4].Cps);
        }

        [Fact]
        public void HistoryBlockEndsAtEndOrAllOnes()
        {
            // Each hex word gives four little-endian bytes. 0xffffffff ends the block, so the word
            // after it is dropped.
            Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12, 1, 0, 0, 0 },
                new DeviceResponse("BLK=0 0x12345678 0x00000001 0xffffffff 0x00000002").ToHistoryList());
            // END ends the block the same way, and this holds for block number 1 as well as 0.
            Assert.Equal(new byte[] { 2, 0, 0, 0 }, new DeviceResponse("BLK=1 0x00000002 END 0x00000003").ToHistoryList());
            Assert.Empty(new DeviceResponse("BLK=0 END").ToHistoryList());
            // A reply without the "BLK=" prefix is rejected. ToList forces the whole sequence, so
            // the exception is thrown inside the assertion even if the conversion is lazy.
            Assert.Throws<DeviceExchangeException>(() => new DeviceResponse("0x00000002").ToHistoryList().ToList());
        }

        [Fact]
        public void TechnologicalRecordIsReadBack()
        {
            using (Stand.Start())
            {
                _worker.ReceiveDeviceData();
                _worker.SaveTechnologicalHistory(new TechnologicalHistory("Window 3 fixed", "Petrov", TechnologicalHistoryType.Calibration));
                _worker.SaveTechnologicalHistory(new TechnologicalHistory("Verified", "Ivanova", TechnologicalHistoryType.Verification));

                List<ITechnologicalHistory> raised = null;
                EventHandler<TechnologicalHistoryEventArgs> handler = (s, e) => raised = e.Histories;
                _worker.ReadTechnologicalHistoryCompleted += handler;
                try
                {
                    // Records come back in the order they were saved. Text fields are compared
                    // after Trim, so padding in the stored fields does not matter.
                    var read = _worker.ReadTechnologicalHistory();
                    Assert.Same(read, raised);
                    Assert.Same(read, _worker.LatestTechnologicalHistoryRowCollection);
                    Assert.Equal(2, read.Count);
                    Assert.Equal(TechnologicalHistoryType.Calibration, read[0].Type);
                    Assert.Equal("Petrov", read[0].UserName.Trim());
                    Assert.Equal("Window 3 fixed", read[0].Message.Trim());
                    // Saving stamps the current time, so the read time must lie within the last
                    // ten seconds.
                    Assert.InRange(read[0].Time, DateTime.Now.AddSeconds(-10), DateTime.Now);
                    Assert.Equal(TechnologicalHistoryType.Verification, read[1].Type);
                    Assert.Equal("Ivanova", read[1].UserName.Trim());
                }
                finally
                {
                    _worker.ReadTechnologicalHistoryCompleted -= handler;
                }
            }
        }

        [Fact]
        public void SpectrumIsReadSavedAndItsPeakFound()
        {
            using (var device = Stand.Start())
            {
                _worker.ReceiveDeviceData();
                // With the source on, the cleared spectrum collects counts during the pause before
                // the read.
                device.SourcePresent = true;
                _worker.ClearSpectrum();
                Thread.Sleep(1500);

                ISpectr raised = null;
                EventHandler<DeviceSpectrumEventArgs> handler = (s, e) => raised = e.Spectrum;
                _worker.ReadSpectrumCompleted += handler;
                // One handler serves both events, so raised holds whichever spectrum was read
                // last.
                _worker.ReadNeutronSpectrumCompleted += handler;
                try
                {
                    var spectrum = _worker.ReadSpectrum();
                    Assert.Same(spectrum, raised);
                    Assert.Equal(1024, spectrum.SpectrData.Count);
                    Assert.Equal("00140001", spectrum.SerialNumber);
                    Assert.InRange(SpectrHelpers.FindCentroid(spectrum, 200, 240), 219.5, 221.5);   // Cs-137, 662 кэВ
                    // A range with no peak gives a centroid of 0 rather than an exception.
                    Assert.Equal(0, SpectrHelpers.FindCentroid(spectrum, 600, 700));

                    var file = Path.GetTempFileName();
                    SpectrHelpers.SaveToSpeFile(spectrum, file);
                    var lines = File.ReadAllLines(file);
                    File.Delete(file);
                    // The SPE file puts each value on the line after its tag. After "$DATA:" comes
                    // the channel span "0 1023" and then one count per line, so channel 220 sits
                    // two lines past the tag plus 220.
                    Assert.Equal("00140001", lines[Array.IndexOf(lines, "$SN:") + 1]);
                    Assert.Equal("0 1023", lines[Array.IndexOf(lines, "$DATA:") + 1]);
                    Assert.Equal(spectrum.SpectrData[220].ToString(), lines[Array.IndexOf(lines, "$DATA:") + 2 + 220]);
                    // The second-to-last line is expected to hold this fixed pair.
                    Assert.Equal("469.333 1408", lines[lines.Length - 2]);
                    // The temporary file is already deleted and is used as a directory name, so
                    // the path cannot be created. ThrowsAny also accepts subtypes of IOException.
                    Assert.ThrowsAny<IOException>(() => SpectrHelpers.SaveToSpeFile(spectrum, Path.Combine(file, "missing", "x.spe")));

                    // The clone must carry the same serial, start time and data values.
                    var copy = (ISpectr)spectrum.Clone();
                    Assert.Equal(spectrum.SerialNumber, copy.SerialNumber);
                    Assert.Equal(spectrum.StartTime, copy.StartTime);
                    Assert.Equal(spectrum.SpectrData, copy.SpectrData);

                    // The neutron read raises through the same handler and replaces raised with a
                    // different object.
                    _worker.ReadNeutronSpectrum();
                    Assert.NotSame(spectrum, raised);
                    Assert.True(raised.SpectrData.Sum(p => p) >= 0);

                    _worker.ClearSpectrum();
                    // After another clear, the new gamma spectrum holds less than half the counts
                    // of the first one.
                    Assert.True(_worker.ReadSpectrum().SpectrData.Sum(p => p) < spectrum.SpectrData.Sum(p => p) / 2);
                }
                finally
                {
                    _worker.ReadSpectrumCompleted -= handler;
                    _worker.ReadNeutronSpectrumCompleted -= handler;
                }
            }
        }

        [Fact]
        public void TemperatureTableIsReadAndCleared()
        {
            using (Stand.Start())
            {
                _worker.ReceiveDeviceData();
                Dictionary<int, ushort> table = null;
                EventHandler<TempratureTableEventArgs> handler = (s, e) => table = e.TempratureTable;
                _worker.ReadTempratureTableCompleted += handler;
                try
                {
                    _worker.ReadTempratureTable();
                    // The stand reports 27 entries, and entry 18 holds 1250.
                    Assert.Equal(27, table.Count);
                    Assert.Equal(1250, table[18]);

                    _worker.ClearTempratureTable();
                    // The second read replaces table through the event, so the check sees the
                    // values after the clear.
                    _worker.ReadTempratureTable();
                    Assert.All(table.Values, p => Assert.Equal(0, p));
                }
                finally
                {
                    _worker.ReadTempratureTableCompleted -= handler;
                }
            }
        }

        [Fact]
        public void TemperatureStepFillsTheWindowWhenTemperatureMoves()
        {
            using (var device = Stand.Start())
            {
                _worker.ReceiveDeviceData();
                var windows = _worker.LastLoadedData.DeviceWindowsForTemperatureTables;
                var temperatureWorker = new TempratureWorker(0, 3, 0, 0, 3);
                double? lastCentroid = null;

                // Each call advances the step by one, with lastCentroid passed by ref. Null is
                // returned until a window is complete.
                Assert.Null(temperatureWorker.CheckTemprature(windows, ref lastCentroid));   // температура в таблице
                Assert.Null(temperatureWorker.CheckTemprature(windows, ref lastCentroid));   // выдержана: набор спектра
                // The pause and the move to 25 degrees end the collection. The returned window
                // spans 16 to 20, not the range of the new temperature.
                Thread.Sleep(2000);
                device.Temperature = 25;
                var window = temperatureWorker.CheckTemprature(windows, ref lastCentroid);

                Assert.Equal(16, window.MinTemperature);
                Assert.Equal(20, window.MaxTemperature);
                // The fitted values come from the spectrum collected during the step, so they are
                // checked as ranges.
                Assert.Equal(new[] { 15, 32, 57, 158, 259, 460, 1000, 1024 }, window.WindowValues.Select(p => (int)p.Value));
                Assert.InRange(window.Centroids[0].Centroid.Value, 114, 115.5);
                Assert.InRange(window.PolynomialRegression.B, 2.98, 3.02);
                Assert.NotNull(window.Spectrum);
                // lastCentroid is written back through ref, ready for the next call.
                Assert.InRange(lastCentroid.Value, 468.5, 470);

                // набор начат у края единственного окна: окно - то, в котором была температура
                var only = new TemperatureWindowCollection(windows.Where(p => p.MinTemperature == 16));
                device.Temperature = 20;
                // 20 is the upper edge of the only window. This call and the one at 22 both return
                // null while collecting.
                Assert.Null(temperatureWorker.CheckTemprature(only, ref lastCentroid));
                device.Temperature = 22;
                Assert.Null(temperatureWorker.CheckTemprature(only, ref lastCentroid));
                Thread.Sleep(2000);
                device.Temperature = 26;
                // The result is the very object held in the collection, not a copy.
                Assert.Same(only[0], temperatureWorker.CheckTemprature(only, ref lastCentroid));
            }
        }

        [Fact]
        public void RegressionAndWindowChannelsOnKnownNumbers()
        {
            // These constructor arguments give two ranges with fixed energies and channel bounds.
            var ranges = new CalibrationRangeCollection(3, 0, 0);
            Assert.Equal(new[] { 344.28, 1408 }, ranges.Select(p => p.Energy));
            Assert.Equal(103, ranges[0].LeftChannel);
            Assert.Equal(127, ranges[0].RightChannel);
            Assert.Equal(445, ranges[1].LeftChannel);
            Assert.Equal(494, ranges[1].RightChannel);

            ranges[0].Centroid = 100;
            ranges[1].Centroid = 400;
            // Two points give a straight line. B = (1408 - 344.28) / (400 - 100) = 1063.72 / 300 ≈
            // 3.5457, A = 344.28 - 354.57 ≈ -10.29, and C stays 0.
            var line = CalibrationMath.PolynomialRegression(ranges);
            Assert.Equal(3.546, line.B, 3);
            Assert.Equal(344.28 - 100 * line.B, line.A, 9);
            Assert.Equal(0, line.C);
            // Channels invert the fit. Entries follow WindowEnergies in order, and entry 5 is for
            // 1380: (1380 + 10.29) / 3.5457 ≈ 392.1.
            var channels = CalibrationMath.CalculateWindowChannels(line);
            Assert.Equal(CalibrationMath.WindowEnergies, channels.Select(p => p.WindowEnergy));
            Assert.Equal((1380 - line.A) / line.B, channels[5].Channel, 9);

            // Three ranges give an exact parabola through (50, 100), (190, 400) and (400, 900),
            // checked to six places.
            var three = new[] { new CalibrationRange(100, 1, 0, 0), new CalibrationRange(400, 1, 0, 0), new CalibrationRange(900, 1, 0, 0) };
            three[0].Centroid = 50;
            three[1].Centroid = 190;
            three[2].Centroid = 400;
            var parabola = CalibrationMath.PolynomialRegression(three);
            foreach (var p in three)
                Assert.Equal(p.Energy, parabola.A + parabola.B * p.Centroid.Value + parabola.C * p.Centroid.Value * p.Centroid.Value, 6);
            // 777 lies between the energies 400 and 900. The solved channel therefore falls
            // between their centroids, 190 and 400, and the parabola maps it back to 777.
            var channel = CalibrationMath.CalculateWindowChannels(parabola).Single(p => p.WindowEnergy == 777).Channel;
            Assert.InRange(channel, 190, 400);
            Assert.Equal(777, parabola.A + parabola.B * channel + parabola.C * channel * channel, 6);

            // A missing centroid stops the fit with CentroidNotFoundException.
            ranges[1].Centroid = null;
            Assert.Throws<CentroidNotFoundException>(() => CalibrationMath.PolynomialRegression(ranges));
            // All three centroids become 50, and no curve can map one channel to three energies,
            // so the fit throws CalibrationMathException.
            three[1].Centroid = three[2].Centroid = three[0].Centroid;
            Assert.Throws<CalibrationMathException>(() => CalibrationMath.PolynomialRegression(three));
        }
    }
}
