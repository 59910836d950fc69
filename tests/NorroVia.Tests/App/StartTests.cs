/*
 * Runs the app through HostRun with scripted commands and checks its printed screens and files.
 * HostRun.NewStorage gives a new storage root, and a second start handed the same root finds the
 * files of the first. The tests cover three things: the home screen with its cards, drawer and
 * menu; a sensor alias written to the settings JSON and read back at the next start; and a
 * malformed settings file, which must print an error line and leave a crash log with the failing
 * reader in its stack.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace NorroVia.Tests.App
{
    public class StartTests
    {
        [Fact]
        public void StartShowsHomeDrawerAndMenu()
        {
            // The commands run in order, and each "show" prints the current screen. The output
            // therefore holds the home screen before the menu and drawer open and again after the
            // one-second wait.
            HostRun run = HostRun.StartOn(HostRun.NewStorage(), new Dictionary<string, string> { ["EVROREX_PRESENT"] = "1" }, "show", "menu", "drawer open", "wait 1", "show");

            Assert.StartsWith("ACTIVITY: MainActivity", run.Output);
            Assert.Contains("[MainActivity] Trigno Hand Performance Monitor", run.Output);
            foreach (string card in new[] { "GRIP SYNERGY", "HAND BALANCE", "COACTIVATION", "CUSTOMIZED" })
            {
                Assert.Contains("#primaryInformation \"" + card + "\"", run.Output);
            }
            foreach (string item in new[] { "MVC", "Reset trial settings", "File browser", "Unstructured mode", "Settings" })
            {
                // Each item is matched with two leading spaces and a trailing newline, so it must
                // stand as a whole menu line and not as part of a longer text.
                Assert.Contains("  " + item + "\n", run.Output);
            }
            Assert.Contains("Button #ScanButton \"Scan\"", run.Output);
            // The BLE dynamometer the activity connects at start is listed before any scan.
            Assert.Contains("#Sensor_Name \"Evrorex Dynamometer\"", run.Output);
            Assert.DoesNotContain("ERROR", run.Output);
        }

        [Fact]
        public void SettingsFileIsReadAtStart()
        {
            string storage = HostRun.NewStorage();
            // The first start sets an alias through the sensor's settings screen, which is what
            // writes the settings file checked below.
            HostRun first = HostRun.StartOn(storage, null, "drawer open", "tap Scan", "wait 3", "tap expanded_identify_btn", "tap sensor_name_text",
                "tap expanded_identify_btn", "type aliasNameEditText Left FDS", "tap cancelSettingButton");
            Assert.True(File.Exists(Path.Combine(first.FilesDir, "EMGGripAppSetting.json")));

            // This start shares the first one's storage root. It shows the restored alias, then
            // types an empty alias and shows the screen again.
            HostRun second = HostRun.StartOn(storage, null, "drawer open", "tap Scan", "wait 3", "show",
                "tap sensor_name_text", "tap expanded_identify_btn", "type aliasNameEditText", "tap cancelSettingButton", "wait 0.3", "show");
            // The text before the first activity tag becomes piece 0. So screens[1] is the first
            // "show" and screens[2] the one after the alias is cleared.
            string[] screens = second.Output.Split("[MainActivity]");
            Assert.Contains("#sensor_name_text \"Left FDS\"", screens[1]);
            // A cleared alias shows the sensor's name again.
            Assert.DoesNotContain("Left FDS", screens[2]);
        }

        [Fact]
        public void CrashIsLoggedToTheExceptionFile()
        {
            string storage = HostRun.NewStorage();
            string files = Path.Combine(storage, "data", "com.delsys.emggrip", "files");
            Directory.CreateDirectory(files);
            // The JSON is cut off in the middle of a token, so reading the settings at start
            // throws.
            File.WriteAllText(Path.Combine(files, "EMGGripAppSetting.json"), "{ \"IsSaveData\": tru");

            HostRun run = HostRun.StartOn(storage, null, "show");

            Assert.Contains("ERROR: Newtonsoft.Json.JsonReaderException", run.Output);
            // The crash log is written under the storage's external folder, not the app's files
            // folder made above.
            string log = File.ReadAllText(Path.Combine(storage, "external", "Exception", "HandPerformanceAppCrash.txt"));
            Assert.Contains("Error: Unhandled Exception", log);
            Assert.Contains("AppSettingReader.ReadSetting", log);
        }
    }
}
