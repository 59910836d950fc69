/*
 * Drives the app through HostRun with scripted user commands (drawer, tap, wait, show, menu, type,
 * check, button) and asserts on the printed screens, toasts and written files. Each "show" prints
 * a screen headed "[MainActivity]", so the tests split Output on that marker: index 0 is the text
 * before the first show and later indexes are the shown screens in order. Scripts are a shared
 * scan prefix followed by the test's own steps, and every test also checks that no "ERROR" was
 * printed. The last test instead runs HostSession in-process to reach calls that no command
 * triggers.
 */
using System;
using System.IO;
using System.Linq;
using AndroidHost;
using NorroVia.TrignoActivity;
using NorroVia.TrignoFragment;
using NorroVia.TrignoGlobal;
using Xunit;

namespace NorroVia.Tests.App
{
    public class ScreenTests
    {
        // The default base station: two Avanti sensors (one channel each) and a Duo (two).
        private static readonly string[] Scan = { "drawer open", "tap Scan", "wait 3" };
        /// <summary>
        /// Scans, then selects the first sensor row and the row at index 1 before closing the
        /// drawer, giving the two single-channel selections the preset tests need.
        /// </summary>
        private static readonly string[] TwoAvanti = Scan.Concat(new[] { "tap check_img", "tap check_img 1", "drawer close" }).ToArray();

        /// <summary>
        /// Returns a new array of start followed by commands and leaves start unchanged, so the
        /// shared static prefixes can be reused by every test.
        /// </summary>
        private static string[] With(string[] start, params string[] commands)
        {
            return start.Concat(commands).ToArray();
        }

        [Fact]
        public void PresetCardPlacesItsPairAndNamesTheChannels()
        {
            // The first show prints the placement screen for the GRIP SYNERGY preset, and after
            // fab the second show prints the structured trials screen.
            HostRun run = HostRun.Start(With(TwoAvanti, "tap GRIP SYNERGY", "show", "tap fab", "show"));

            // No warning toast appears, because exactly two channels are selected.
            Assert.DoesNotContain("TOAST", run.Output);
            // The preset puts both of its muscles on the right anterior view, each coloured Blue.
            Assert.Contains("BodyMapContainerLayout {Anterior Right: Flexor Digitorum Superficialis Blue, Flexor Carpi Radialis Blue}", run.Output);
            Assert.Contains("[MainActivity] Structured trials", run.Output);
            // The plot names each channel by sensor, muscle label and mode, and the closing brace
            // makes these the last two entries of the list.
            Assert.Contains("Trigno Avanti (14):rFDS EMG RMS 0, Trigno Avanti (14):rFCR EMG RMS 1}", run.Output);
            Assert.DoesNotContain("ERROR", run.Output);
        }

        [Fact]
        public void PresetCardsWarnUnlessTwoChannelsAreSelectedAndCustomizedNever()
        {
            // One row (one channel) is selected before the first preset, then the row at index 2
            // adds two more channels for three in all; a second preset warns again and CUSTOMIZED
            // must not warn.
            HostRun run = HostRun.Start(With(Scan, "tap check_img", "drawer close", "tap HAND BALANCE", "show", "back",
                "drawer open", "tap check_img 2", "drawer close", "tap COACTIVATION", "back", "tap CUSTOMIZED", "show"));

            // Only TOAST lines are kept, in order, so Equal checks both their number and their
            // order: the Less warning for one channel, then the More warning for three.
            string[] toasts = run.Lines.Where(l => l.StartsWith("TOAST")).ToArray();
            Assert.Equal(new[]
            {
                "TOAST: Warning: Less than 2 EMG channels detected - Exactly 2 EMG channels are needed to generate summary report",
                "TOAST: Warning: More than 2 EMG channels detected - Exactly 2 EMG channels are needed to generate summary report"
            }, toasts);
            // The warning does not stop the placement screen; one channel places no pair.
            Assert.Contains("Spinner #right_left_spinner <Right>", run.Output);
            // With fewer than two channels the preset places nothing, so the body map lists only
            // its Anterior view.
            Assert.Contains("BodyMapContainerLayout {Anterior}", run.Output);
            // The CUSTOMIZED screen lists the second channel of the two-channel sensor as "EMG RMS
            // 2.B".
            Assert.Contains("#primaryInformation \"EMG RMS 2.B\"", run.Output);
            Assert.DoesNotContain("ERROR", run.Output);
        }

