/*
 * Drives the app's file browser end to end through HostRun scripts. Each test builds its own
 * storage tree, starts the app on it with a list of commands, then checks the printed output and
 * the files left on disk. The printed output holds screen dumps, toasts, intents and started
 * activities. NewTree, Trial and Folder lay out the tree before the run. Row reads entry positions
 * from those folders beforehand, so commands can address rows by index. Screens cuts the output
 * into the dumps that the show commands print.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using ClosedXML.Excel;
using Xunit;

namespace NorroVia.Tests.App
{
    public class FileTests
    {
        /// <summary>
        /// These host commands recur in most tests: one opens the browser from the menu, the other
        /// picks filter 3, which FilterShowsOnlyThatTypeBesideFolders checks to list recordings,
        /// pdfs and spreadsheets alike.
        /// </summary>
        private const string Browser = "menu File browser";
        private const string ShowAll = "select filter_spinner 3";
        /// <summary>
        /// This is the expected start of the content URI that outgoing intents carry for a file in
        /// the app folder; the file's path below that folder follows it, as in S1/report.pdf.
        /// </summary>
        private const string Provider = "content://com.delsys.emggrip.fileprovider/external/Download/Trigno%20Hand%20Performance%20Monitor/";

        // The app folder holds S1 (a recording of two EMG sensors and a dynamometer, a pdf, a
        // spreadsheet and a sub-folder) and whatever else a test adds.
        private static string NewTree(out string app)
        {
            // HostRun is constructed here only to learn the app folder's path on this storage, so
            // the tree can be laid out inside it before any test run starts.
            string storage = HostRun.NewStorage();
            app = new HostRun("", storage).AppFolder;
            Directory.CreateDirectory(Path.Combine(app, "DefaultSession"));
            string s1 = Path.Combine(app, "S1");
            Directory.CreateDirectory(Path.Combine(s1, "sub"));
            Trial(Path.Combine(s1, "Trial1.shpf"));
            File.WriteAllText(Path.Combine(s1, "report.pdf"), "%PDF-1.4\n%%EOF\n");
            File.WriteAllBytes(Path.Combine(s1, "sheet.xlsx"), new byte[2048]);
            return storage;
        }

        // A recording started at 00:30, an hour that a 12-hour clock reads as 12.
        private static string Trial(string path, double rate = 100, int frames = 500)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The trial has three channels at the given rate: sensor 1 repeats 0 to 0.049 every 50
            // frames, sensor 2 stays at 0.002, and the force equals the frame index. The export
            // test reads these values back.
            return Recording.WriteAt(Recording.Start.Date.AddMinutes(30), path, rate, frames,
                ("Sensor 1:EMG 1 RMS", "Trigno EMG 1 RMS", 0, i => 0.001f * (i % 50)),
                ("Sensor 2:EMG 1 RMS", "Trigno EMG 1 RMS", 1, i => 0.002f),
                ("Activ5 Dynamometer:Force", "Activ5 Force", 2, i => i));
        }

        private static string Folder(string app, string name, params string[] files)
        {
            string dir = Path.Combine(app, name);
            Directory.CreateDirectory(dir);
            foreach (string file in files)
            {
                // Each file holds its own name as text, which the zip test reads back out of the
                // archive.
                File.WriteAllText(Path.Combine(dir, file), file);
            }
            return dir;
        }

        // The list shows a folder's entries in the order the file system gives them.
        private static int Row(string dir, string name)
        {
            // This gives -1 when the name is absent; tests compute rows before the run starts, so
            // an index is the one the folder had at that moment.
            return Array.FindIndex(new DirectoryInfo(dir).GetFileSystemInfos(), f => f.Name == name);
        }

        private static string[] Screens(HostRun run)
        {
            // Text before the first marker is dropped, so screens[0] is the first dump; the tests
            // count on each show command printing exactly one dump.
            return run.Output.Split("[MainActivity]").Skip(1).ToArray();
        }

        [Fact]
        public void BrowseShowsFoldersAndFilesWithDetailsAndSizes()
        {
            string storage = NewTree(out string app);
            // Screen 0 is the root once all files are shown, 1 is S1 after tapping it, and 2 is
            // the root again after going back and reopening the browser.
            HostRun run = HostRun.StartOn(storage, null, Browser, ShowAll, "show", "tap S1", "show", "back", Browser, "show");

            string[] screens = Screens(run);
            Assert.Contains("#current_folder_tx \"Sessions\"", screens[0]);
            Assert.Contains("#fileName \"S1\"", screens[0]);
            Assert.Contains("#fileName \"DefaultSession\"", screens[0]);
            Assert.Contains("#current_folder_tx \"S1\"", screens[1]);
            string pdf = Path.Combine(app, "S1", "report.pdf");
            // The trailing newline makes the name exact, so the row reads report with no .pdf
            // extension.
            Assert.Contains("#fileName \"report\"\n", screens[1]);
            // The details line is the pdf's last write time, written in the current culture's
            // default format.
            Assert.Contains("#fileDetails \"" + File.GetLastWriteTime(pdf) + "\"", screens[1]);
            // The pdf's text is 15 bytes and the spreadsheet is 2048 zero bytes, shown as 15 B and
            // 2 KB.
            Assert.Contains("#fileSize \"15 B\"", screens[1]);
            Assert.Contains("#fileSize \"2 KB\"", screens[1]);
            Assert.Contains("#current_folder_tx \"Sessions\"", screens[2]);
            Assert.DoesNotContain("ERROR", run.Output);
        }

        [Fact]
        public void FilterShowsOnlyThatTypeBesideFolders()
        {
            string storage = NewTree(out string app);
            HostRun run = HostRun.StartOn(storage, null, Browser, "tap S1",
                "select filter_spinner 0", "show", "select filter_spinner 1", "show", "select filter_spinner 2", "show", ShowAll, "show");

            string[] screens = Screens(run);
            // Names are in the order recording, pdf, spreadsheet. Filter n must show exactly
            // names[n], so filters 0, 1 and 2 select shpf, pdf and xlsx files.
            string[] names = { "\"Trial1\"", "\"report\"", "\"sheet\"" };
            for (int filter = 0; filter < 3; filter++)
            {
                // The sub folder stays listed under every filter.
                Assert.Contains("#fileName \"sub\"", screens[filter]);
                for (int kind = 0; kind < 3; kind++)
                {
                    Assert.Equal(kind == filter, screens[filter].Contains("#fileName " + names[kind]));
                }
            }
            Assert.All(names, name => Assert.Contains("#fileName " + name, screens[3]));
        }

        [Fact]
        public void NewFolderRenameDeleteAndFavourite()
        {
            string storage = NewTree(out string app);
            Folder(app, "Keep", "old.pdf");
            Folder(app, Path.Combine("Gone", "Bin"), "x.shpf");
            Folder(app, Path.Combine("Favs", "Fav"));
            // The first OK, with no name typed, must be refused. Then Run2 is created, old.pdf is
            // renamed to new, Gone/Bin is deleted and Favs/Fav is set as favourite, each from the
            // row menu of the folder just opened.
            HostRun run = HostRun.StartOn(storage, null, Browser, ShowAll,
                "tap filebrowse_newfolder", "button OK",
                "tap filebrowse_newfolder", "type EditText Run2", "button OK",
                "tap Keep", "tap more_button 0", "menu Rename", "type filename_ed new", "button OK", "back",
                Browser, "tap Gone", "tap more_button 0", "menu Delete", "button Delete", "back",
                Browser, "tap Favs", "tap more_button 0", "menu Set as favourite", "show");
            // A second start on the same storage scans, taps check_img and records for about two
            // seconds in unstructured mode. Its output is not checked, only where the recording
            // lands.
            HostRun.StartOn(storage, null, "drawer open", "tap Scan", "wait 3", "tap check_img", "drawer close",
                "menu Unstructured mode", "tap imgbtn_play", "wait 2", "tap imgbtn_stop", "wait 1");

            Assert.Contains("TOAST: Folder name cannot be empty", run.Output);
            Assert.True(Directory.Exists(Path.Combine(app, "Run2")));
            // The new name was typed without an extension, yet the file keeps its .pdf.
            Assert.Contains("TOAST: File renamed", run.Output);
            Assert.True(File.Exists(Path.Combine(app, "Keep", "new.pdf")));
            Assert.False(File.Exists(Path.Combine(app, "Keep", "old.pdf")));
            Assert.False(Directory.Exists(Path.Combine(app, "Gone", "Bin")));
            // The favourite folder's row takes its own icon from the setting.
            Assert.Matches("#FileImage \\(file_yellow\\)\\s+LinearLayout\\s+TextView #fileName \"Fav\"", Screens(run).Last());
            // A trial of the next start records into the favourite folder.
            Assert.Single(Directory.GetFiles(Path.Combine(app, "Favs", "Fav"), "*.shpf", SearchOption.AllDirectories));
        }

        [Fact]
        public void RenameDeleteAndFavouriteRules()
        {
            string storage = NewTree(out string app);
            string dir = Folder(app, "M");
            Folder(app, Path.Combine("M", "A"));
            Folder(app, Path.Combine("M", "B"));
            Folder(app, Path.Combine("M", "C"));
            Folder(app, "D", "one.pdf", "two.pdf", "seen.pdf", "kept.pdf");
            string d = Path.Combine(app, "D");
            // A's row is read once before the run and used for both renames: the first, to the
            // existing name B, fails and leaves A where it was, so the second renames it to E.
            int a = Row(dir, "A");
            // C is made favourite twice to get the duplicate toast. In D, seen.pdf is opened and
            // kept.pdf's delete is cancelled; then two is long-pressed and one.pdf is deleted.
            HostRun run = HostRun.StartOn(storage, null, Browser, ShowAll, "tap M",
                "tap more_button " + Row(dir, "C"), "menu Set as favourite",
                "tap more_button " + Row(dir, "C"), "menu Set as favourite",
                "tap more_button " + a, "menu Rename", "type filename_ed B", "button OK",
                "tap more_button " + a, "menu Rename", "type filename_ed E", "button OK", "back",
                Browser, "tap D", "tap more_button " + Row(d, "seen.pdf"), "menu Open",
                "tap more_button " + Row(d, "kept.pdf"), "menu Delete", "button Cancel",
                "longtap two", "tap more_button " + Row(d, "one.pdf"), "menu Delete", "button Delete");

            Assert.Contains("TOAST: Folder could not be renamed", run.Output);
            Assert.Contains("TOAST: Folder renamed", run.Output);
            Assert.True(Directory.Exists(Path.Combine(dir, "E")));
            Assert.Contains("TOAST: Already a favorite path", run.Output);
            // Delete takes every selected row, the long-pressed one as well, but not a row opened
            // or whose delete was cancelled through its menu.
            Assert.Equal(new[] { "kept.pdf", "seen.pdf" }, Directory.GetFiles(d).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void OpenPdfSpreadsheetAndRecording()
        {
            string storage = NewTree(out _);
            // Tapping a pdf or a spreadsheet row sends a VIEW intent with the file's MIME type and
            // provider URI; tapping a recording opens it in a chart titled with the file name.
            HostRun run = HostRun.StartOn(storage, null, Browser, ShowAll, "tap S1", "tap report", "tap sheet", "tap Trial1", "wait 1", "show");

            Assert.Contains("INTENT: android.intent.action.VIEW application/pdf " + Provider + "S1/report.pdf", run.Output);
            Assert.Contains("INTENT: android.intent.action.VIEW application/vnd.openxmlformats-officedocument.spreadsheetml.sheet "
                + Provider + "S1/sheet.xlsx", run.Output);
            Assert.Contains("SfChart #secondChart \"Trial1.shpf\"", run.Output);
        }

        [Fact]
        public void SummaryReportStartsOnFoldersWithRecordings()
        {
            string storage = NewTree(out string app);
            Folder(app, "Empty", "note.pdf");
            // The Empty folder holds only a pdf and must start nothing; S1 holds a recording.
            HostRun run = HostRun.StartOn(storage, null, Browser, ShowAll,
                "tap more_button " + Row(app, "Empty"), "menu Summary report",
                "tap more_button " + Row(app, "S1"), "menu Summary report");

            // Single also proves the Empty folder started no SummaryActivity, and the newline
            // after the directory makes the path exact.
            Assert.Single(run.Lines, l => l.StartsWith("ACTIVITY: SummaryActivity"));
            Assert.Contains("ACTIVITY: SummaryActivity directory=" + Path.Combine(app, "S1") + "\n", run.Output);
        }

        [Fact]
        public void RangeViewerSwitchesGroupsNarrowsAndSavesPdf()
        {
            string storage = NewTree(out string app);
            // The header lists the channels of two sensors interleaved.
            Recording.Write(Path.Combine(Folder(app, "M"), "Mixed.shpf"), 100, 50, ("Sensor 1:EMG 1", "Trigno EMG 1", 0, i => i),
                ("Sensor 2:EMG 1", "Trigno EMG 1", 1, i => i), ("Sensor 1:ACC X", "Trigno ACC X", 2, i => i));
            // Screen 0 is Trial1 opened. Screen 1 follows picking sensor 2's EMG and narrowing to
            // seconds 1 to 3. Screen 2 is S1 filtered to pdfs after the save. Screen 3 follows
            // tapping cancelButton on a reopened Trial1. Screen 4 is Mixed with its ACC group
            // picked.
            HostRun run = HostRun.StartOn(storage, null, Browser, ShowAll, "tap S1", "tap Trial1", "wait 1", "show",
                "tap EMG_1_RMS 1", "type sfdateTimeRangeNavigator 1 3", "show",
                "tap saveButton", "type filename narrow", "button OK", "select filter_spinner 1", "show",
                "tap Trial1", "wait 1", "tap cancelButton", "show",
                "back", Browser, ShowAll, "tap M", "tap Mixed", "wait 1", "tap ACC", "show");

            string[] screens = Screens(run);
            // Channels are grouped by the sensor name before the colon, and the dynamometer shows
            // a Force button.
            foreach (string group in new[] { "\"Sensor 1:\"", "\"Sensor 2:\"", "\"Activ5 Dynamometer:\"", "Button \"Force\"" })
            {
                Assert.Contains(group, screens[0]);
            }
            // Labels count from the first frame: 500 frames at 100 per second span 00:00:00 to
            // 00:00:05, even though the recording began at 00:30.
            Assert.Contains("series: Sensor 1:EMG 1 RMS (500); x: 00:00:00 ", screens[0]);
            Assert.Contains("#sfdateTimeRangeNavigator 00:00:00 - 00:00:05", screens[0]);
            // After narrowing, the series still has 500 points, but its axis labels run from
            // 00:00:01 to 00:00:03.
            Assert.Matches("series: Sensor 2:EMG 1 RMS \\(500\\); x: 00:00:01 .* 00:00:03\n", screens[1]);
            Assert.Contains("#sfdateTimeRangeNavigator 00:00:01 - 00:00:03", screens[1]);
            Assert.Contains("TOAST: PDF saved: narrow.pdf", run.Output);
            Assert.StartsWith("%PDF-", File.ReadAllText(Path.Combine(app, "S1", "narrow.pdf")));
            Assert.Contains("#fileName \"narrow\"", screens[2]);
            Assert.DoesNotContain("[dialog]", screens[3]);
            // Mixed has 50 frames. Picking ACC reaches Sensor 1's ACC X even though a sensor 2
            // channel sits between sensor 1's channels in the header.
            Assert.Contains("series: Sensor 1:ACC X (50)", screens[4]);
        }

        [Fact]
        public void RangeViewerToastsOnFailedSaveAndMissingData()
        {
            string storage = NewTree(out string app);
            Recording.Write(Path.Combine(Folder(app, "O"), "Tilt.shpf"), 100, 50, ("Sensor 1:Pitch", "Trigno Pitch", 0, i => i));
            // Three saves are tried: a name with a slash, which fails, then Trial1.shpf, then
            // copy.pdf. After that, Tilt, which holds only a Pitch channel, is opened.
            HostRun run = HostRun.StartOn(storage, null, Browser, ShowAll, "tap S1", "tap Trial1", "wait 1",
                "tap saveButton", "type filename no/such", "button OK",
                "tap Trial1", "wait 1", "tap saveButton", "type filename Trial1.shpf", "button OK",
                "tap Trial1", "wait 1", "tap saveButton", "type filename copy.pdf", "button OK", "back", Browser, "tap O", "tap Tilt", "wait 1");

            Assert.Contains("TOAST: PDF could not be saved", run.Output);
            // A name that ends in .shpf gets .pdf too: the recording stays.
            Assert.Contains("TOAST: PDF saved: Trial1.shpf.pdf", run.Output);
            Assert.StartsWith("SHPF", File.ReadAllText(Path.Combine(app, "S1", "Trial1.shpf")));
            // A name that ends in .pdf keeps it as typed.
            Assert.True(File.Exists(Path.Combine(app, "S1", "copy.pdf")));
            // Tilt is the only file opened after the saves, so this toast is expected from it.
            Assert.Contains("TOAST: File not available", run.Output);
        }

        [Fact]
        public void ExportWritesSpreadsheetWithTimeAndValueColumns()
        {
            string storage = NewTree(out string app);
            // Trial1 is written at a rate of 1926 in a folder of its own, so it is row 0 of X.
            string dir = Path.GetDirectoryName(Trial(Path.Combine(app, "X", "Trial1.shpf"), 1926));
            HostRun run = HostRun.StartOn(storage, null, Browser, ShowAll, "tap X", "tap more_button 0", "menu Export to spreadsheet",
                "type upload_filename out", "tap upload_upload_button", "wait 2", "show");

            Assert.Contains("#upload_progress_text \"Done\"", run.Output);
            Assert.Contains("#upload_cancel_button \"Dismiss\"", run.Output);
            using (var book = new XLWorkbook(Path.Combine(dir, "out.xlsx")))
            {
                IXLWorksheet sheet = book.Worksheet(1);
                // Each channel gets its own X[s] time column just before its values.
                Assert.Equal(new[] { "X[s]", "Sensor 1:EMG 1 RMS", "X[s]", "Sensor 2:EMG 1 RMS", "X[s]", "Activ5 Dynamometer:Force" },
                    Enumerable.Range(1, 6).Select(c => sheet.Cell(1, c).GetString()));
                // Row 1 holds the headers and frame i sits on row i + 2, so row 3 is frame 1 at
                // 1/1926 s and row 501 is frame 499 at 499/1926 s.
                Assert.Equal(1 / 1926.0, sheet.Cell(3, 1).GetDouble(), 9);
                Assert.Equal(499 / 1926.0, sheet.Cell(501, 1).GetDouble(), 9);
                // Row 5 is frame 3, where sensor 1 reads 0.001 times 3 = 0.003; column 6 on row
                // 501 is the force of frame 499, which equals its index.
                Assert.Equal(0.003, sheet.Cell(5, 2).GetDouble(), 6);
                Assert.Equal(499, sheet.Cell(501, 6).GetDouble());
                // With 500 frames, the data ends at row 501.
                Assert.True(sheet.Cell(502, 1).IsEmpty());
            }
        }

        [Fact]
        public void ExportRefusesOtherFilesAndCancelWritesNothing()
        {
            string storage = NewTree(out string app);
            string dir = Path.Combine(app, "S1");
            // Long enough that its export runs for seconds.
            Trial(Path.Combine(dir, "Long.shpf"), 100, 50000);
            // There are three tries. Report.pdf's menu must be refused. Trial1's dialog is closed
            // before uploading. Long's export is cancelled half a second after it starts, and is
            // then given four seconds in which it could finish.
            HostRun run = HostRun.StartOn(storage, null, Browser, ShowAll, "tap S1",
                "tap more_button " + Row(dir, "report.pdf"), "menu Export to spreadsheet",
                "tap more_button " + Row(dir, "Trial1.shpf"), "menu Export to spreadsheet", "tap upload_cancel_button", "show",
                "tap more_button " + Row(dir, "Long.shpf"), "menu Export to spreadsheet", "type upload_filename long",
                "tap upload_upload_button", "wait 0.5", "tap upload_cancel_button", "wait 4");

            Assert.Contains("TOAST: Only .shpf recordings can be exported", run.Output);
            Assert.DoesNotContain("[dialog]", Screens(run).Last());
            Assert.False(File.Exists(Path.Combine(dir, "Trial1.xlsx")));
            // Cancelled while it ran, the export writes nothing.
            Assert.False(File.Exists(Path.Combine(dir, "long.xlsx")));
        }

        [Fact]
        public void PackageSelectedRowsAndShareTheZip()
        {
            string storage = NewTree(out string app);
            string dir = Folder(app, "P", "a.shpf", "b.pdf");
            Folder(app, Path.Combine("P", "sub"), "c.shpf");
            // Long presses select a and sub; Share from b.pdf's row menu then packs all three
            // rows.
            HostRun run = HostRun.StartOn(storage, null, Browser, ShowAll, "tap P", "longtap a", "longtap sub",
                "tap more_button " + Row(dir, "b.pdf"), "menu Share", "wait 1", "show", "type upload_filename pack", "tap upload_upload_button");

            Assert.Contains("#upload_progress_text \"Ready\"", run.Output);
            Assert.Contains("INTENT: android.intent.action.CHOOSER android.intent.extra.INTENT=android.intent.action.SEND */* "
                + "android.intent.extra.STREAM=content://com.delsys.emggrip.fileprovider/external/Download/pack.zip", run.Output);
            // The zip lands in the parent of the app folder, named after what was typed.
            string download = Path.GetDirectoryName(app);
            Assert.False(File.Exists(Path.Combine(download, "data.zip")));
            using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(download, "pack.zip")))
            {
                // Entries keep their path from the shared folder down, so sub's file comes along
                // as P/sub/c.shpf.
                Assert.Equal(new[] { "P/a.shpf", "P/b.pdf", "P/sub/c.shpf" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n));
                using (var reader = new StreamReader(zip.GetEntry("P/sub/c.shpf").Open()))
                {
                    Assert.Equal("c.shpf", reader.ReadToEnd());
                }
            }
        }

        [Fact]
        public void ShareOfNothingIsRefused()
        {
            string storage = NewTree(out string app);
            Folder(app, "Void");
            // Void is empty, so sharing it from its own row menu selects no file.
            HostRun run = HostRun.StartOn(storage, null, Browser, ShowAll, "tap more_button " + Row(app, "Void"), "menu Share");

            Assert.Contains("TOAST: No files selected", run.Output);
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(app), "data.zip")));
        }
    }
}
