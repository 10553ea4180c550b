/*
 * Tests the replay tool end to end. Each test copies example files into its own temporary folder
 * and runs the built executable on them as a separate process. It then checks the printed
 * settings, the per-file table and the totals, and loads the written _output.n42 files to check
 * their analysis results. One test calls Algorithm directly to see whether state carries over from
 * one file to the next.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using PM1703ReplayTools;
using PM1703ReplayTools.ANSI;
using Xunit;

namespace PM1703.Tests
{
    public class ReplayToolsTests : IDisposable
    {
        private static readonly string Example = Path.Combine(Root.Path, "PM1703ReplayTools", "example");
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets an empty folder of its
        /// own.
        /// </summary>
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "replay-" + Guid.NewGuid())).FullName;

        public void Dispose()
        {
            // The delete is recursive, so it also removes the output files the tool wrote next to
            // its inputs.
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Copies the file so the tool writes its outputs into the temporary folder rather than
        /// into the example folder, and returns the copy's full path.
        /// </summary>
        private string Copy(string name)
        {
            var target = Path.Combine(_dir, name);
            File.Copy(Path.Combine(Example, name), target);
            return target;
        }

        private static string Run(params string[] args)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PM1703ReplayTools.exe");
            // The Mono.Runtime type exists only under Mono; there the executable is started
            // through mono, with its path as the first argument.
            var mono = Type.GetType("Mono.Runtime") != null;
            // Wraps each argument in quotes so a path containing spaces reaches the tool as one
            // argument.
            var quoted = string.Join(" ", args.Select(a => "\"" + a + "\""));
            var info = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\" " + quoted : quoted)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true
            };
            // Fixes the locale of the child process so its number output does not depend on the
            // machine, which the expected "5.3" line relies on.
            info.EnvironmentVariables["LC_ALL"] = "C";
            using (var process = Process.Start(info))
            {
                // Closing standard input gives end-of-stream to any console read in the tool, so
                // the test does not hang.
                process.StandardInput.Close();
                // Output is read to the end before waiting for exit, so the child cannot block on
                // a full pipe.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// Builds an expected table row, for example Row("broken.n42", "ERROR") gives the padded
        /// name followed by "ERROR", with trailing padding trimmed to match the trimmed output
        /// lines.
        /// </summary>
        private static string Row(string file, string result, string alarmed = "")
        {
            return (file.PadRight(25) + result.PadRight(20) + alarmed.PadRight(10)).TrimEnd();
        }

        [Fact]
        public void ReplaysFolderAndWritesAnalysisResults()
        {
            Copy("settings.set");
            Copy("background_walk.n42");
            Copy("cs137_source.n42");
            // This file holds only an unclosed root element and cannot be parsed, so it must
            // produce an ERROR row and count once under Error.
            File.WriteAllText(Path.Combine(_dir, "broken.n42"), "<RadInstrumentData>");

            // TrimEnd removes both the '\r' of Windows line endings and the column padding.
            var lines = Run(_dir).Split('\n').Select(l => l.TrimEnd()).ToList();

            Assert.Contains("Gamma_n_coefficient:\t\t\t5.3", lines);
            Assert.Contains(Row("background_walk.n42", "OK", "False"), lines);
            Assert.Contains(Row("cs137_source.n42", "OK", "True"), lines);
            Assert.Contains(Row("broken.n42", "ERROR"), lines);
            Assert.Contains("Input files:\t3", lines);
            Assert.Contains("Processed:\t2", lines);
            Assert.Contains("Error:\t\t1", lines);
            Assert.Contains("Alarmed:\t1", lines);

            var quiet = InstrumentData.LoadFromFile(Path.Combine(_dir, "background_walk_output.n42")).AnalysisResults;
            Assert.Empty(quiet.Alarms);
            Assert.Equal("uSv/h", quiet.DoseAnalysisResults.AverageDoseRateValue.Units);
            Assert.True(quiet.DoseAnalysisResults.AverageDoseRateValue.Value > 0);

            var alarms = InstrumentData.LoadFromFile(Path.Combine(_dir, "cs137_source_output.n42")).AnalysisResults.Alarms;
            Assert.NotEmpty(alarms);
            Assert.All(alarms, a => Assert.Equal(AlarmCategory.Gamma, a.Category));
            Assert.Equal("A-13", alarms.First().ID);
            Assert.Equal("gdr-1", alarms.First().DetectorInformationReferences);
        }

        [Fact]
        public void ReplaysOneFileWithOneSettingsFile()
        {
            var output = Run(Copy("settings.set"), Copy("cs137_source.n42"));
            Assert.Contains(Row("cs137_source.n42", "OK", "True"), output.Split('\n').Select(l => l.TrimEnd()));
            Assert.True(File.Exists(Path.Combine(_dir, "cs137_source_output.n42")));
        }

        /// <summary>
        /// Reads the output written for the given input and turns each alarm into "ID LightColor",
        /// so two runs can be compared as arrays.
        /// </summary>
        private string[] Alarms(string file)
        {
            return InstrumentData.LoadFromFile(file.Replace(".n42", "_output.n42")).AnalysisResults.Alarms
                .Select(p => p.ID + " " + p.LightColor).ToArray();
        }

        [Fact]
        public void EachFileStartsWithoutThePreviousFilesAlarm()
        {
            // файл, который начинается с источника; до него - файл, который кончается тревогой
            var settings = Copy("settings.set");
            var source = Copy("cs137_source.n42");
            var data = InstrumentData.LoadFromFile(source);
            var foreground = data.Measurements.Single(p => p.Class == MeasurementClass.Foreground);
            // Spectrums and GrossCounts are cut by the same count so that they stay aligned.
            foreground.Spectrums = foreground.Spectrums.Skip(12).ToArray();
            foreground.GrossCounts = foreground.GrossCounts.Skip(12).ToArray();
            var hot = Path.Combine(_dir, "hot.n42");
            data.SaveToFile(hot);

            new Algorithm(settings).Process(hot);
            var alone = Alarms(hot);
            // The same instance processes the source file first, so any alarm state it kept would
            // change the alarms produced for hot.
            var algorithm = new Algorithm(settings);
            algorithm.Process(source);
            algorithm.Process(hot);
            Assert.Equal(alone, Alarms(hot));
        }

        [Fact]
        public void ReportsWrongArguments()
        {
            var missing = Path.Combine(_dir, "missing");
            Assert.Contains(string.Format(Messages.DirectoryNotExists, missing), Run(missing));
            // The folder exists, but no settings file has been copied into it yet.
            Assert.Contains(string.Format(Messages.SettingsFileNotExists, _dir), Run(_dir));
            Assert.Contains(string.Format(Messages.FileNotExists, missing), Run(missing, missing));
            Assert.Contains(Messages.NotEnoughParams, Run());

            var settings = Path.Combine(_dir, "bad.set");
            File.WriteAllText(settings, "not xml");
            // Text that is not XML must be reported as a settings format error.
            Assert.Contains(string.Format(Messages.FileFormatError, settings), Run(settings, Copy("cs137_source.n42")));
        }
    }
}
