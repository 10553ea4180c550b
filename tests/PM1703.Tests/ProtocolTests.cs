/*
 * Tests the device text protocol without hardware. Answer builds a reply frame in code page 1251
 * with a serial, a fixed $ number and a CRC. These frames are fed to DeviceCmd and
 * DeviceDataConverter to check framing, the CRC and serial checks, and the parsing of flags,
 * ranges, windows, temperature tables, sigma, dates and detector info. Further tests cover the
 * inverted DigitAfterPoint property of DumpData, the parameter validator and FindIndexByRange.
 */
using System;
using System.Linq;
using System.Text;
using PM1703MO1BTWorkerLibrary;
using PM1703MO1BTWorkerLibrary.Exceptions;
using PM1703MO1BTWorkerLibrary.Extensions;
using PM1703MO1BTWorkerLibrary.InternalManagement;
using PM1703MO1BTWorkerLibrary.InternalManagement.Converters;
using Xunit;

namespace PM1703.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own converter.
        /// </summary>
        private readonly DeviceDataConverter _converter = new DeviceDataConverter();

        /// <summary>
        /// ответ прибора: PM1703MO1BT #серийный $n данные CRC=crc
        /// </summary>
        internal static byte[] Answer(string data, string serial = "00140001", bool badCrc = false)
        {
            // The CRC covers the whole text up to and including "CRC=", and its value is then
            // appended in decimal.
            var text = string.Format("PM1703MO1BT #{0} $7 {1} CRC=", serial, data);
            // This is a reflected 16-bit CRC. The register starts at 0xFFFF and each byte is xored
            // in. The register is then shifted right eight times, xoring 0x8408 whenever the bit
            // shifted out was 1.
            var crc = (ushort)0xFFFF;
            foreach (var b in Encoding.GetEncoding(1251).GetBytes(text))
            {
                crc ^= b;
                for (var j = 0; j < 8; j++)
                    crc = (crc & 1) == 0 ? (ushort)(crc >> 1) : (ushort)((crc >> 1) ^ 0x8408);
            }
            // The frame carries the complement of the register. badCrc adds 1, so the frame keeps
            // its form but fails the check.
            return Encoding.GetEncoding(1251).GetBytes(text + (ushort)(~crc + (badCrc ? 1 : 0)) + "\r\n");
        }

        [Fact]
        public void RequestIsFramedWithCounterAndCrc()
        {
            // A null serial gives a request without a "#serial" part. The regex checks the whole
            // frame, including the trailing CR LF.
            var text = Encoding.GetEncoding(1251).GetString(new DeviceCmd((string)null, "Temp?").BinaryData);
            var match = System.Text.RegularExpressions.Regex.Match(text, @"^PM1703 \$\d+ Temp\? CRC=(\d+)\r\n$");
            Assert.True(match.Success, text);
            // A second identical request must differ, which shows that the $ number changes from
            // one request to the next.
            var next = Encoding.GetEncoding(1251).GetString(new DeviceCmd((string)null, "Temp?").BinaryData);
            Assert.NotEqual(text, next);
        }

        [Fact]
        public void AnswerIsCheckedForCrcAndSerial()
        {
            // A valid frame yields only its data part, plus the serial taken from the frame.
            var cmd = new DeviceCmd("00140001", Answer("Temp=22"));
            Assert.Equal("Temp=22", cmd.StringData);
            Assert.Equal("00140001", cmd.Serial);

            // The CRC check fails even when no serial is expected. A correct CRC with a different
            // serial fails with SerialNumber instead.
            Assert.Equal(ErrorId.Crc, Assert.Throws<DeviceExchangeException>(() => new DeviceCmd(null, Answer("Temp=22", badCrc: true))).ErrorCode);
            Assert.Equal(ErrorId.SerialNumber, Assert.Throws<DeviceExchangeException>(() => new DeviceCmd("00140001", Answer("Temp=22", "00149999"))).ErrorCode);
        }

        [Fact]
        public void ConvertsFlagsRangesAndWindows()
        {
            // The hex word, with its 0X prefix, must give exactly these three permissions and no
            // other bits.
            Assert.Equal(SettingsPermissions.HasNeutronDetector | SettingsPermissions.AutoCalibration | SettingsPermissions.IndicationInSv,
                _converter.ConvertToSettingsPermissions(Answer("Flag1=0X0181")));
            Assert.Equal(AlarmSettings.Sound | AlarmSettings.CategorizationMode, _converter.ConvertToAlarmSettings(Answer("Flag2=0X4001")));

            // The text between "<" and ">" is split at "~" into Min and Max.
            var range = _converter.ConvertToDerThresholdRange(Answer("der1<>=<0.1~100>"));
            Assert.Equal(0.1, range.Min);
            Assert.Equal(100, range.Max);
            Assert.Equal(new WindowRange(40, 250), _converter.ConvertToWindowRange(Answer("Win_N=40 250")));

            // Windows are numbered from 1 in text order, and the negative -3 comes out as 0 in the
            // unsigned value.
            var windows = _converter.ConvertToDeviceWindows(Answer("DNDO=15 -3 57"));
            Assert.Equal(new[] { 1, 2, 3 }, windows.Select(p => p.WindowNumber));
            Assert.Equal(new ushort[] { 15, 0, 57 }, windows.Select(p => p.Value));

            // Sixteen values make two tables of eight. The tables step 4 degrees from -48, so the
            // second covers -44 to -40, and its ToString joins the values with spaces.
            var temperature = _converter.ConvertToDeviceWindowsForTemperatureTables(Answer("dndo=" + string.Join(" ", Enumerable.Range(1, 16))));
            Assert.Equal(2, temperature.Count);
            Assert.Equal(-48, temperature[0].MinTemperature);
            Assert.Equal(-44, temperature[1].MinTemperature);
            Assert.Equal(-40, temperature[1].MaxTemperature);
            Assert.Equal("9 10 11 12 13 14 15 16", temperature[1].ToString());

            // Sigma arrives in tenths, so 53 gives 5.3. Text that is not a number gives 0 instead
            // of an exception.
            Assert.Equal(5.3, _converter.ConvertToSigma(Answer("Sigm=53")));
            Assert.Equal(0, _converter.ConvertToSigma(Answer("Sigm=x")));
            // A reply whose value is "SYNTAX ERR" counts as an error, and a numeric value does
            // not.
            Assert.True(_converter.HasError(Answer("N_0_9=SYNTAX ERR")));
            Assert.False(_converter.HasError(Answer("N_0_9=30")));
        }

        [Fact]
        public void ConvertsVerificationDatesAndDetectorInfo()
        {
            var date = new DateTime(2025, 3, 4, 5, 6, 7);
            var seconds = DeviceParameters.DateTimeToDeviceTime(date);
            // Each date takes two words, low word first. The second pair is all ones and the third
            // is all zeros.
            var words = new[] { (ushort)seconds, (ushort)(seconds >> 16), (ushort)0xFFFF, (ushort)0xFFFF, (ushort)0, (ushort)0, (ushort)seconds, (ushort)(seconds >> 16) };
            var dates = _converter.ConvertToVerificationDates(words);
            // All-ones words read as the current time, while zero words give a fixed base date.
            Assert.Equal(date, dates[0]);
            Assert.InRange(dates[1], DateTime.Now.AddSeconds(-5), DateTime.Now);
            Assert.Equal(new DateTime(1970, 1, 1), dates[2]);
            // Six words are too few, and the converter throws instead of returning fewer dates.
            Assert.Throws<ArgumentOutOfRangeException>(() => _converter.ConvertToVerificationDates(words.Take(6).ToArray()));

            var info = _converter.ConvertToDetectorInfo(Answer("BDG=1234CPS~5 DER=0.12mkSv/h temp-7 Time-6"));
            Assert.Equal(1234, info.Cps);
            Assert.Equal(5, info.Accuracy);
            Assert.Equal(0.12, info.Der);
            Assert.Equal(-7, info.Temperature);
            // "Time-6" is read as a 16-bit value, so -6 wraps to 65536 - 6 = 65530 seconds.
            Assert.Equal(TimeSpan.FromSeconds(ushort.MaxValue + 1 - 6), info.SpectrumAccumulationTime);
            // A syntax-error reply gives null rather than a partly filled object.
            Assert.Null(_converter.ConvertToDetectorInfo(Answer("info=SYNTAX ERR")));
        }

        [Fact]
        public void DumpFlagsFollowTheDeviceFlags()
        {
            // Flags1 starts without DigitAfterPoint, yet the property reads true, because it is
            // the inverse of that bit.
            var dump = new DumpData(DeviceFlag1.ActivityMeasurement, DeviceFlag2.LightPermission);
            Assert.True(dump.ActivityMeasurement);
            Assert.True(dump.LightPermission);
            Assert.True(dump.DigitAfterPoint);
            dump.DigitAfterPoint = false;
            Assert.False(dump.DigitAfterPoint);
            // Setting the property to false sets the bit in Flags1, and setting it to true clears
            // the bit again.
            Assert.True(dump.Flags1.HasFlag(DeviceFlag1.DigitAfterPoint));
            dump.DigitAfterPoint = true;
            Assert.True(dump.DigitAfterPoint);
            Assert.False(dump.Flags1.HasFlag(DeviceFlag1.DigitAfterPoint));
        }

        [Fact]
        public void ReadsWithoutParametersAreValidAndRangesAreFoundWhole()
        {
            var validator = new PM1703MO1BTWorkerLibrary.InternalManagement.Validators.ValidatorParameter();
            // Commands that only read or clear take an empty argument array and pass validation.
            Assert.True(validator.Validate(ParameterId.Tabt, new object[0]));
            Assert.True(validator.Validate(ParameterId.ClearTabt, new object[0]));
            Assert.False(validator.Validate(ParameterId.CoefficientDer, new object[] { 1.0 }));

            // FindIndexByRange returns the start of the whole subsequence: {2,3} starts at index 1
            // of {1,2,3,4}. {3,4,5} matches only partly at the end of {1,2,3}, so the result is
            // -1.
            Assert.Equal(1, new System.Collections.Generic.List<int> { 1, 2, 3, 4 }.FindIndexByRange(new[] { 2, 3 }));
            Assert.Equal(-1, new System.Collections.Generic.List<int> { 1, 2, 3 }.FindIndexByRange(new[] { 3, 4, 5 }));
        }
    }
}
