/*
 * Tests the sensor drawer and the dynamometers by running the app on a sensor description file
 * written to a fresh storage folder, whose path goes to the host as TRIGNO_SENSORS. Extra
 * KEY=VALUE strings, such as EVROREX_PRESENT, add host settings that turn on dynamometers. Every
 * run starts with a scan and a 2 second wait before the test's own commands, and the helpers
 * Screens, Icons, Checks and Grip read parts of the printed screens by splitting text. The last
 * test drives Activ5BleCallback and A5DeviceManager directly and waits on their events.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using NorroVia.TrignoEvent;
using NorroVia.Util;
using SYMELOR.Com.A5bluetoothlibrary;
using Xunit;

namespace NorroVia.Tests.App
{
    /// <summary>The sensor drawer and the grip dynamometers (J2-J7), and the Activ5 callbacks (J32).</summary>
    public class SensorTests
    {
        // Sensor 1 has no firmware string; sensor 2 drops out a second after it is selected.
        private const string Sensors = @"{ ""scanSeconds"": SCAN, ""sensors"": [
            { ""name"": ""Avanti A"", ""serialNumber"": ""00FF10"", ""firmware"": ""BLE 040.52 (MCU 2.1)"", ""sensorType"": ""16"", ""modes"": [ { ""name"": ""EMG RMS"" } ] },
            { ""name"": ""Old sensor"", ""serialNumber"": ""0003"", ""firmware"": """", ""sensorType"": ""14"", ""modes"": [ { ""name"": ""EMG RMS"" } ] },
            { ""name"": ""Duo B"", ""serialNumber"": ""0002C4D9"", ""firmware"": ""BLE 041.07 (MCU 2.3)"", ""sensorType"": ""27"", ""lostAfterSeconds"": 1,
              ""modes"": [ { ""name"": ""EMG RMS x2"", ""emg"": 2 } ] } ] }";

        /// <summary>
        /// SCAN in the description is replaced by the given seconds, so each test chooses how long
        /// the scan lasts.
        /// </summary>
        private static HostRun Run(string scanSeconds, string[] devices, params string[] commands)
        {
            return RunOn(Sensors.Replace("SCAN", scanSeconds), devices, commands);
        }

        private static HostRun RunOn(string sensors, string[] devices, params string[] commands)
        {
            // Each run gets new storage, so no selection, alias or settings file carries over
            // between tests.
            string storage = HostRun.NewStorage();
            string file = Path.Combine(storage, "sensors.json");
            File.WriteAllText(file, sensors);
            var settings = new Dictionary<string, string> { ["TRIGNO_SENSORS"] = file };
            // A later string with the same key overwrites an earlier value, TRIGNO_SENSORS
            // included.
            foreach (string device in devices)
            {
                string[] pair = device.Split('=');
                settings[pair[0]] = pair[1];
            }
            // The prefix waits 2 seconds: a 1.2 second scan has ended by then, but a 3 second scan
            // is still running.
            return HostRun.StartOn(storage, settings, new[] { "drawer open", "tap Scan", "wait 2" }.Concat(commands).ToArray());
        }

        private static HostRun Run(params string[] commands)
        {
            // Default: a 1.2 second scan and no extra devices.
            return Run("1.2", new string[0], commands);
        }

        // The screens printed by each show, in order.
        private static string[] Screens(HostRun run)
        {
            // Skip(1) drops the text before the first show, so index 0 is the first shown screen.
            return run.Output.Split("[MainActivity]").Skip(1).ToArray();
        }

        private static int Count(string text, string part)
        {
            // Splitting on a part gives one more piece than it has matches; for example "a,b,c"
            // split on "," gives 3 pieces, so the count is 2.
            return text.Split(part).Length - 1;
        }

        [Fact]
        public void ScanShowsTheScanningDialogThenTheSensors()
        {
            // With a 3 second scan, the first show (at about 2 s) still catches the scanning
            // dialog, and after 3 more seconds the list is shown.
            HostRun run = Run("3", new string[0], "show", "wait 3", "show");

            string[] screens = Screens(run);
            Assert.Contains("VideoView #sensor_identify_video_view", screens[0]);
            Assert.DoesNotContain("[dialog]", screens[1]);
            foreach (string row in new[] { "#trigmico (myologo)", "#sensor_name_text \"Avanti A\"", "#sensor_mode_text \"EMG\u00a0RMS\"",
                "#trigmico (icoem)", "#sensor_name_text \"Duo B\"", "#sensor_mode_text \"EMG\u00a0RMS\u00a0x2\"" })
            {
                Assert.Contains(row, screens[1]);
            }
            // All three rows are listed unselected, the one with an empty firmware string
            // included.
            Assert.Equal(3, Count(screens[1], "ImageView #check_img (graych)"));
            Assert.DoesNotContain("ERROR", run.Output);
        }

        [Fact]
        public void ScanDialogClosesWhenTheOnlySensorCompletesTheScan()
        {
            // One sensor and a 0.5 second scan: the dialog has closed by the first show, well
            // inside the 2 second prefix wait.
            HostRun run = RunOn(@"{ ""scanSeconds"": 0.5, ""sensors"": [ { ""name"": ""Single"", ""modes"": [ { ""name"": ""EMG RMS"" } ] } ] }",
                new string[0], "show");

            string screen = Screens(run)[0];
            Assert.Contains("#sensor_name_text \"Single\"", screen);
            Assert.DoesNotContain("[dialog]", screen);
        }

        [Fact]
        public void SelectingFollowsTheIconAndExpandingShowsTheButtons()
        {
            // Taps the first row's icon twice, to select and then deselect it, and expands row 1
            // by tapping its name.
            HostRun run = Run("show", "tap check_img 0", "show", "tap check_img 0", "tap sensor_name_text 1", "show");

            string[] screens = Screens(run);
            Assert.DoesNotContain("expanded_info_btn", screens[0]);
            Assert.Equal("(ch)", Icons(screens[1])[0]);
            Assert.Equal(new[] { "(graych)", "(graych)", "(graych)" }, Icons(screens[2]));
            // The expanded buttons appear after "Old sensor" and before "Duo B", that is, under
            // row 1.
            int expanded = screens[2].IndexOf("ImageButton #expanded_info_btn");
            Assert.True(expanded > screens[2].IndexOf("\"Old sensor\"") && expanded < screens[2].IndexOf("\"Duo B\""));
            Assert.Contains("ImageButton #expanded_identify_btn", screens[2]);
        }

        private static string[] Icons(string screen)
        {
            // Takes the last word of each check_img line, the icon in parentheses, in row order.
            return screen.Split('\n').Where(l => l.Contains("#check_img")).Select(l => l.Trim().Split(' ').Last()).ToArray();
        }

        [Fact]
        public void SelectionSurvivesTheDrawerAndTheDrawerRefusesWhileATaskRuns()
        {
            // Selects row 0 and starts a trial, then, while it runs, tries to scan, select, expand
            // and identify from the drawer.
            HostRun run = Run("tap check_img 0", "drawer close", "menu Unstructured mode", "tap imgbtn_play", "wait 0.5",
                "drawer open", "tap Scan", "tap check_img 1", "tap sensor_name_text 0", "tap expanded_identify_btn", "wait 1", "show");

            Assert.DoesNotContain("TOAST: Sensors are not ready", run.Output);
            // Exactly three of these drawer actions are refused with the same toast, and the other
            // two messages never appear.
            Assert.Equal(3, Count(run.Output, "TOAST: A task is running, stop it first"));
            Assert.DoesNotContain("TOAST: Sensors cannot be scanned now", run.Output);
            string screen = Screens(run).Last();
            Assert.DoesNotContain("[dialog]", screen);
            Assert.DoesNotContain("#trignoprogress", screen);
            Assert.Contains("Button #ScanButton \"Scan\"\n", screen);
            // Row 0 stays selected and the refused tap leaves row 1 unselected.
            Assert.Equal(new[] { "(ch)", "(graych)", "(graych)" }, Icons(screen));
        }

        [Fact]
        public void InfoShowsSerialTypeAndFirmwareOrSaysNotAvailable()
        {
            HostRun run = Run("tap sensor_name_text 0", "tap expanded_info_btn", "show", "button OK",
                "tap sensor_name_text 1", "tap expanded_info_btn 1", "show");

            string[] screens = Screens(run);
            Assert.Contains("[dialog] Sensor information", screens[0]);
            // The serial "00FF10" is shown as 65296, its value read as hexadecimal.
            Assert.Contains("TextView \"Serial number: 65296\"", screens[0]);
            Assert.Contains("TextView \"Sensor type: 16\"", screens[0]);
            // Only the version after "BLE" is taken from the firmware string.
            Assert.Contains("TextView \"Firmware: 040.52\"", screens[0]);
            // Row 1's empty firmware gives a toast instead of a dialog; it comes before the second
            // show, so it falls in screens[0].
            Assert.Contains("TOAST: Sensor information is not available", screens[0]);
            Assert.DoesNotContain("[dialog]", screens[1]);
        }

        [Fact]
        public void IdentifyRenamesTheSensorInTheListAndTheSettingsFile()
        {
            HostRun run = Run("tap sensor_name_text 1", "tap expanded_identify_btn", "show",
                "type aliasNameEditText Right APB", "tap cancelSettingButton", "wait 0.3", "show",
                "tap sensor_name_text 0", "tap check_img 2", "tap expanded_identify_btn 0", "wait 1.5", "show",
                "type aliasNameEditText Left FDI", "tap cancelSettingButton", "wait 0.3", "drawer close", "drawer open", "show");

            string[] screens = Screens(run);
            // Identify opens a dialog with a field for the alias.
            Assert.Contains("[dialog]", screens[0]);
            Assert.Contains("EditText #aliasNameEditText", screens[0]);
            Assert.DoesNotContain("[dialog]", screens[1]);
            // After the alias is typed and the dialog is closed with cancelSettingButton, the row
            // shows the alias in place of the sensor name.
            Assert.Contains("#sensor_name_text \"Right APB\"", screens[1]);
            Assert.DoesNotContain("\"Old sensor\"", screens[1]);
            // Renamed while Duo B dropped out and the list was rebuilt: the refreshed rows show both aliases.
            Assert.DoesNotContain("\"Duo B\"", screens[3]);
            Assert.Contains("#sensor_name_text \"Left FDI\"", screens[3]);
            Assert.Contains("#sensor_name_text \"Right APB\"", screens[3]);

            using JsonDocument settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(run.FilesDir, "EMGGripAppSetting.json")));
            // Sensors are stored as values of _SensorItemDictionary; Single fails unless exactly
            // one has SensorName "Old sensor".
            JsonElement saved = settings.RootElement.GetProperty("_SensorItemDictionary").EnumerateObject()
                .Select(p => p.Value).Single(s => s.GetProperty("SensorName").GetString() == "Old sensor");
            Assert.Equal("Right APB", saved.GetProperty("AliasName").GetString());
        }

        [Fact]
        public void LostSensorAndDroppedDynamometerAreToldAndLeaveTheLists()
        {
            // The dynamometer drops after 4.5 s, during the trial, and "Duo B" drops about a
            // second after it is selected.
            HostRun run = Run("1.2", new[] { "EVROREX_PRESENT=1", "EVROREX_DROP_AFTER=4.5" },
                "show", "tap check_img 0", "tap check_img 2", "wait 1.5", "show", "drawer close",
                "menu Unstructured mode", "tap imgbtn_play", "wait 2.5", "tap imgbtn_stop", "drawer open", "show");

            string[] screens = Screens(run);
            Assert.Contains("\"Duo B\"", screens[0]);
            Assert.Contains("#Sensor_Name \"Evrorex Dynamometer\"", screens[0]);
            // The sensor disconnect toast can land on either side of the second show, so both
            // screens are searched.
            Assert.Contains("TOAST: A sensor was disconnected", screens[0] + screens[1]);
            Assert.DoesNotContain("\"Duo B\"", screens[1]);
            Assert.Contains("\"Avanti A\"", screens[1]);
            Assert.Contains("TOAST: The dynamometer was disconnected", screens[1]);
            Assert.DoesNotContain("Evrorex Dynamometer", screens[2]);
            // The trial spanned the drop: its force column holds the readings, then no force.
            var recording = TrialTests.Read(Directory.GetFiles(run.AppFolder, "*.shpf", SearchOption.AllDirectories).Single());
            // The force channel is the last column.
            Assert.Equal("Evrorex Dynamometer:Force", recording.Names.Last());
            Assert.True(recording.Channels.Last().Max() > 0);
            // Force readings above zero come before the drop, and the last sample is 0 after it.
            Assert.Equal(0, recording.Channels.Last().Last());
        }

        [Fact]
        public void ScanConnectsTheActiv5IntoTheDynamometerList()
        {
            // ACTIV5_PRESENT adds a dynamometer, which the scan connects.
            HostRun run = Run("1.2", new[] { "ACTIV5_PRESENT=1" }, "show");

            string screen = Screens(run)[0];
            // It is the only dynamometer row.
            Assert.Equal(1, Count(screen, "#Sensor_Name"));
            Assert.Contains("#Sensor_Name \"ACTIV5-SIM\"", screen);
            Assert.Contains("#Status \"Connected\"", screen);
        }

        [Fact]
        public void TheCheckedDynamometerIsTheGripSource()
        {
            // Both dynamometers are present; trial 1 runs with the default choice, then
            // CheckButton 1 is tapped before trial 2.
            HostRun run = Run("1.2", new[] { "EVROREX_PRESENT=1", "ACTIV5_PRESENT=1" },
                "tap check_img 0", "show", "drawer close", "menu Unstructured mode", "tap imgbtn_play", "wait 1.5", "tap imgbtn_stop",
                "drawer open", "tap CheckButton 1", "show", "drawer close", "tap imgbtn_play", "wait 1.5", "tap imgbtn_stop", "show");

            string[] screens = Screens(run);
            // The (check) mark shows the grip source; after the tap the mark has moved to the
            // other row.
            Assert.Equal(new[] { "(Delete)", "(check)" }, Checks(screens[0]));
            Assert.Equal(new[] { "(check)", "(Delete)" }, Checks(screens[1]));
            // Evrorex reads about 25 kg, the Activ5 about 200: each trial's grip is the chosen one's.
            double[] grip = Grip(screens[2]);
            // Each trial's grip falls in the range of the dynamometer chosen for it.
            Assert.InRange(grip[0], 1, 30);
            Assert.InRange(grip[1], 150, 250);
        }

        private static string[] Checks(string screen)
        {
            // Takes the last word of each CheckButton line, its icon in parentheses, in row order.
            return screen.Split('\n').Where(l => l.Contains("#CheckButton")).Select(l => l.Trim().Split(' ').Last()).ToArray();
        }

        // The grip column of the trial table: the text after each trial number's cell.
        private static double[] Grip(string screen)
        {
            string[] lines = screen.Split('\n').Select(l => l.Trim()).ToArray();
            int header = System.Array.IndexOf(lines, "TextView \"Grip(kg)\"");
            // For trials 1 and 2, finds the trial's number cell after the Grip(kg) header and
            // parses the quoted text on the next line in the invariant culture; for example,
            // TextView "1" followed by TextView "24.8" gives 24.8.
            return new[] { 1, 2 }.Select(trial => double.Parse(lines[System.Array.IndexOf(lines, "TextView \"" + trial + "\"", header) + 1]
                .Split('"')[1], System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }

        [Fact]
        public void Activ5CallbacksCarryDeviceForceAndErrors()
        {
            // Each event appends its device or reading to a list or counts it; the lists are read
            // only after the waits below.
            var callback = new Activ5BleCallback();
            var found = new List<A5Device>();
            var connected = new List<A5Device>();
            var disconnected = new List<A5Device>();
            var forces = new List<Activ5DeviceEventArgs>();
            int errors = 0;
            var searched = new ManualResetEventSlim();
            var streaming = new ManualResetEventSlim();
            callback.mDeviceFound += (s, e) => found.Add(e.Device);
            callback.mSearchCompleted += (s, e) => searched.Set();
            callback.mDeviceConnected += (s, e) => connected.Add(e.Device);
            callback.mDeviceDisconnected += (s, e) => disconnected.Add(e.Device);
            callback.mOn133Error += (s, e) => errors++;
            callback.mDidReceiveIsometric += (s, e) =>
            {
                // The list is locked here and again where it is read below, and the third reading
                // sets streaming.
                lock (forces)
                {
                    forces.Add(e);
                    if (forces.Count == 3)
                    {
                        streaming.Set();
                    }
                }
            };

            // The callback is set before the scan, so the device-found and search-completed events
            // reach it.
            A5DeviceManager.Instance.SetCallback(callback);
            A5DeviceManager.Instance.ScanForDevices();
            // The search must complete within 5 seconds, and exactly one device must have been
            // found.
            Assert.True(searched.Wait(5000));
            A5Device device = Assert.Single(found);
            A5DeviceManager.Instance.Connect(null, device);
            // Waits until three force readings have arrived, then checks each one's device and
            // range.
            Assert.True(streaming.Wait(5000));
            Assert.Same(device, Assert.Single(connected));
            lock (forces)
            {
                Assert.All(forces.Take(3), f => Assert.Same(device, f.Device));
                Assert.All(forces.Take(3), f => Assert.InRange(f.ForceValue, 150, 250));
            }

            // The interface methods are called directly, as the library would call them, to check
            // that they raise the disconnect and error events.
            IA5BluetoothCallback library = callback;
            library.DeviceDisconnected(device);
            library.On133Error();
            Assert.Same(device, Assert.Single(disconnected));
            Assert.Equal(1, errors);
        }
    }
}
