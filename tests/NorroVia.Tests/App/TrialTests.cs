/*
 * Drives structured trials on the bar plot through HostRun scripts built from reusable command
 * arrays, then reads what the app printed and wrote. Table, Screens and Text parse the printed
 * screen tree, and Recordings and Read open the .shpf files saved under the session folder.
 * Expected numbers are derived from those recordings, so the table, the summary and the average
 * grip are checked against the data actually written. Each Run call uses new storage, except where
 * a test shares one root to see the run number go up.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Shpf;
using Xunit;

namespace NorroVia.Tests.App
{
    /// <summary>Structured trials on the bar plot: pre-trial settings, trials, grip, normalising, the session summary.</summary>
    public class TrialTests
    {
        // Two one-channel sensors selected; the home card and the placement screen open the bar plot.
        private static readonly string[] ToBarPlot = { "drawer open", "tap Scan", "wait 3", "tap check_img", "tap check_img 1", "tap GRIP_SYNERGY", "tap fab" };
        /// <summary>
        /// The normalise switch is turned off in Settings before the bar plot opens, so the table
        /// gets a maximum column per channel. With normalising on it has only Trial and Grip(kg).
        /// </summary>
        private static readonly string[] NormalizeOff = { "menu Settings", "check switch_normalize off", "back" };

        /// <summary>
        /// count selects one of five button ids and is 1-based: 3 gives
        /// "pretrial_trigno_threebutton". A count outside 1 to 5 throws IndexOutOfRangeException
        /// while the script is being built.
        /// </summary>
        private static string[] Trials(int count, int seconds, string subject)
        {
            return new[] { "tap pretrial_trigno_" + new[] { "one", "two", "three", "four", "five" }[count - 1] + "button",
                "type pretrial_trigno_secondsedittext " + seconds, "type pretrial_trigno_subjectIDedittext " + subject, "tap pretrial_trigno_savebutton" };
        }

        private static HostRun Run(bool evrorex, params IEnumerable<string>[] parts)
        {
            var settings = new Dictionary<string, string> { ["EVROREX_PRESENT"] = evrorex ? "1" : "0" };
            // The parts are flattened in the order given, so NormalizeOff must come before
            // ToBarPlot for the switch to be set first.
            return HostRun.StartOn(HostRun.NewStorage(), settings, parts.SelectMany(p => p).ToArray());
        }

        // The rows of a printed table: the bar plot's (#tablelayout) or the summary's (#resulttable), last shown.
        private static List<string[]> Table(HostRun run, string table = "LinearLayout #tablelayout")
        {
            // FindLastIndex takes the last printing of the table. If the table was never printed,
            // start is -1 and indexing Lines throws.
            int start = Array.FindLastIndex(run.Lines, l => l.Trim() == table);
            // The table header's indentation is kept. Every following line indented deeper belongs
            // to the table, and the first line that is not ends it.
            int depth = run.Lines[start].Length - run.Lines[start].TrimStart().Length;
            var rows = new List<string[]>();
            var cells = new List<string>();
            foreach (string line in run.Lines.Skip(start + 1).TakeWhile(l => l.Length - l.TrimStart().Length > depth))
            {
                // Each TableRow line closes the cells collected since the previous one. The first
                // TableRow has nothing collected yet and adds no row, and a TableRow with no
                // TextView under it is skipped.
                if (line.Trim() == "TableRow" && cells.Count > 0)
                {
                    rows.Add(cells.ToArray());
                    cells.Clear();
                }
                Match text = Regex.Match(line, "^\\s*TextView \"(.*)\"$");
                if (text.Success)
                {
                    cells.Add(text.Groups[1].Value);
                }
            }
            // The last row has no TableRow after it, so it is added here. A table with no cells
            // still yields one empty row.
            rows.Add(cells.ToArray());
            return rows;
        }

        // Each printed screen, from its activity line to the next.
        private static List<string> Screens(HostRun run)
        {
            // The lookahead keeps each activity tag at the head of its piece. Pieces that do not
            // start with "[", such as the leading "ACTIVITY:" text, are dropped. "[dialog]" lines
            // do not match the tag and stay inside their screen.
            return Regex.Split(run.Output, "(?=^\\[\\w+Activity\\] )", RegexOptions.Multiline).Where(s => s.StartsWith("[")).ToList();
        }

        private static string Text(HostRun run, string id)
        {
            // The last line naming the id wins, and its first quoted text is returned. No such
            // line makes Last throw.
            return run.Lines.Last(l => l.Contains("#" + id + " ")).Split('"')[1];
        }

        // Channel names and the samples of each channel of a recording.
        internal static (List<string> Names, List<float[]> Channels) Read(string file)
        {
            using (FileStream stream = File.OpenRead(file))
            {
                ShpfFile shpf = new ShpfFile();
                shpf.LoadShpfFile(stream);
                // Frames are read in file order, one per TotalFrames. Element c of each frame is
                // channel c, in the same order as the parameter names.
                List<float[]> frames = Enumerable.Range(0, shpf.TotalFrames).Select(i => shpf.ReadDataFrame()).ToList();
                List<string> names = shpf.ReadParameterList().Select(p => p.Name).ToList();
                return (names, names.Select((n, c) => frames.Select(f => f[c]).ToArray()).ToList());
            }
        }

        private static string[] Recordings(HostRun run, string session)
        {
            string folder = Path.Combine(run.AppFolder, "DefaultSession", session);
            // File names are sorted so comparisons do not depend on directory order. A missing
            // folder gives an empty array instead of throwing, which the refused-play test relies
            // on.
            return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.shpf").Select(Path.GetFileName).OrderBy(f => f).ToArray() : new string[0];
        }

        private static double Number(string text)
        {
            // The invariant culture makes "1.234" parse the same on any machine locale.
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void J10_SavedSettingsShapeTheTrialsAndResetReopensTheDialog()
        {
            // Minutes are typed before the trial settings are saved. Trials(3, 4, "S01") then asks
            // for three trials of 4 seconds, which gives table rows 1 to 3 and a countdown second
            // of "04".
            HostRun run = Run(false, ToBarPlot, new[] { "type pretrial_trigno_minutesedittext 90" }, Trials(3, 4, "S01"),
                new[] { "show", "menu Reset trial settings", "show" });

            List<string> screens = Screens(run);
            Assert.DoesNotContain("[dialog]", screens[0]);
            Assert.Equal(new[] { "1", "2", "3" }, Table(run).Skip(1).Select(r => r[0]));
            // 90 minutes keep their hour, on the countdown and in the dialog opened again.
            Assert.Contains("#countdownmin \"90:\"", screens[0]);
            Assert.Contains("#countdownsec \"04\"", screens[0]);
            // After "Reset trial settings" the save button is printed again, so the dialog is back
            // and holds the saved minutes.
            Assert.Contains("Button #pretrial_trigno_savebutton", screens[1]);
            Assert.Contains("EditText #pretrial_trigno_minutesedittext \"90\"", screens[1]);
            // Exactly two channels are selected: neither the card nor the dialog warns.
            Assert.DoesNotContain("EMG channels detected", run.Output);
            Assert.DoesNotContain("ERROR", run.Output);
        }

        [Fact]
        public void PreTrialSettingsRefuseZeroTrialsAndZeroDurationAndCancelLeaves()
        {
            // Zero trials and zero seconds are saved together, and both refusals must appear as
            // toasts. The dialog stays open with the trial count back at 1 until cancel closes it.
            HostRun run = Run(false, ToBarPlot, new[] { "type pretrial_trigno_numoftrials 0", "type pretrial_trigno_secondsedittext 0",
                "tap pretrial_trigno_savebutton", "show", "tap pretrial_trigno_cancelbutton", "show" });

            Assert.Contains("TOAST: Number of trials must be at least 1", run.Output);
            Assert.Contains("TOAST: Trial duration must be more than 0 seconds", run.Output);
            List<string> screens = Screens(run);
            Assert.Contains("[dialog]", screens[0]);
            Assert.Contains("EditText #pretrial_trigno_numoftrials \"1\"", screens[0]);
            Assert.DoesNotContain("[dialog]", screens[1]);
        }

        [Fact]
        public void J11_TrialsStopOrEndByThemselvesEachWithItsRecordingAndMaximum()
        {
            // There are two 2-second trials. The first is stopped by hand after 1 s, and the
            // second is left 3 s so it ends by itself. Back then moves on to the summary.
            HostRun run = Run(false, NormalizeOff, ToBarPlot, Trials(2, 2, "S01"),
                new[] { "tap playbutton", "wait 1", "show", "tap stopbutton", "show", "tap playbutton", "wait 3", "back", "show" });

            Assert.Contains("ImageButton #stopbutton", run.Output);
            // File names follow subject_RunN_TrialK_Right, and the run number goes up with each
            // start on the same storage (see the last test).
            Assert.Equal(new[] { "S01_Run2_Trial1_Right.shpf", "S01_Run2_Trial2_Right.shpf" }, Recordings(run, "S01_Run2"));
            Assert.Contains("TOAST: All trials are complete", run.Output);
            Assert.Contains("ACTIVITY: SummaryActivity", run.Output);

            List<string[]> table = Table(run);
            Assert.Equal(new[] { "Trial", "rFDS EMG", "rFCR EMG", "Grip(kg)" }, table[0]);
            for (int trial = 1; trial <= 2; trial++)
            {
                var recording = Read(Path.Combine(run.AppFolder, "DefaultSession", "S01_Run2", "S01_Run2_Trial" + trial + "_Right.shpf"));
                Assert.Equal(new[] { "Trigno Avanti (14):rFDS EMG RMS 0", "Trigno Avanti (14):rFCR EMG RMS 1" }, recording.Names);
                for (int channel = 0; channel < 2; channel++)
                {
                    // The table shows each channel's maximum times 1000, to within 10 percent. For
                    // example, a recorded maximum of 0.002 must show between 1.8 and 2.2.
                    Assert.InRange(Number(table[trial][channel + 1]), recording.Channels[channel].Max() * 1000 * 0.9, recording.Channels[channel].Max() * 1000 * 1.1);
                }
                // The RMS output runs at 20 Hz: the first trial was stopped after about 1 s, the second ended at 2 s.
                Assert.InRange(recording.Channels[0].Length, trial == 1 ? 15 : 40, trial == 1 ? 28 : 42);
            }
            Assert.DoesNotContain("ERROR", run.Output);
        }

        [Fact]
        public void PlayIsRefusedWhenASelectedSensorIsNotInAnEmgMode()
        {
            string storage = HostRun.NewStorage();
            string sensors = Path.Combine(storage, "sensors.json");
            // The sensor list comes from this file, which the TRIGNO_SENSORS setting names. Only
            // the first sensor has an "EMG RMS" mode; the second has only a raw mode.
            File.WriteAllText(sensors, @"{ ""scanSeconds"": 1, ""sensors"": [
                { ""name"": ""Avanti A"", ""serialNumber"": ""00FF10"", ""sensorType"": ""14"", ""modes"": [ { ""name"": ""EMG RMS"" } ] },
                { ""name"": ""Avanti B"", ""serialNumber"": ""00FF11"", ""sensorType"": ""14"", ""modes"": [ { ""name"": ""EMG raw"", ""operation"": 0 } ] } ] }");
            HostRun run = HostRun.StartOn(storage, new Dictionary<string, string> { ["TRIGNO_SENSORS"] = sensors },
                ToBarPlot.Concat(Trials(1, 2, "S05")).Concat(new[] { "tap playbutton", "wait 1", "show" }).ToArray());

            Assert.Contains("TOAST: No sensor is selected for recording", run.Output);
            string screen = Screens(run).Last();
            Assert.Contains("ImageButton #playbutton", screen);
            Assert.DoesNotContain("ImageButton #stopbutton", screen);
            // Refused play leaves no session folder, and Recordings returns an empty array for it.
            Assert.Empty(Recordings(run, "S05_Run2"));
            Assert.DoesNotContain("ERROR", run.Output);
        }

        [Fact]
        public void J12_J16_GripPeaksReachTheTableTheRecordingsAndTheSessionSummary()
        {
            // The dynamometer flag is on and normalising off. Two 1-second trials are each played
            // for 2 s, then back opens the summary and it is shown.
            HostRun run = Run(true, NormalizeOff, ToBarPlot, Trials(2, 1, "S02"), new[] { "tap playbutton", "wait 2", "tap playbutton", "wait 2", "show", "back", "show" });

            Assert.Contains("SfCircularGauge", run.Output);
            List<string[]> table = Table(run);
            List<string[]> summary = Table(run, "TableLayout #resulttable");
            string[] files = Recordings(run, "S02_Run2");
            Assert.Equal(2, files.Length);
            var gripPeaks = new List<double>();
            foreach (string file in files)
            {
                var recording = Read(Path.Combine(run.AppFolder, "DefaultSession", "S02_Run2", file));
                // The force channel comes third, after the two EMG channels, in every recording.
                Assert.Equal("Evrorex Dynamometer:Force", recording.Names[2]);
                double peak = recording.Channels[2].Max();
                gripPeaks.Add(peak);
                // The table row for a file is the count of peaks so far, which works because files
                // are sorted by trial. A peak of 12.3 must print between 12 and 14.
                Assert.InRange(Number(table[gripPeaks.Count].Last()), Math.Ceiling(peak) - 1, Math.Ceiling(peak) + 1);

                // The summary shows each channel of each recording: EMG in mV, grip in kg.
                string trial = file.Substring("S02_Run2_".Length).Replace(".shpf", "");
                for (int channel = 0; channel < 3; channel++)
                {
                    // EMG is scaled by 1000 and grip is left as recorded. The spread is the
                    // population standard deviation. For example, values 1, 2 and 3 give "3.000
                    // 2.000 0.816".
                    double[] values = recording.Channels[channel].Select(v => (double)v * (channel < 2 ? 1000 : 1)).ToArray();
                    double mean = values.Average();
                    string row = string.Join(" ", values.Max().ToString("0.000", CultureInfo.InvariantCulture), mean.ToString("0.000", CultureInfo.InvariantCulture),
                        Math.Sqrt(values.Average(v => (v - mean) * (v - mean))).ToString("0.000", CultureInfo.InvariantCulture));
                    // A trial's summary rows follow the channel order, so the channel-th row with
                    // that trial in column 0 is the one for this channel.
                    string[] summaryRow = summary.Where(r => r[0] == trial).ElementAt(channel);
                    Assert.Equal(recording.Names[channel], summaryRow[1]);
                    Assert.Equal(row, string.Join(" ", summaryRow.Skip(2)));
                }
            }
            Assert.Equal("S02", Text(run, "subjectID"));
            // The average grip must equal the mean of the recorded peaks to three decimal places.
            Assert.Equal(gripPeaks.Average(), Number(Text(run, "AvgGripValue")), 3);
            Assert.DoesNotContain("ERROR", run.Output);
        }

        [Fact]
        public void J13_NormalisedPlotHasNoMaximumColumns()
        {
            // Normalising is left at its default here, and that default gives the table without
            // maximum columns.
            HostRun run = Run(false, ToBarPlot, Trials(1, 2, "S03"), new[] { "show" });

            Assert.Equal(new[] { "Trial", "Grip(kg)" }, Table(run)[0]);
            Assert.DoesNotContain("ERROR", run.Output);
        }

        [Fact]
        public void ANewStartDoesNotOverwriteTheRunOfAnEarlierStart()
        {
            string storage = HostRun.NewStorage();
            var settings = new Dictionary<string, string>();
            string[] session = ToBarPlot.Concat(Trials(1, 1, "S04")).Concat(new[] { "tap playbutton", "wait 2" }).ToArray();
            HostRun first = HostRun.StartOn(storage, settings, session);
            // Both starts share the storage and the same commands. The second recording goes to
            // Run3, and the first start's Run2 file is still there alone.
            HostRun second = HostRun.StartOn(storage, settings, session);

            Assert.Equal(new[] { "S04_Run2_Trial1_Right.shpf" }, Recordings(first, "S04_Run2"));
            Assert.Equal(new[] { "S04_Run3_Trial1_Right.shpf" }, Recordings(second, "S04_Run3"));
        }
    }
}
