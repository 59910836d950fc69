/*
 * Lists every .shpf recording in the folder named by the "directory" intent extra as rows of the
 * result table, one row per channel with its peak, mean and SD. Each file is loaded through
 * SummaryModel with the same fixed settings. Channels flagged as third party add their peak to a
 * list, and the grip fields are filled from that list only after every file has been read. A file
 * that fails to load gives a row of dashes and does not stop the loop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using VelleRel.TrignoSummary;

namespace NorroVia.TrignoActivity
{
    /// <summary>
    /// Summary of the recordings in the folder of the "directory" extra: peak, mean and SD of each
    /// channel of each recording, and the mean and SD of the trials' grip peaks.
    /// </summary>
    [Activity(Label = "@string/label_summary_report")]
    public class SummaryActivity : AppCompatActivity
    {
        /// <summary>
        /// Handed to each SummaryModel below. The grip figures then use only channels whose
        /// IsThirdPartyChannel is set.
        /// </summary>
        private static readonly List<string> DynamometerChannels = new List<string> { "Evrorex Dynamometer", "Activ5 Dynamometer" };
        private TableLayout mResultTable;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SummaryActivityLayout);
            SetTitle(Resource.String.label_summary_report);
            mResultTable = FindViewById<TableLayout>(Resource.Id.resulttable);

            string directory = Intent.GetStringExtra("directory");
            // A null or missing folder gives an empty list, because Directory.Exists is false for
            // both, so only the no-recordings row shows. The ordinal sort orders rows by character
            // code, so "_Trial10" comes before "_Trial2".
            List<string> files = Directory.Exists(directory)
                ? Directory.GetFiles(directory, "*.shpf").OrderBy(f => f, StringComparer.Ordinal).ToList()
                : new List<string>();
            // A null extra shows as an empty session name, and so does a path that ends in a
            // separator.
            FindViewById<TextView>(Resource.Id.SessionNameHolder).Text = Path.GetFileName(directory ?? string.Empty);
            if (files.Count == 0)
            {
                AddRow(GetString(Resource.String.summary_no_recordings));
                return;
            }

            string name = Path.GetFileNameWithoutExtension(files[0]);
            // The subject ID is the first file's name cut before its last "_Run", so
            // "S01_Run2_Trial1" gives "S01". Because the test is run > 0, a name with no "_Run",
            // or one that starts with it, is shown whole.
            int run = name.LastIndexOf("_Run", StringComparison.Ordinal);
            FindViewById<TextView>(Resource.Id.subjectID).Text = run > 0 ? name.Substring(0, run) : name;
            AddRow("Recording", "Channel", "Peak", "Mean", "SD");
            List<double> gripPeaks = new List<double>();
            foreach (string file in files)
            {
                string label = Path.GetFileNameWithoutExtension(file);
                // The label keeps the name from its last "_Trial" on, without the underscore, so
                // "S01_Run2_Trial3" gives "Trial3". A name with no "_Trial" is used whole.
                int trial = label.LastIndexOf("_Trial", StringComparison.Ordinal);
                label = trial >= 0 ? label.Substring(trial + 1) : label;
                try
                {
                    // Any exception thrown while building or reading the model falls to the catch
                    // below.
                    SummaryModel model = new SummaryModel(file, false, 1000, "RMS", TimeRangeType.Relative, DynamometerChannels);
                    // This is overwritten on each file that loads, so the date shown is that of
                    // the last recording that loaded.
                    FindViewById<TextView>(Resource.Id.date).Text = model.StartDateTime.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                    foreach (SummaryChannel channel in model.ChannelModelList)
                    {
                        AddRow(label, channel.ChannelName, Format(channel.PeakValue), Format(channel.MeanValue), Format(channel.StandardDeviation));
                        if (channel.IsThirdPartyChannel)
                        {
                            gripPeaks.Add(channel.PeakValue);
                        }
                    }
                }
                catch (Exception)
                {
                    // A trial stopped before its first sample leaves a recording without data.
                    AddRow(label, "-", "-", "-", "-");
                }
            }

            // The count checks are needed because Average throws on an empty sequence.
            double mean = gripPeaks.Count > 0 ? gripPeaks.Average() : 0;
            FindViewById<TextView>(Resource.Id.AvgGripValue).Text = gripPeaks.Count > 0 ? Format(mean) : "-";
            // This is the population SD, dividing by n rather than n−1. For peaks 2 and 4 the mean
            // is 3 and the SD is sqrt((1+1)/2) = "1.000".
            FindViewById<TextView>(Resource.Id.GripStd).Text = gripPeaks.Count > 0 ? Format(Math.Sqrt(gripPeaks.Average(p => (p - mean) * (p - mean)))) : "-";
        }

        private static string Format(double value)
        {
            // The invariant culture always uses "." as the decimal sign, and the value is rounded
            // to three places, so 1.23456 gives "1.235".
            return value.ToString("0.000", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Adds one TextView per cell, so a single-cell call makes a one-column message row.
        /// mResultTable must already be set.
        /// </summary>
        private void AddRow(params string[] cells)
        {
            TableRow row = new TableRow(this);
            foreach (string cell in cells)
            {
                row.AddView(new TextView(this) { Text = cell });
            }
            mResultTable.AddView(row);
        }
    }
}
