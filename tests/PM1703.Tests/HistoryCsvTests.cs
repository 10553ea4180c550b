/*
 * Checks history export. A helper drives the stand device to record power-on, a sigma-gamma change
 * and a DE reset. Each export row kind is written to CSV through a temporary file and compared
 * line by line against strings built in the invariant culture. Rows built with true print Sv units
 * and rows built with false print roentgen units, and large values move to the next prefix. The
 * last two tests check unit formatting and description lookup on a hand-made row, and compare the
 * key sets of the English and neutral resource sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PM1703MO1BTWorkerLibrary;
using PM1703MO1BTWorkerLibrary.History;
using PM1703Software.Csv;
using PM1703Software.Model;
using HistoryRow = PM1703Software.Model.HistoryRow;
using Xunit;

namespace PM1703.Tests
{
    /// <summary>
    /// The "Device" xUnit collection keeps these tests from running in parallel with other tests
    /// that use the stand and the singleton worker.
    /// </summary>
    [Collection("Device")]
    public class HistoryCsvTests
    {
        /// <summary>
        /// история стенда: включение, смена сигмы гамма, сброс дозы
        /// </summary>
        private static List<IHistoryRow> ReadHistory()
        {
            var worker = DeviceWorker.Instance;
            using (Stand.Start())
            {
                // This must run before LastLoadedData is read. Saving that data back with a new
                // coefficient is what makes the device log a sigma change.
                worker.ReceiveDeviceData();
                var data = worker.LastLoadedData;
                data.CoefficientNGamma = 6.5;
                worker.SaveDeviceDataWithoutFinding(data);
                worker.ResetDe();
                // History is read after the reset, so the returned collection holds all three
                // events in order.
                worker.ReadHistory();
                return worker.LatestHistoryRowCollection;
            }
        }

        private static string[] Save<T>(IEnumerable<T> rows)
        {
            // The CSV is written to a temporary file and read back as lines. The finally removes
            // the file even when SaveToCsv throws.
            var file = Path.GetTempFileName();
            try
            {
                new CsvWorker().SaveToCsv(rows, file);
                return File.ReadAllLines(file);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ExportsEachRowKindWithDerAndDeInItsUnits()
        {
            // The invariant culture makes decimals print with a point. It also makes
            // Convert.ToString of the times match the first column the writer produces.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            var history = ReadHistory();
            var time = history.Select(p => Convert.ToString(p.Time)).ToArray();

            // Header fields that contain a comma are quoted. The sigma change row has only time
            // and event, with empty value cells. DE on the reset row depends on the stand, so it
            // is formatted from the read value with UnitValue.ToString(5).
            Assert.Equal(new[]
            {
                "Date / Time,Event,\"Count (cps), neutron\",DER,DE,\"CPS, gamma\"",
                time[0] + ",Device on,0.4,0.12 uSv/h,0 uSv," + history[0].Cps,
                time[1] + ",Sigma gamma change,,,,",
                time[2] + ",Reset DE,0.4,0.12 uSv/h," + new Galraro.DimUnits.UnitValue(history[2].De.Value, Galraro.DimUnits.UnitCode.uSv).ToString(5) + "," + history[2].Cps
            }, Save(history.Select(p => new HistoryRow(p, true))));

            // With false, the same 0.12 uSv/h DER shows as 12 uR/h, a factor of 100. This row type
            // also drops the DE column.
            Assert.Equal(new[]
            {
                "Date / Time,Event,\"Count (cps), neutron\",DER,\"CPS, gamma\"",
                time[0] + ",Device on,0.4,12 uR/h," + history[0].Cps
            }, Save(history.Take(1).Select(p => new HistoryRowWithoutDe(p, false))));

            // This row type drops both the neutron count column and the DE column.
            Assert.Equal(new[]
            {
                "Date / Time,Event,DER,\"CPS, gamma\"",
                time[0] + ",Device on,12 uR/h," + history[0].Cps
            }, Save(history.Take(1).Select(p => new HistoryRowWithoutDeAndNeutron(p, false))));
        }

        [Fact]
        public void DeInRoentgenAndLargeValuesMoveToTheNextUnit()
        {
            // In roentgen units, DER 25 becomes 2500 uR/h and so 2.5 mR/h. DE 12.5 becomes 1250 uR
            // and so 1.25 mR.
            var row = new HistoryRow(new Row { Type = HistoryType.ResetDe, Der = 25, De = 12.5 }, false);
            Assert.Equal("2.5 mR/h", row.DerStr);
            Assert.Equal("1.25 mR", row.DeStr);
            Assert.Equal("Reset DE", row.Description);

            // Sv units use a factor of 1. DER 1500 uSv/h moves to 1.5 mSv/h, while DE 0.5 stays in
            // uSv.
            var sv = new HistoryRow(new Row { Type = HistoryType.Overload, Der = 1500, De = 0.5 }, true);
            Assert.Equal("1.5 mSv/h", sv.DerStr);
            Assert.Equal("0.5 uSv", sv.DeStr);

            // A type code with no description gives an empty string rather than an exception.
            Assert.Equal(string.Empty, HistoryRow.ConvertTypeToDescription((HistoryType)0x21));
            // Passing bare IHistoryRow objects instead of an export row type makes SaveToCsv throw
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => new CsvWorker().SaveToCsv(new[] { new Row() }, Path.GetTempFileName()));
        }

        [Fact]
        public void EnglishResourcesHoldEveryKeyOfTheRussianOnes()
        {
            var manager = PM1703Software.Properties.Resources.ResourceManager;
            // tryParents is false, so each set holds only its own culture's entries, with no
            // fallback that would hide a missing key.
            var english = manager.GetResourceSet(new System.Globalization.CultureInfo("en-US"), true, false);
            var russian = manager.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, false);

            // The sorted key lists must match exactly, so a key present in only one of the two
            // sets fails the test.
            Assert.Equal(russian.Cast<System.Collections.DictionaryEntry>().Select(p => (string)p.Key).OrderBy(p => p),
                english.Cast<System.Collections.DictionaryEntry>().Select(p => (string)p.Key).OrderBy(p => p));
            Assert.Equal("Read the history when the program starts", english.GetString("XamlSettingsView_ReadOnStartup"));
            Assert.Equal("Считывать историю при запуске программы", russian.GetString("XamlSettingsView_ReadOnStartup"));
        }

        /// <summary>
        /// A minimal settable IHistoryRow, used to feed fixed values to HistoryRow and CsvWorker
        /// without a device.
        /// </summary>
        private class Row : IHistoryRow
        {
            public DateTime Time { get; set; }
            public float? CpsN { get; set; }
            public HistoryType Type { get; set; }
            public ushort? Cps { get; set; }
            public double? Der { get; set; }
            public double? De { get; set; }
            public bool IndicationInSv { get; set; }
        }
    }
}
