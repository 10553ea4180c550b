/*
 * Drives the shared DeviceWorker against the device stand. The tests cover reading the device
 * settings, saving changed settings and reading them back, settings files and copies, and type
 * data. They also cover raw words by address, time, temperature correction and detector readings.
 * Further tests check the exception each failure path throws, closing and turning off, and
 * ConnectionDeviceSubject noticing the stand's port appear and vanish. Each test first reads the
 * settings through the worker before anything else.
 */
using System;
using System.IO;
using System.Linq;
using PM1703MO1BTWorkerLibrary;
using PM1703MO1BTWorkerLibrary.ConnectionObserver;
using PM1703MO1BTWorkerLibrary.Exceptions;
using Xunit;

namespace PM1703.Tests
{
    /// <summary>
    /// The Device collection is shared with CalibrationAndAnsiTests, so xUnit runs these tests one
    /// at a time against the single worker and stand.
    /// </summary>
    [Collection("Device")]
    public class DeviceWorkerTests
    {
        private readonly IDeviceWorker _worker = DeviceWorker.Instance;

        [Fact]
        public void ReceivesTheDeviceSettings()
        {
            using (Stand.Start())
            {
                IDeviceData raised = null;
                EventHandler<DeviceDataEventArgs> handler = (s, e) => raised = e.Data;
                _worker.ReceivedDeviceData += handler;
                try
                {
                    // The handler is attached only for this call, and the object it receives must
                    // be the very one left in LastLoadedData.
                    _worker.ReceiveDeviceData();
                }
                finally
                {
                    _worker.ReceivedDeviceData -= handler;
                }

                var data = _worker.LastLoadedData;
                Assert.Same(data, raised);
                Assert.Equal("00140001", data.SerialNumber);
                Assert.Equal("TYPE=PM1703MO1BT VER=2.1", data.HardwareVersion);
                Assert.Equal(5.3, data.CoefficientNGamma);
                Assert.Equal(5.0, data.CoefficientNNeutron);
                Assert.Equal(0.98f, data.CoefficientDer);
                Assert.Equal(5, data.ThresholdOffset);
                // Index 2 holds 57, which the save test changes to 60.
                Assert.Equal(new ushort[] { 15, 32, 57, 158, 259, 460, 1000, 1023 }, data.DeviceWindows.Select(p => p.Value));
                Assert.Equal(27, data.DeviceWindowsForTemperatureTables.Count);
                Assert.Equal(new WindowRange(40, 250), data.NeutronChannelBoundaries);
                Assert.Equal(100, data.Der1ThresholdRange.Max);
                Assert.True(data.HasNeutronDetector && data.IndicationInSv && data.Sound && data.Vibro && data.Light);
                // The device clock is expected within 5 seconds of local time.
                Assert.InRange(data.DeviceTime, DateTime.Now.AddSeconds(-5), DateTime.Now.AddSeconds(5));
            }
        }

        [Fact]
        public void SavesChangedSettingsAndReadsThemBack()
        {
            using (var device = Stand.Start())
            {
                _worker.ReceiveDeviceData();
                var data = _worker.LastLoadedData;
                // The settings are changed on the loaded object itself and then saved as a whole.
                data.CoefficientNGamma = 6.1;
                data.Der1Threshold = 0.45;
                data.Light = false;
                data.AutoCalibration = false;
                data.Mode0To9 = true;
                data.CoefficientDer = 1.25f;
                data.NeutronChannelBoundaries = new WindowRange(35, 260);
                data.DeviceWindows[2].Value = 60;

                var sent = false;
                EventHandler handler = (s, e) => sent = true;
                _worker.SentDeviceData += handler;
                try
                {
                    _worker.SaveDeviceData(data);
                }
                finally
                {
                    _worker.SentDeviceData -= handler;
                }
                Assert.True(sent);
                // The stand's Sigm parameter holds the N gamma coefficient times ten, so 6.1 is
                // stored as 61.
                Assert.Equal("61", device.Parameter("Sigm"));

                // Clearing first makes the values below come from a fresh read of the device, not
                // from the edited object.
                _worker.ClearLoadedData();
                Assert.Null(_worker.LastLoadedData);
                _worker.ReceiveDeviceDataWithoutFinding();
                var read = _worker.LastLoadedData;
                Assert.Equal(6.1, read.CoefficientNGamma);
                Assert.Equal(0.45, read.Der1Threshold);
                Assert.False(read.Light);
                Assert.False(read.AutoCalibration);
                Assert.True(read.Mode0To9);
                // Flags that were not touched are expected to stay true after the save.
                Assert.True(read.IndicationInSv);
                Assert.True(read.Sound);
                Assert.Equal(1.25f, read.CoefficientDer);
                Assert.Equal(new WindowRange(35, 260), read.NeutronChannelBoundaries);
                Assert.Equal(60, read.DeviceWindows[2].Value);
            }
        }