        [Fact]
        public void CustomizedPlacementMapsChannelsToMusclesForTheChosenHand()
        {
            // Maps Flexor Carpi Ulnaris on the right, switches the hand spinner to index 1 and
            // shows; then maps channel 0 and channel 2.B for the left hand, shows, and moves on
            // with fab.
            HostRun run = HostRun.Start(With(Scan, "tap check_img", "tap check_img 2", "drawer close", "tap CUSTOMIZED",
                "tap Flexor Carpi Ulnaris", "tap Trigno Avanti (14)", "tap EMG RMS 0", "tap Flexor Carpi Ulnaris",
                "select right_left_spinner 1", "show",
                "tap Trigno Avanti (14)", "tap EMG RMS 0", "tap Flexor Digitorum Superficialis",
                "tap Trigno Avanti Duo (27)", "tap EMG RMS 2.B", "tap Extensor Digitorum", "show", "tap fab", "show"));

            // screens[1] follows the hand switch, screens[2] follows the left-hand mappings and
            // screens[3] is the trial screen; splitting on #muscle_grid_container keeps only the
            // text above the muscle grid, where channel labels are shown.
            string[] screens = run.Output.Split("[MainActivity]");
            // A change of hand discards the mapping made for the other hand.
            Assert.DoesNotContain("rFCU\"", screens[1].Split("#muscle_grid_container")[0]);
            Assert.Contains("BodyMapContainerLayout {Anterior}", screens[1]);
            // The left hand labels the same muscle with an l prefix.
            Assert.Contains("#secondaryInformation \"lFDS\"", screens[2].Split("#muscle_grid_container")[0]);
            Assert.Contains("BodyMapContainerLayout {Anterior Left: Flexor Digitorum Superficialis Blue}", screens[2]);
            Assert.Contains("BodyMapContainerLayout {Posterior Left: Extensor Digitorum Yellow}", screens[2]);
            Assert.StartsWith(" Structured trials", screens[3]);
            // The unmapped channel keeps its generic "EMG 1 RMS" name, while the two mapped
            // channels carry their left-hand labels.
            Assert.Contains("{Trigno Avanti Sensor: Trigno Avanti (14):lFDS EMG RMS 0, Trigno Avanti Duo (27):EMG 1 RMS, Trigno Avanti Duo (27):lED EMG RMS 2.B}", screens[3]);
            Assert.DoesNotContain("ERROR", run.Output);
        }

        [Fact]
        public void UnstructuredSessionRecordsEachTrialForTheSwitchedHand()
        {
            // Trial 1 runs before the hand switch is turned on and trial 2 after it; the final
            // wait gives the second stop time to finish before the last show.
            HostRun run = HostRun.Start(With(TwoAvanti, "menu Unstructured mode", "tap imgbtn_play", "wait 1", "show", "tap imgbtn_stop",
                "check sw_lr_switch on", "tap imgbtn_play", "wait 1", "tap imgbtn_stop", "wait 0.5", "show"));

            string[] screens = run.Output.Split("[MainActivity]");
            // While a trial records, the stop button is shown and the plot lists both selected
            // channels.
            Assert.Contains("ImageButton #imgbtn_stop", screens[1]);
            Assert.Contains("PlotViewWrapperContainer {Trigno Avanti Sensor: Trigno Avanti (14):EMG 1 RMS, Trigno Avanti (14):EMG 1 RMS}", screens[1]);
            // After two trials the counter reads 2 and only the play button is shown.
            Assert.Contains("#tv_trial_number \"2\"", screens[2]);
            Assert.Contains("ImageButton #imgbtn_play", screens[2]);
            Assert.DoesNotContain("#imgbtn_stop", screens[2]);
            // Recordings go under the app folder in DefaultSession/Subject_Run1 and are named by
            // trial number and hand: Left before the switch, Right after it.
            string session = Path.Combine(run.AppFolder, "DefaultSession", "Subject_Run1");
            Assert.True(File.Exists(Path.Combine(session, "Subject_Run1_Trial1_Left.shpf")));
            Assert.True(File.Exists(Path.Combine(session, "Subject_Run1_Trial2_Right.shpf")));
            Assert.DoesNotContain("ERROR", run.Output);
        }

