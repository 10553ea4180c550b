/*
 * Drives the shared DeviceWorker against the device stand through three scenarios. The first is a
 * one-minute calibration with its progress and completion events; the second is a calibration
 * broken by the user. The third captures instrument data as an ANSI N42 InstrumentData, which is
 * then saved, reloaded and replayed through PM1703ReplayTools. Each test starts the stand, reads
 * the device settings first, and removes in finally the handlers it added, because the worker
 * instance outlives the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using PM1703MO1BTWorkerLibrary;
using PM1703MO1BTWorkerLibrary.Exceptions;
using PM1703ReplayTools.ANSI;
using Xunit;

namespace PM1703.Tests
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, and DeviceWorkerTests is in the same
    /// collection, so only one test uses the single worker and stand at a time.
    /// </summary>
    [Collection("Device")]
    public class CalibrationAndAnsiTests
    {
        private readonly IDeviceWorker _worker = DeviceWorker.Instance;

        [Fact]
        public void CalibrationRunsItsMinutesAndCompletes()
        {
            using (Stand.Start())
            {
                _worker.ReceiveDeviceData();
                // The 1.5 s pause lets the spectrum collect counts to compare with after the
                // calibration starts.
                Thread.Sleep(1500);
                var before = _worker.ReadSpectrum().SpectrData.Sum(p => p);

                var progress = new List<CalibrationProgressEventArgs>();
                CalibrationCompletedEventArgs completed = null;
                var done = new ManualResetEventSlim();
                EventHandler<CalibrationProgressEventArgs> onProgress = (s, e) => progress.Add(e);
                EventHandler<CalibrationCompletedEventArgs> onCompleted = (s, e) =>
                {
                    completed = e;
                    done.Set();
                };
                _worker.ProgressChanged += onProgress;
                _worker.CalibrationCompleted += onCompleted;
                try
                {
                    var start = DateTime.Now;
                    // The argument is taken as minutes: with 1, completion is expected after 59 to
                    // 62 seconds.
                    _worker.StartCalibration(1);
                    Assert.True(_worker.ReadSpectrum().SpectrData.Sum(p => p) < before / 2);   // набор начат заново
                    Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(5));              // не держит вызвавшего

                    // 70 s covers the minute plus a margin, and the test fails instead of hanging
                    // if CalibrationCompleted never comes.
                    Assert.True(done.Wait(TimeSpan.FromSeconds(70)));
                    Assert.False(completed.UserCancel);
                    // BeginTime must fall within two seconds after the call.
                    Assert.InRange(completed.BeginTime, start, start.AddSeconds(2));
                    Assert.InRange(completed.Time, TimeSpan.FromSeconds(59), TimeSpan.FromSeconds(62));
                    Assert.Equal(100, progress.Last().Percent);
                    Assert.Equal(100, _worker.CurrentProgress);
                    Assert.Equal(TimeSpan.Zero, _worker.EstimatedTimeLeft);
                    // At least 55 progress events over about 60 seconds means roughly one a
                    // second. Zip pairs each event with the next one and requires that time left
                    // never grows and percent never falls.
                    Assert.True(progress.Count >= 55);
                    Assert.True(progress.Zip(progress.Skip(1), (a, b) => a.EstimatedTimeLeft >= b.EstimatedTimeLeft && a.Percent <= b.Percent).All(p => p));
                }
                finally
                {
                    _worker.ProgressChanged -= onProgress;
                    _worker.CalibrationCompleted -= onCompleted;
                }
            }
        }

        [Fact]
        public void BrokenCalibrationCompletesAsCancelled()
        {
            using (Stand.Start())
            {
                _worker.ReceiveDeviceData();
                CalibrationCompletedEventArgs completed = null;
                EventHandler<CalibrationCompletedEventArgs> onCompleted = (s, e) => completed = e;
                _worker.CalibrationCompleted += onCompleted;
                try
                {
                    _worker.StartCalibration(5);
                    Thread.Sleep(2500);
                    // Five minutes make 2.5 s about 0.8 % (2.5 / 300), so progress is still 0 or
                    // 1.
                    Assert.InRange(_worker.CurrentProgress, 0, 1);
                    _worker.BreakCalibration();

                    // completed is read right after BreakCalibration with no wait, so the
                    // completion event is expected to be raised before BreakCalibration returns.
                    Assert.True(completed.UserCancel);
                    Assert.InRange(completed.Time, TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(4));
                }
                finally
                {
                    _worker.CalibrationCompleted -= onCompleted;
                }
            }
        }

        /// <summary>
        /// Runs one capture against a fresh stand, in this order: read the settings, start
        /// receiving with the loaded serial number and a component version, apply during to the
        /// stand, let it run for the given seconds, then stop. Returns the last InstrumentData
        /// raised, or null if none came. The checks after stopping require that the capture left
        /// the loaded settings as they were and that the normal exchange still works.
        /// </summary>
        private InstrumentData Capture(Action<PM1703DeviceSimulator.DeviceSimulator> during, int seconds)
        {
            InstrumentData received = null;
            EventHandler<InstrumentDataEventArgs> handler = (s, e) => received = e.InstrumentData;
            _worker.ReceivedInstrumentData += handler;
            try
            {
                using (var device = Stand.Start())
                {
                    _worker.ReceiveDeviceData();
                    _worker.StartReceivingInstrumentData(_worker.LastLoadedData.SerialNumber, "1.0.34.0");
                    during(device);
                    Thread.Sleep(seconds * 1000);
                    _worker.StopReceivingInstrumentData();
                    Assert.Equal(5.3, _worker.LastLoadedData.CoefficientNGamma);
                    _worker.ReceiveDeviceDataWithoutFinding();                          // обмен после потока идёт как прежде
                }
            }
            finally
            {
                _worker.ReceivedInstrumentData -= handler;
            }
            return received;
        }

        [Fact]
        public void CapturesInstrumentDataThatReplayToolsReads()
        {
            var data = Capture(device => { }, 3);

            Assert.Equal("SN 00140001", data.Information.Identifier);
            Assert.Equal("1.0.34.0", data.Information.Version.Single().ComponentVersion);
            var background = data.Measurements.Single(p => p.Class == MeasurementClass.Background);
            // Each expected background channel is 30 times the matching channel of the first
            // foreground spectrum, from 16 × 30 = 480 down to 2 × 30 = 60.
            Assert.Equal("480 720 960 240 120 60", background.Spectrums.Single().ChannelData);
            Assert.Equal("24", background.GrossCounts.Single().CountData);
            var foreground = data.Measurements.Single(p => p.Class == MeasurementClass.Foreground);
            // Between 10 and 13 foreground spectra are expected from 3 seconds, each paired with
            // one gross count record. The first spectrum has a live time of 2 s, written as the
            // ISO 8601 duration PT2S.
            Assert.InRange(foreground.Spectrums.Length, 10, 13);
            Assert.Equal(foreground.Spectrums.Length, foreground.GrossCounts.Length);
            Assert.Equal("16 24 32 8 4 2", foreground.Spectrums[0].ChannelData);
            Assert.Equal("PT2S", foreground.Spectrums[0].LiveTimeDuration);
            Assert.Equal(new[] { "52", "61", "113", "247", "402", "635", "700", "800" },
                foreground.InstrumentState.Characteristics.Characteristics.Where(p => p.Name == "DER conversion coefficient").Select(p => p.Value));
            // Without a source the capture has no alarms.
            Assert.Empty(data.AnalysisResults.Alarms);

            var file = Path.GetTempFileName();
            data.SaveToFile(file);
            var loaded = InstrumentData.LoadFromFile(file);
            File.Delete(file);
            // After reloading, Measurements[1] must still hold the foreground spectra, so the
            // order of the measurements has to survive the file.
            Assert.Equal(foreground.Spectrums.Select(p => p.ChannelData), loaded.Measurements[1].Spectrums.Select(p => p.ChannelData));
        }

        [Fact]
        public void SourceRaisesAlarmsInTheCapture()
        {
            // With the stand's source on, every alarm is gamma on the spectrum detector gdr-1. The
            // first one is A-9, the same as the first alarm in the rule tests.
            var data = Capture(device => device.SourcePresent = true, 3);

            var alarms = data.AnalysisResults.Alarms;
            Assert.NotEmpty(alarms);
            Assert.All(alarms, p => Assert.Equal(AlarmCategory.Gamma, p.Category));
            Assert.Equal("gdr-1", alarms[0].DetectorInformationReferences);
            Assert.Equal("A-9", alarms[0].ID);

            // файл захвата - вход PM1703ReplayTools
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".n42");
            // The name must end in .n42, because the replay output is looked for at the same path
            // with _output.n42 in its place.
            data.SaveToFile(file);
            // The saved capture is replayed with the example settings, and the replay has to find
            // alarms of its own in the file.
            new PM1703ReplayTools.Algorithm(Path.Combine(Root.Path, "PM1703ReplayTools", "example", "settings.set")).Process(file);
            var output = file.Replace(".n42", "_output.n42");
            var replayed = InstrumentData.LoadFromFile(output);
            File.Delete(file);
            File.Delete(output);
            Assert.NotEmpty(replayed.AnalysisResults.Alarms);
        }

        [Fact]
        public void BrokenStreamEndsTheCaptureWithAnError()
        {
            using (var device = Stand.Start())
            {
                _worker.ReceiveDeviceData();
                _worker.StartReceivingInstrumentData(_worker.LastLoadedData.SerialNumber, "1.0.34.0");
                // The stand stops 0.6 s into the stream. 1.5 s later, the error must surface as
                // SendingDeviceException when the capture is stopped.
                Thread.Sleep(600);
                device.Stop();
                Thread.Sleep(1500);
                Assert.Throws<SendingDeviceException>(() => _worker.StopReceivingInstrumentData());
            }
        }
    }
}