        [Fact]
        public void SettingsFileRoundTripsAndIsHandedOn()
        {
            using (Stand.Start())
            {
                _worker.ReceiveDeviceData();
                var data = (DeviceData)_worker.LastLoadedData;
                var file = Path.GetTempFileName();
                try
                {
                    // SaveToFile reports success. The loaded object is then handed to the worker,
                    // which must keep that very instance as LastLoadedData.
                    Assert.True(data.SaveToFile(file));
                    var loaded = DeviceData.LoadFromFile(file);
                    _worker.ReceiveDeviceData(loaded);

                    Assert.Same(loaded, _worker.LastLoadedData);
                    Assert.Equal(data.SerialNumber, loaded.SerialNumber);
                    Assert.Equal(data.CoefficientNGamma, loaded.CoefficientNGamma);
                    Assert.Equal(data.AlarmSettings, loaded.AlarmSettings);
                    Assert.Equal(data.SettingsPermissions, loaded.SettingsPermissions);
                    Assert.Equal(data.DeviceWindows, loaded.DeviceWindows);
                    Assert.True(data.DeviceWindowsForTemperatureTables.SequenceEqual(loaded.DeviceWindowsForTemperatureTables));
                    Assert.Equal(data.NeutronChannelBoundaries, loaded.NeutronChannelBoundaries);
                    // A file that holds no settings, here the test assembly itself, loads as null
                    // instead of throwing.
                    Assert.Null(DeviceData.LoadFromFile(typeof(DeviceWorkerTests).Assembly.Location));

                    // копии: из файла (без дат поверки), только тип, полная; равные наборы - одно значение
                    Assert.Equal(loaded.DeviceWindows, ((IDeviceData)loaded.Clone()).DeviceWindows);
                    Assert.Equal(data.SerialNumber, ((IDeviceData)data.TypeClone().Clone()).SerialNumber);
                    var copy = (IDeviceData)data.Clone();
                    // Distinct gets data.DeviceWindows itself as the equality comparer, so the
                    // collection type compares whole collections. A single result means the two
                    // compare equal; the verification dates check does the same with a full Clone.
                    Assert.Single(new[] { data.DeviceWindows, loaded.DeviceWindows }.Distinct(data.DeviceWindows));
                    Assert.Single(new[] { data.DeviceWindowsForTemperatureTables, loaded.DeviceWindowsForTemperatureTables }.Distinct(data.DeviceWindowsForTemperatureTables));
                    Assert.Single(new[] { data.VerificationDates, copy.VerificationDates }.Distinct(data.VerificationDates));
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }

        [Fact]
        public void WritesTypeDataAndReadsItBack()
        {
            using (var device = Stand.Start())
            {
                _worker.ReceiveDeviceData();
                // Changing the serial number and GM on the type clone and saving it must change
                // the stand's serial at once.
                var type = _worker.LastLoadedData.TypeClone();
                type.SerialNumber = "00140077";
                type.GM = true;
                _worker.SaveDeviceTypeData(type);
                Assert.Equal("00140077", device.Serial);

                IDeviceData read = null;
                EventHandler<DeviceDataEventArgs> handler = (s, e) => read = e.Data;
                _worker.ReceivedDeviceData += handler;
                try
                {
                    // Reading the type back raises ReceivedDeviceData, and the result still
                    // carries the hardware version read earlier.
                    _worker.ReceiveDeviceTypeWithoutFinding();
                }
                finally
                {
                    _worker.ReceivedDeviceData -= handler;
                }
                Assert.Equal("00140077", read.SerialNumber);
                Assert.True(read.GM);
                Assert.Equal(_worker.LastLoadedData.HardwareVersion, read.HardwareVersion);
            }
        }

        [Fact]
        public void ReadsAndWritesWordsByAddress()
        {
            using (Stand.Start())
            {
                _worker.ReceiveDeviceData();
                // Word 0 of the stand starts at 5, and 0x1234 written to it reads back the same.
                Assert.Equal(5, _worker.ReadValueByAddress(0));
                _worker.WriteValueByAddress(0, 0x1234);
                Assert.Equal(0x1234, _worker.ReadValueByAddress(0));
                // Address 0x0200 fails in both directions, with WriteValueByAddressException on
                // write and SendingDeviceException on read.
                Assert.Throws<WriteValueByAddressException>(() => _worker.WriteValueByAddress(0x0200, 1));
                Assert.Throws<SendingDeviceException>(() => _worker.ReadValueByAddress(0x0200));
            }
        }

        [Fact]
        public void SetsTimeAndTemperatureCorrectionAndReadsDetector()
        {
            using (var device = Stand.Start())
            {
                _worker.ReceiveDeviceData();
                var time = new DateTime(2026, 1, 2, 3, 4, 5);
                _worker.SetDeviceTime(time);
                _worker.SetTemperatureCorrection(7);
                device.Temperature = 31;

                _worker.ReceiveDeviceDataWithoutFinding();
                // The fixed time must read back no more than 5 seconds later. The correction 7
                // reads back as stored, while GetTemperature still gives the stand's 31 unchanged.
                Assert.InRange(_worker.LastLoadedData.DeviceTime, time, time.AddSeconds(5));
                Assert.Equal(7, _worker.LastLoadedData.TemperatureCorrection);
                Assert.Equal(31, _worker.GetTemperature());

                IDetectorInfo raised = null;
                EventHandler<DetectorInfoEventArgs> handler = (s, e) => raised = e.DetectorInfo;
                _worker.ReceivedDetectorInfo += handler;
                try
                {
                    // GetDetectorInfo returns the same object it raises with ReceivedDetectorInfo.
                    // That object carries the stand temperature, a DER of 0.12 and a nonzero count
                    // rate.
                    var info = _worker.GetDetectorInfo();
                    Assert.Same(info, raised);
                    Assert.Equal(31, info.Temperature);
                    Assert.Equal(0.12, info.Der);
                    Assert.True(info.Cps > 0);
                }
                finally
                {
                    _worker.ReceivedDetectorInfo -= handler;
                }
            }
        }

        [Fact]
        public void ErrorPathsThrowWhatTheViewHandles()
        {
            using (var device = Stand.Start())
            {
                // Marking N_0_9 unsupported makes the stand answer N_0_9=SYNTAX ERR, which reaches
                // the caller as SyntaxErrorException with that text.
                device.Unsupported.Add("N_0_9");
                var error = Assert.Throws<SyntaxErrorException>(() => _worker.ReceiveDeviceData());
                Assert.Equal("N_0_9=SYNTAX ERR", error.Message);

                // Once the stand stops, a call on the port already open fails with
                // SendingDeviceException, while a new search gives DeviceNotFoundException.
                device.Stop();
                Assert.Throws<SendingDeviceException>(() => _worker.GetTemperature());
                Assert.Throws<DeviceNotFoundException>(() => _worker.ReceiveDeviceData());
            }

            // младшее слово коэффициента МЭД не читается
            var flash = Path.GetTempFileName();
            // The stand's flash.txt is copied from the test output folder without the lines
            // starting with @0010. The device is started from that copy directly instead of
            // through Stand.Start.
            File.WriteAllLines(flash, File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "flash.txt")).Where(p => !p.StartsWith("@0010")));
            using (var device = new PM1703DeviceSimulator.DeviceSimulator(flash))
            {
                device.Start();
                // A settings read that cannot get the removed word fails with
                // SendingDeviceException.
                Assert.Throws<SendingDeviceException>(() => _worker.ReceiveDeviceData());
            }
            File.Delete(flash);
        }