        [Fact]
        public void MvcDialogKeepsEachSensorsTargetsAndSaveCloses()
        {
            // Sets value 0.5 and ratio 40, turns visibility on and toggles the speaker, shows the
            // dialog and saves; then it reopens the dialog to check the values were kept, saves
            // again and resets trial settings.
            HostRun run = HostRun.Start(With(TwoAvanti, "menu MVC", "type mvcValueEditText 0.5", "type mvcRatioEditText 40",
                "check swtVisibility on", "tap btn_speakeroff", "show", "tap saveSettingButton", "show", "menu MVC", "show",
                "tap saveSettingButton", "menu Reset trial settings", "show"));

            string[] screens = run.Output.Split("[MainActivity]");
            // Exact printed text of the first sensor's row, indentation included; after
            // btn_speakeroff is tapped the row shows btn_speakeron.
            string firstRow = "EditText #mvcValueEditText \"0.5\"\n        TextView \"Ratio (%)\"\n        EditText #mvcRatioEditText \"40\"\n"
                + "        Switch #swtVisibility [on]\n        ImageButton #btn_speakeron\n";
            Assert.Contains(firstRow, screens[1]);
            // Saving closes the dialog.
            Assert.DoesNotContain("[dialog]", screens[2]);
            Assert.Contains(firstRow, screens[3]);
            // The reopened dialog still lists the second sensor next to the kept first row, so
            // each sensor keeps its own targets.
            Assert.Contains("TextView #textview_sensorname \"Trigno Avanti Duo (27)\"", screens[3]);
            // Reset trial settings opens the screen titled "Trial settings".
            Assert.Contains("TextView \"Trial settings\"", screens[4]);
            Assert.DoesNotContain("ERROR", run.Output);
        }

        [Fact]
        public void MvcDialogIsRefusedWithoutSensorsAndDuringATrial()
        {
            // The first "menu MVC" comes before any scan, so no sensors are selected; the second
            // comes while a trial runs, and the final stop ends that trial.
            HostRun run = HostRun.Start(With(new[] { "menu MVC" }, With(TwoAvanti, "menu Unstructured mode", "tap imgbtn_play", "wait 0.5",
                "menu MVC", "show", "tap imgbtn_stop")));

            string[] toasts = run.Lines.Where(l => l.StartsWith("TOAST")).ToArray();
            // Both refusals appear in this order, one for each request.
            Assert.Equal(new[] { "TOAST: Scan and select sensors first", "TOAST: Stop the trial before changing MVC settings" }, toasts);
            // Neither refused request opens a dialog.
            Assert.DoesNotContain("[dialog]", run.Output);
            Assert.DoesNotContain("ERROR", run.Output);
        }

        [Fact]
        public void SettingsShowVersionsAndStorageAndTheSwitchUnnormalisesTheTrialPlot()
        {
            // Its own storage folder, so that the second run below starts on the same saved state.
            string storage = HostRun.NewStorage();
            // Null settings; the script turns normalising off, goes back and runs a CUSTOMIZED
            // trial through to its saved table.
            HostRun run = HostRun.StartOn(storage, null, With(TwoAvanti, "menu Settings", "show", "check switch_normalize off", "show", "back",
                "tap CUSTOMIZED", "tap fab", "tap pretrial_trigno_savebutton", "show"));

            string[] screens = run.Output.Split("[MainActivity]");
            // Splitting on the marker leaves a space before the screen title, hence the leading
            // space.
            Assert.StartsWith(" Settings\n", screens[1]);
            Assert.Contains("#text_app_version \"App Version: 1.0.0.0\"", screens[1]);
            Assert.Contains("#text_delsysAPI_version \"DelsysAPI Version: 1.0.0.0\"", screens[1]);
            // Free space and its unit depend on the machine, so only the format is matched.
            Assert.Matches("#text_storage \"[0-9.]+ [KMGT]?B Available\"", screens[1]);
            Assert.Contains("Switch #switch_normalize [on]\n            TextView #txt_normalize_status \"EMG shown as % of maximum\"", screens[1]);
            Assert.Contains("Switch #switch_normalize [off]\n            TextView #txt_normalize_status \"EMG shown in mV\"", screens[2]);
            // Unnormalised, the table gets a peak column for each channel.
            Assert.StartsWith(" Structured trials", screens[3]);
            // Two "EMG 1" peak columns sit between Trial and Grip(kg), one for each selected
            // channel.
            Assert.Contains("TextView \"Trial\"\n                  TextView \"EMG 1\"\n                  TextView \"EMG 1\"\n                  TextView \"Grip(kg)\"", screens[3]);
            Assert.DoesNotContain("ERROR", run.Output);

            // Leaving the app keeps the setting: the next start shows the switch off.
            HostRun again = HostRun.StartOn(storage, null, "menu Settings", "show");
            Assert.Contains("Switch #switch_normalize [off]", again.Output);
            // The setting is stored in EMGGripAppSetting.json under FilesDir.
            Assert.Contains("\"IsNormalizeEMGGraph\":false", File.ReadAllText(Path.Combine(again.FilesDir, "EMGGripAppSetting.json")));
        }

        [Fact]
        public void SettingsDeleteAndResetActOnlyWhenConfirmed()
        {
            // Builds the same script for either answer: normalising off, then clean-data and
            // clean-cache, each confirmed with the given button, then shows Settings and the
            // unstructured screen.
            string[] Confirm(string answer) => With(TwoAvanti, "menu Settings", "check switch_normalize off",
                "tap btn_reset_app_clean_data", "button " + answer, "tap btn_reset_app_clean_cache", "button " + answer, "show",
                "menu Unstructured mode", "show");
            string storage = HostRun.NewStorage();

            // On Cancel the app folder stays and normalising stays off, so the table keeps its
            // "EMG 1" peak column.
            HostRun no = HostRun.StartOn(storage, null, Confirm("Cancel"));
            Assert.True(Directory.Exists(no.AppFolder));
            Assert.Contains("TextView \"EMG 1\"", no.Output);

            // The same storage answered with Yes: the app folder is deleted.
            HostRun yes = HostRun.StartOn(storage, null, Confirm("Yes"));
            Assert.False(Directory.Exists(yes.AppFolder));
            // Reset turns normalising on again: the screen shows it and the table has no peak columns.
            Assert.Contains("Switch #switch_normalize [on]\n            TextView #txt_normalize_status \"EMG shown as % of maximum\"", yes.Output);
            // Grip(kg) comes right after Trial, so there are no peak columns.
            Assert.Contains("TextView \"Trial\"\n                  TextView \"Grip(kg)\"", yes.Output);
            Assert.DoesNotContain("ERROR", no.Output + yes.Output);
        }

        // Nothing a user does calls ShowPicker or opens CustomTimePickerDialog, so this test calls
        // them on the running app, in-process, and reads the screen the host prints.
        [Fact]
        public void TimePickersOpenOverTheApp()
        {
            // The host takes its storage folder from ANDROID_STORAGE; a fresh folder keeps this
            // run apart from the others.
            Environment.SetEnvironmentVariable("ANDROID_STORAGE", HostRun.NewStorage());
            var output = new StringWriter();
            // The current SynchronizationContext is saved and restored in finally, so whatever
            // context the session installs on this thread does not outlast the test.
            var saved = System.Threading.SynchronizationContext.Current;
            var host = new HostSession(output);
            try
            {
                host.Start();
                // After Start, Current is the main activity, which the fragment calls below need.
                var activity = (MainActivity)host.Current;
                activity.ShowMajorFragment(FragmentTag.UnstructuredBarPlotModeTag);
                // Settle lets the fragment transaction run before the fragment is looked up by its
                // tag.
                host.Settle();

                ((BaseRealTimeDataFragment)activity.FragmentManager.FindFragmentByTag(FragmentTag.UnstructuredBarPlotModeTag)).ShowPicker();
                // ShowPicker's dialog prints with Cancel and OK buttons; Cancel then closes it
                // before the second picker opens.
                host.Execute("show");
                Assert.Contains("[dialog]  [Cancel] [OK]", output.ToString());
                host.Execute("button Cancel");

                // Opened straight through a fragment transaction; Settle lets it show before the
                // screen is printed.
                new CustomTimePickerDialog(activity, "Trial duration").Show(activity.FragmentManager.BeginTransaction(), "picker");
                host.Settle();
                host.Execute("show");
                // The text after the first Cancel/OK dialog must hold another dialog, so the
                // second picker opened on its own.
                Assert.Contains("[dialog]", output.ToString().Split("[Cancel] [OK]")[1]);
                // The picker's layout holds an SfTimePicker inside plotFormat.
                Assert.Contains("FrameLayout #plotFormat\n    SfTimePicker", output.ToString());
                Assert.DoesNotContain("ERROR", output.ToString());
            }
            finally
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(saved);
            }
        }
    }
}