        [Fact]
        public void CloseAndTurnOffReleaseThePort()
        {
            using (Stand.Start())
            {
                _worker.ReceiveDeviceData();
                _worker.TurnOffDevice();
                // After TurnOffDevice the device is not found without a new search.
                // ReceiveDeviceData then finds it again, and after Close the next call finds no
                // device.
                Assert.Throws<DeviceNotFoundException>(() => _worker.ReceiveDeviceDataWithoutFinding());

                _worker.ReceiveDeviceData();
                _worker.Close();
                Assert.Throws<DeviceNotFoundException>(() => _worker.GetTemperature());
            }
        }

        [Fact]
        public void ConnectionSubjectSeesTheDeviceComeAndGo()
        {
            // Connection events come from watching Win32_SerialPort instances. Starting the stand
            // must raise HasConnected within 5 seconds, and its port name must be the single
            // connected device. Disposing the stand must raise HasDisconnected and leave no
            // device.
            using (var subject = new ConnectionDeviceSubject())
            {
                var connected = new System.Threading.ManualResetEventSlim();
                var disconnected = new System.Threading.ManualResetEventSlim();
                subject.HasConnected += (s, e) => connected.Set();
                subject.HasDisconnected += (s, e) => disconnected.Set();

                using (var device = Stand.Start())
                {
                    Assert.True(connected.Wait(5000));
                    Assert.Equal(device.PortName, subject.GetCurrentConnectedDevices().Single().Name);
                }
                Assert.True(disconnected.Wait(5000));
                Assert.Empty(subject.GetCurrentConnectedDevices());
            }
        }
    }
}
