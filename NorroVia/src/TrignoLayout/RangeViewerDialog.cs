/*
 * Shows a dialog that reads a recording's channel list, groups the channels into one row of
 * buttons per sensor, and plots the selected group on a top chart linked to a date-time range
 * navigator. A worker task runs SlowMethod: Populate_channel fills ChannelList and ButtonText from
 * the file, each button gets its ButtonText key as its Id, and the first group is loaded into a
 * SummaryModel and drawn. A button tap maps its Id back through ButtonText, rebuilds the model for
 * that group and redraws the chart and the navigator. Both axes relabel times as spans since the
 * start-time offsets. Save writes the chart's drawing cache as a one-page PDF beside the data
 * file.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Pdf;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using VelleRel.TrignoSummary;
using NorroVia.TrignoGlobal;
using Shpf;
using Com.Syncfusion.Charts;
using Com.Syncfusion.Rangenavigator;
using Com.Syncfusion.Sfbusyindicator;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace NorroVia.TrignoLayout
{
    /// <summary>
    /// Dialog fragment built from a host activity and a data file path; views are looked up in
    /// OnCreateView, and loading starts in OnActivityCreated once the busy indicator exists.
    /// </summary>
    public class RangeViewerDialog : DialogFragment
    {
        /// <summary>
        /// Sensor name to its distinct captions, in the order first added. ACC, GYRO and MAG
        /// channels collapse to those names, and Pitch, Roll and Yaw to Orientation, so a sensor
        /// gets one button per caption. Its count sets each row's weight and its values the button
        /// total.
        /// </summary>
        private Dictionary<string, List<string>> ChannelList = new Dictionary<string, List<string>>();
        /// <summary>
        /// Maps a sequential key to "sensor:caption". A button's Id is the key of its own
        /// "sensor:caption", whatever order the header listed the channels in.
        /// </summary>
        private Dictionary<int, string> ButtonText = new Dictionary<int, string>();
        /// <summary>
        /// Host activity, used as the Context for every view built here and for RunOnUiThread calls
        /// from the worker task.
        /// </summary>
        private Activity mMainActivity;
        private string PACKAGE_NAME;
        private SfChart _ChartTop;
        private AvantiDateTimeRangeNavigator _AvantiRangeNavigator;
        /// <summary>
        /// Path of the recording; Populate_channel and every SummaryModel read it, and its folder
        /// and name give the PDF's default location and name.
        /// </summary>
        private string _DataFile;
        private LinearLayout mchannel_list_layout;
        private LinearLayout _RootLayout;
        /// <summary>
        /// The button currently highlighted; setFocus greys it and replaces it with the tapped
        /// button.
        /// </summary>
        private Button btn_unfocus;
        private LinearLayout _loading;
        Button _SaveButton;
        Button _CancelButton;
        /// <summary>
        /// The selected "sensor:caption" string, passed to SummaryModel and UpdateChart.
        /// </summary>
        private string groupType;
        /// <summary>
        /// Last window chosen on the navigator, set by Sfdtrv_RangeChanged.
        /// </summary>
        private Java.Util.Date _startdate;
        private Java.Util.Date _enddate;
        private DateTime _OffsetDateTime;
        private DateTime _OffsetDateTime_forRangeNavigator;
        /// <summary>
        /// Next key for ButtonText. It starts at 0 and rises by one for each new caption, so the
        /// first caption added gets key 0, which SlowMethod loads by default.
        /// </summary>
        private int tracker;
        /// <summary>
        /// Y-axis title, chosen from the caption in UpdateChart.
        /// </summary>
        private string units;
        private LinearLayout _pdfLayout;
        private SfBusyIndicator mbusyIndicator;
        /// <summary>
        /// Bitmap taken from the view's drawing cache by SavePdf.
        /// </summary>
        private Bitmap bitmap;

        public event EventHandler<OnRangeViewerSaveEventArgs> OnSaveRangeViewer;

        /// <summary>
        /// Only stores the activity and file path; nothing is read until OnActivityCreated starts
        /// the load.
        /// </summary>
        public RangeViewerDialog(Activity context, string filename)
        {
            mMainActivity = context;
            PACKAGE_NAME = mMainActivity.PackageName;
            _DataFile = filename;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var rootView = inflater.Inflate(Resource.Layout.activity_range_viewer, container, false);

            // Keeps the dialog at least half the display width, taken from the shared Singleton.
            rootView.SetMinimumWidth((int)(Singleton.Instance.DisplayWidth * 0.5));

            _loading = rootView.FindViewById<LinearLayout>(Resource.Id.loading);

            _SaveButton = rootView.FindViewById<Button>(Resource.Id.saveButton);
            _CancelButton = rootView.FindViewById<Button>(Resource.Id.cancelButton);
            _SaveButton.Click += _SaveButton_Click;
            _CancelButton.Click += _CancelButton_Click;

            _RootLayout = rootView.FindViewById<LinearLayout>(Resource.Id.RangeViewerRootLayout);
            // The top chart; it is also the view captured when saving to PDF.
            _ChartTop = rootView.FindViewById<SfChart>(Resource.Id.secondChart);
            _AvantiRangeNavigator = rootView.FindViewById<AvantiDateTimeRangeNavigator>(Resource.Id.sfdateTimeRangeNavigator);
            mchannel_list_layout = rootView.FindViewById<LinearLayout>(Resource.Id.channel_list_layout);

            return rootView;
        }

        /// <summary>
        /// Runs once the views from OnCreateView exist, so the busy indicator can be placed in the
        /// _loading holder.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            InitaliseBusyIndicator();
            DisplayBusyIndicator(true);

            // Reading the file and building the buttons runs off the UI thread, so every view
            // change inside must go through RunOnUiThread. The indicator is hidden once SlowMethod
            // returns or fails; a failure shows the file-not-available toast.
            Task.Run(() =>
            {
                try
                {
                    SlowMethod();
                }
                catch (Exception)
                {
                    // Catches anything SlowMethod throws, including a file Populate_channel cannot
                    // open or parse.
                    mMainActivity.RunOnUiThread(() => Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.TrignoToast_File_NA), ToastLength.Long).Show());
                }

                // Reached after both success and failure; DisplayBusyIndicator posts to the UI
                // thread itself.
                DisplayBusyIndicator(false);
            });
        }

        /// <summary>
        /// Builds the channel buttons on the worker thread, then loads the first group. Views are
        /// created here but attached only through RunOnUiThread, and Populate_channel must fill
        /// ButtonText before any button looks up its Id.
        /// </summary>
        private void SlowMethod()
        {
            Populate_channel();

            // Total buttons, one per distinct caption across all sensors; two sensors each with
            // EMG and ACC give 4.
            var max = ChannelList.Values.Sum(list => list.Count);

            var count = ChannelList.Count;
            var btn = new Button[max];
            int counter = 0;

            var subchild_params = new ViewGroup.MarginLayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
            subchild_params.SetMargins(5, 2, 5, 2);

            LinearLayout.LayoutParams lay2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            lay2.SetMargins(2, 2, 2, 0);
            // Each sensor row takes an equal share, 1/count; with three sensors each weight is
            // about 0.33.
            lay2.Weight = 1/(float)count;

            foreach (var item in ChannelList)
            {
                // One horizontal, edged row per sensor: a name label followed by that sensor's
                // buttons.
                LinearLayout tempLayout = new LinearLayout(mMainActivity)
                {
                    Orientation = Android.Widget.Orientation.Horizontal,
                    LayoutParameters = lay2,
                };
                tempLayout.SetBackgroundResource(Resource.Drawable.edge);

                LinearLayout textviewHolder = new LinearLayout(mMainActivity)
                {
                    Orientation = Android.Widget.Orientation.Horizontal,
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.MatchParent)
                };
                TextView sensorName = new TextView(mMainActivity)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent, 1)
                };
                // Shows the sensor name with a trailing colon; the length passed is the name plus
                // one, so the whole text is shown.
                sensorName.SetText((item.Key + ":").ToCharArray(), 0, item.Key.Length + 1);
                sensorName.SetTextSize(Android.Util.ComplexUnitType.Dip, 20);
                sensorName.SetTextColor(Color.Black);
                sensorName.Gravity = GravityFlags.Center;
                // The worker thread may not touch views, so each AddView is posted; posts from one
                // thread run in order, so the label precedes the buttons in the row.
                mMainActivity.RunOnUiThread(() => { textviewHolder.AddView(sensorName); });
                textviewHolder.SetGravity(GravityFlags.Center);

                mMainActivity.RunOnUiThread(() => { tempLayout.AddView(textviewHolder); });

                for (int j = 0; j < item.Value.Count; j++)
                {
                    string channel = item.Value[j];

                    //set button text
                    Button mbutton = new Button(mMainActivity);
                    // Long RMS captions get a line break after the eighth character to keep the
                    // button narrow; an 11-character caption shows as 8 characters, a newline,
                    // then 3. Only the shown text changes; the Id lookup uses the unchanged
                    // caption.
                    if (item.Value[j].IndexOf("RMS", StringComparison.OrdinalIgnoreCase) >= 0 && item.Value[j].Length > 10)
                    {
                        channel = channel.Insert(8, "\n");
                    }
                    mbutton.SetText(channel, TextView.BufferType.Normal);
                    mbutton.SetBackgroundColor(Color.Rgb(207, 207, 207));
                    mbutton.LayoutParameters = subchild_params;
                    mbutton.Gravity = GravityFlags.CenterVertical;
                    mbutton.SetPadding(2, 2, 2, 2);
                    // The Id doubles as the ButtonText key that ChangeGraph reads, so it is the
                    // key of this button's own "sensor:caption".
                    mbutton.Id = ButtonText.First(b => b.Value == item.Key + ":" + item.Value[j]).Key;

                    // The first button built is shown as selected and, below, becomes btn_unfocus.
                    if (counter == 0)
                    {
                        mbutton.SetTextColor(Color.Rgb(255, 255, 255));
                        mbutton.SetBackgroundColor(Color.Rgb(3, 106, 150));
                    }

                    // set button on click
                    mbutton.Click += (sender, e) =>
                    {
                        ChangeGraph(sender, e);
                    };
                    btn[counter] = mbutton;

                    mMainActivity.RunOnUiThread(() => { tempLayout.AddView(mbutton); });

                    counter++;
                }
                mMainActivity.RunOnUiThread(() => { mchannel_list_layout.AddView(tempLayout); });
            }

            // With no channels btn is empty, so this throws IndexOutOfRangeException, which the
            // worker's catch reports with the file-not-available toast.
            btn_unfocus = btn[0];
            // Key 0 is the first caption Populate_channel added, so that group loads first.
            groupType = ButtonText[0];

            // Loads the group's data from the file; IsReady below decides whether anything is
            // drawn.
            SummaryModel smm = new SummaryModel(_DataFile, false, 1000, ButtonText[0], TimeRangeType.Absolute);
            // The axis labels use the 12-hour "hh" format, so the offset is folded to 12-hour too.
            // For example, a start of 14:05:30 gives 02:05:30, and a label of 02:05:40 then shows
            // as 10 s; hour 0 reads 12.
            _OffsetDateTime = new DateTime(
                DateTime.Today.Year,
                DateTime.Today.Month,
                DateTime.Today.Day,
                (smm.StartDateTime.Hour + 11) % 12 + 1,
                smm.StartDateTime.Minute,
                smm.StartDateTime.Second);

            // Keeps the 24-hour start time. The navigator uses it when the start hour is after 12
            // or 0, and the folded offset (the same time) otherwise.
            _OffsetDateTime_forRangeNavigator = new DateTime(
    DateTime.Today.Year,
    DateTime.Today.Month,
    DateTime.Today.Day,
    smm.StartDateTime.Hour,
    smm.StartDateTime.Minute,
    smm.StartDateTime.Second);

            // For a start of 15:20:00 the hour is over 12, so the 24-hour 15:20:00 is used; for
            // 00:30:00 the 24-hour value is used instead of the folded 12:30:00; for 09:20:00 the
            // folded value, the same time, is used.
            _AvantiRangeNavigator.SetOffsetDateTime(smm.StartDateTime.Hour > 12 || smm.StartDateTime.Hour == 0 ? _OffsetDateTime_forRangeNavigator : _OffsetDateTime);

            // Chart and navigator change only on the UI thread; if the model is not ready neither
            // is touched.
            if (smm.IsReady)
            {
                mMainActivity.RunOnUiThread(() =>
                {
                    UpdateChart(_ChartTop, smm, Com.Syncfusion.Charts.Visibility.Visible, groupType);
                    UPdateRangeNavigator(_AvantiRangeNavigator, smm);
                });
            }
            else
            {
                mMainActivity.RunOnUiThread(() =>
                {
                    Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.TrignoToast_File_NA), ToastLength.Long).Show();
                });
            }
        }

        /// <summary>
        /// Changes the group type as required by the user
        /// Updates data accordingly and updates the chart as well
        /// </summary>
        private void ChangeGraph(object sender, EventArgs e)
        {
            // The Id set in SlowMethod is a ButtonText key, so it maps straight back to this
            // button's "sensor:caption".
            Button button = (Button)sender;
            int tag = button.Id;

            // Click handlers run on the UI thread, so this runs at once; setFocus also makes this
            // button the next one to grey.
            mMainActivity.RunOnUiThread(() =>
            {
                //set focus and unfocus
                setFocus(btn_unfocus, button);
            });

            groupType = ButtonText[tag];

            // Unlike the first load, this read of the file happens on the UI thread inside the
            // click handler.
            SummaryModel smm = new SummaryModel(_DataFile, false, 1000, groupType, TimeRangeType.Absolute);
            // Same 12-hour fold as in SlowMethod, recomputed because the new group's model
            // supplies its own start time.
            _OffsetDateTime = new DateTime(
                DateTime.Today.Year,
                DateTime.Today.Month,
                DateTime.Today.Day,
                (smm.StartDateTime.Hour + 11) % 12 + 1,
                smm.StartDateTime.Minute,
                smm.StartDateTime.Second);

            _OffsetDateTime_forRangeNavigator = new DateTime(
    DateTime.Today.Year,
    DateTime.Today.Month,
    DateTime.Today.Day,
    smm.StartDateTime.Hour,
    smm.StartDateTime.Minute,
    smm.StartDateTime.Second);

            _AvantiRangeNavigator.SetOffsetDateTime(smm.StartDateTime.Hour > 12 || smm.StartDateTime.Hour == 0 ? _OffsetDateTime_forRangeNavigator : _OffsetDateTime);

            if (smm.IsReady)
            {
                mMainActivity.RunOnUiThread(() =>
                {
                    UpdateChart(_ChartTop, smm, Com.Syncfusion.Charts.Visibility.Visible, groupType);
                    UPdateRangeNavigator(_AvantiRangeNavigator, smm);
                });
            }
            else
            {
                Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.TrignoToast_File_NA), ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Colours match those SlowMethod gives unselected and first-selected buttons. Tapping the
        /// already-selected button greys it and then recolours it, so it stays selected.
        /// </summary>
        private void setFocus(Button btn_unfocus, Button btn_focus)
        {
            //Unfocus the pervious focus
            btn_unfocus.SetTextColor(Color.Rgb(49, 50, 51));
            btn_unfocus.SetBackgroundColor(Color.Rgb(207, 207, 207));

            //Set focus on the touched button
            btn_focus.SetTextColor(Color.Rgb(255, 255, 255));
            btn_focus.SetBackgroundColor(Color.Rgb(3, 106, 150));

            // The field, not the parameter of the same name, is what changes.
            this.btn_unfocus = btn_focus;
        }

        /// <summary>
        /// Update the chart based on new modal and buttongroup selected
        /// </summary>
        /// <param name="chart">SFchart</param>
        /// <param name="model">summary model</param>
        /// <param name="axisVisibility">the visibility of the y axis and its grid lines</param>
        /// <param name="grouptype">Which button group the use has selected</param>
        private SfChart UpdateChart(SfChart chart, SummaryModel model, Com.Syncfusion.Charts.Visibility axisVisibility, string grouptype)
        {
            // Parse and remove name from group type
            string newType = Regex.Replace(grouptype, @"\s", "");
            // Whitespace is stripped first, so "Sensor 1: EMG 1" becomes "Sensor1:EMG1" and the
            // channel part is "EMG1"; a grouptype without a colon makes the index below throw.
            string[] captionParts = newType.Split(':');
            string channelPart = captionParts[1];
            // Checks run in order and the first match wins, so EMG and RMS both give millivolts,
            // and an Orientation caption from AddToDict reaches the ORIENTATION branch.
            if (channelPart.IndexOf("EMG", StringComparison.OrdinalIgnoreCase) >= 0 || channelPart.IndexOf("RMS", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                units = "mV";
            }
            else if (channelPart.IndexOf("ANALOG", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                units = "Hz";
            }
            else if (channelPart.IndexOf("ACC", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                units = "g";
            }
            else if (channelPart.IndexOf("GYRO", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                units = "°/s (degrees per second)";
            }
            else if (channelPart.IndexOf("MAG", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                units = "uT";
            }
            else if (channelPart.IndexOf("ROLL", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                units = "°/s (degrees per second)";
            }
            else if (channelPart.IndexOf("PITCH", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                units = "°/s (degrees per second)";
            }
            else if (channelPart.IndexOf("YAW", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                units = "°/s (degrees per second)";
            }
            else if (channelPart.IndexOf("ORIENTATION", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                units = "°/s (degrees per second)";
            }
            else if (channelPart.IndexOf("GripStrength", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // GripStrength takes its unit from the model's first channel.
                units = model.ChannelModelList[0].Units;
            }
            else
            {
                // Any other caption leaves the y-axis title empty.
                units = string.Empty;
            }

            // Clearing lets a repeated call on the same chart replace the old group's lines rather
            // than add to them.
            chart.Series.Clear();

            chart.Title.Text = model.SessionName;
            chart.Title.TextSize = 20;
            chart.Title.SetTextColor(Color.Black);
            chart.SetBackgroundColor(Color.White);
            chart.Legend.Visibility = Com.Syncfusion.Charts.Visibility.Visible;
            chart.Legend.DockPosition = Com.Syncfusion.Charts.ChartDock.Top;
            chart.Legend.ToggleSeriesVisibility = true;

            ChartZoomPanBehavior zoomPanBehavior = new ChartZoomPanBehavior();
            //Here we use Double Tap which resets the zoom level 
            zoomPanBehavior.ZoomMode = Com.Syncfusion.Charts.ZoomMode.XY;
            //It is enabled to do double tap action
            zoomPanBehavior.DoubleTapEnabled = true;

            zoomPanBehavior.MaximumZoomLevel = 8;
            zoomPanBehavior.SelectionZoomingEnabled = false;

            //Adding ZoomPanBehavior to the chart
            chart.Behaviors.Add(zoomPanBehavior);

            // Only Absolute and Relative set a new primary axis; for any other type the previous
            // axis stays.
            if (model.TimeType == TimeRangeType.Absolute)
            {
                DateTimeAxis xaxis = new DateTimeAxis();
                xaxis.Visibility = Com.Syncfusion.Charts.Visibility.Visible;
                // Labels are formatted hh:mm:ss, then DateTimeAxis_LabelCreated replaces each with
                // the span since _OffsetDateTime.
                xaxis.LabelStyle.LabelFormat = "hh:mm:ss";
                xaxis.LabelCreated += DateTimeAxis_LabelCreated;
                xaxis.ShowMajorGridLines = true;
                xaxis.Title.Text = "Time (Sec)";
                chart.PrimaryAxis = xaxis;
            }
            else if (model.TimeType == TimeRangeType.Relative)
            {
                NumericalAxis xaxis = new NumericalAxis();
                xaxis.Title.Text = "Time (Sec)";
                xaxis.Title.TextColor = Color.Black;
                chart.PrimaryAxis = xaxis;
            }

            NumericalAxis yaxis = new NumericalAxis();
            yaxis.Visibility = axisVisibility;
            // Grid lines follow the axis visibility; both callers in this class pass Visible.
            yaxis.ShowMajorGridLines = ((axisVisibility == Com.Syncfusion.Charts.Visibility.Visible) ? true : false);

            yaxis.Title.Text = units;
            chart.SecondaryAxis = yaxis;
            chart.SecondaryAxis.Title.MarginBottom = 0;
            chart.SecondaryAxis.Title.MarginTop = 0;
            chart.SecondaryAxis.Title.MarginLeft = 0;
            chart.SecondaryAxis.Title.MarginRight = 0;
            chart.PrimaryAxis.Title.MarginBottom = 0;
            chart.PrimaryAxis.Title.MarginTop = 0;

            // One fast line per channel in the model, bound to the XValue and YValue of each
            // DownSampleList item and named for the legend, whose toggle hides a series.
            for (int i = 0; i < (model.ChannelModelList.Count); i++)
            {
                FastLineSeries fastline = new FastLineSeries();
                fastline.ItemsSource = model.ChannelModelList[i].DownSampleList;
                fastline.XBindingPath = "XValue";
                fastline.YBindingPath = "YValue";
                fastline.Label = model.ChannelModelList[i].ChannelName;
                fastline.LegendIcon = ChartLegendIcon.Circle;
                fastline.StrokeWidth = 2;
                fastline.TooltipEnabled = true;
                chart.Series.Add(fastline);
            }

            return chart;
        }

        /// <summary>
        /// Sets the navigator's full range and its window to the model's start and end, so each
        /// group switch resets the selection to the whole recording, and gives it a faded preview
        /// of the same channels. Only the Absolute branch sets limits, tooltips and handlers.
        /// </summary>
        private void UPdateRangeNavigator(SfDateTimeRangeNavigator sfdtrv, SummaryModel model)
        {
            if (model.TimeType == TimeRangeType.Absolute)
            {
                sfdtrv.Minimum = model.StartDate;
                sfdtrv.Maximum = model.EndDate;
                sfdtrv.ViewRangeStart = model.StartDate;
                sfdtrv.ViewRangeEnd = model.EndDate;
                sfdtrv.TooltipFormat = "HH:mm:ss";
                sfdtrv.TooltipDisplayMode = Com.Syncfusion.Rangenavigator.TooltipDisplayMode.Label;
                sfdtrv.TooltipEnabled = true;
                // Removing before adding keeps a single subscription across repeated calls.
                sfdtrv.MinorScaleLabelsCreate -= Sfdtrv_MinorScaleLabelsCreate;
                sfdtrv.MinorScaleLabelsCreate += Sfdtrv_MinorScaleLabelsCreate;

                // A new preview chart is built on each call with hidden axes, so only the lines
                // show behind the selector.
                SfChart chartForRangeNavigator = new SfChart(mMainActivity);
                chartForRangeNavigator.PrimaryAxis = new DateTimeAxis()
                {
                    Visibility = Com.Syncfusion.Charts.Visibility.Hidden,
                    ShowMajorGridLines = false,
                };
                chartForRangeNavigator.SecondaryAxis = new NumericalAxis()
                {
                    Visibility = Com.Syncfusion.Charts.Visibility.Hidden,
                    ShowMajorGridLines = false,
                };

                for (int i = 0; i < (model.ChannelModelList.Count); i++)
                {
                    FastLineSeries fastline = new FastLineSeries();
                    fastline.ItemsSource = model.ChannelModelList[i].DownSampleList;
                    fastline.XBindingPath = "XValue";
                    fastline.YBindingPath = "YValue";
                    // Half alpha draws the preview lines faded.
                    fastline.Alpha = 0.5f;
                    chartForRangeNavigator.Series.Add(fastline);
                }

                sfdtrv.Content = chartForRangeNavigator;
                // Moving the navigator narrows the top chart's x-axis to the selected window. Each
                // handler is subscribed once, however often the channel is switched.
                sfdtrv.RangeChanged -= Sfdtrv_RangeChanged;
                sfdtrv.RangeChanged += Sfdtrv_RangeChanged;
            }
            else if (model.TimeType == TimeRangeType.Relative)
            {
                // The Relative branch only swaps in a numeric preview chart; limits, tooltips and
                // handlers keep their earlier values.
                SfChart chartForRangeNavigator = new SfChart(mMainActivity);
                chartForRangeNavigator.PrimaryAxis = new NumericalAxis()
                {
                    Visibility = Com.Syncfusion.Charts.Visibility.Hidden,
                    ShowMajorGridLines = false,
                };
                chartForRangeNavigator.SecondaryAxis = new NumericalAxis()
                {
                    Visibility = Com.Syncfusion.Charts.Visibility.Hidden,
                    ShowMajorGridLines = false,
                };

                for (int i = 0; i < (model.ChannelModelList.Count); i++)
                {
                    FastLineSeries fastline = new FastLineSeries();
                    fastline.ItemsSource = model.ChannelModelList[i].DownSampleList;
                    fastline.XBindingPath = "XValue";
                    fastline.YBindingPath = "YValue";
                    fastline.Alpha = 0.5f;
                    chartForRangeNavigator.Series.Add(fastline);
                }

                sfdtrv.Content = chartForRangeNavigator;
            }
        }

        /// <summary>
        /// Reads the header and the channel parameter list and records each channel through
        /// AddToDict. Each parameter name needs the form sensor:channel; a name with no colon makes
        /// chName[1] throw into the worker's catch, and text after a second colon is dropped.
        /// </summary>
        private void Populate_channel()
        {

            using FileStream _DataFileStream = new FileStream(_DataFile, FileMode.Open, FileAccess.Read);
            ShpfFile file = new ShpfFile();

            file.LoadShpfFile(_DataFileStream);
            ShpfHeader shpfHeader = file.ReadHeader();
            List<ShpfChannelParameter> shpfParamList = file.ReadParameterList();

            int paramListCountMax = shpfParamList.Count();
            for (int paramIdx = 0; paramIdx < paramListCountMax; paramIdx++)
            {
                string[] chName = shpfParamList[paramIdx].Name.Split(':');
                // Joining a one-element array returns that element, so "S1:EMG 1" gives sensor
                // "S1" and channel "EMG 1".
                string sensor_name = string.Join("", new string[] { chName[0], });
                string channel_name = string.Join("", new string[] { chName[1], });

                AddToDict(sensor_name, channel_name);
            }

            // An exception from the reader propagates to the worker task; the using closes the
            // stream on that path too.
            _DataFileStream.Close();


        }

        /// <summary>
        /// Turns a channel name into a caption and records it once per sensor and once in
        /// ButtonText. Checks run in order: ACC, GYRO and MAG first, then Pitch, Roll and Yaw all
        /// become Orientation, and anything else keeps its full name. ACC X, ACC Y and ACC Z on one
        /// sensor give one ACC entry and one button.
        /// </summary>
        private void AddToDict(string sensor_name, string channel_name)
        {
            string temp = string.Empty;

            if (channel_name.IndexOf("ACC", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                temp = "ACC";
            }
            else if (channel_name.IndexOf("GYRO", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                temp = "GYRO";
            }
            else if (channel_name.IndexOf("MAG", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                temp = "MAG";
            }
            else if (channel_name.IndexOf("Pitch", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                temp = "Orientation";
            }
            else if (channel_name.IndexOf("Roll", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                temp = "Orientation";
            }
            else if (channel_name.IndexOf("Yaw", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                temp = "Orientation";
            }
            else
            {
                temp = channel_name;
            }

            if (ChannelList.ContainsKey(sensor_name))
            {
                var tempList = ChannelList[sensor_name];
                // Duplicates are skipped, so the three axes of one kind add a single caption.
                if (!tempList.Contains(temp))
                {
                    tempList.Add(temp);
                }
                ChannelList[sensor_name] = tempList;
            }
            else
            {
                var tempList = new List<string>();
                tempList.Add(temp);
                ChannelList.Add(sensor_name, tempList);
            }

            // The full "sensor:caption" is the uniqueness test, so one caption on two sensors gets
            // two keys; tracker rises only when a key is added, keeping keys 0, 1, 2 without gaps.
            if (!ButtonText.ContainsValue(sensor_name + ":" + temp))
            {
                ButtonText.Add(tracker, sensor_name + ":" + temp);
                tracker++;
            }
        }

        /// <summary>
        /// Builds the indicator with the activity as context; it is called from OnActivityCreated,
        /// where the fragment is attached and GetString works.
        /// </summary>
        private void InitaliseBusyIndicator()
        {
            mbusyIndicator = new SfBusyIndicator(mMainActivity);
            mbusyIndicator.AnimationType = Com.Syncfusion.Sfbusyindicator.Enums.AnimationTypes.DoubleCircle;
            mbusyIndicator.SetBackgroundColor(Android.Graphics.Color.Transparent);
            mbusyIndicator.Title = GetString(Resource.String.spinner_default_text_SummaryModule);
            mbusyIndicator.TextColor = Android.Graphics.Color.ParseColor("#119e2c");
            mbusyIndicator.TextSize = 25;
            mbusyIndicator.ViewBoxHeight = 100;
            mbusyIndicator.ViewBoxWidth = 100;
        }

        /// <summary>
        /// Displays SFBusyindicator to display the data is loading
        /// </summary>
        /// <param name="show">bool to know whether to show or hide indicator</param>
        private void DisplayBusyIndicator(bool show)
        {
            // Showing clears the holder before adding, so the indicator is not added twice; hiding
            // also sets the holder to Gone, and showing does not set it back to Visible.
            if (show)
            {
                mMainActivity.RunOnUiThread(() =>
                {
                    mbusyIndicator.IsBusy = true;
                    _loading.RemoveAllViews();
                    _loading.AddView(mbusyIndicator);
                });
            }
            else
            {
                mMainActivity.RunOnUiThread(() =>
                {
                    mbusyIndicator.IsBusy = false;
                    _loading.RemoveAllViews();
                    _loading.Visibility = Android.Views.ViewStates.Gone;
                });
            }
        }

        //Axis LabelCreated Event
        private void DateTimeAxis_LabelCreated(object sender, ChartAxis.LabelCreatedEventArgs e)
        {
            // The label text is parsed back to a DateTime on today's date and replaced by its
            // TimeSpan from the folded offset; offset 02:05:30 and label 02:06:00 give 00:00:30.
            // If parsing fails, isdt stays DateTime.MinValue and the span is large and negative.
            DateTime isdt;
            DateTime.TryParse(e.AxisLabel.LabelContent.ToString(), out isdt);
            e.AxisLabel.LabelContent = isdt - _OffsetDateTime;
        }

        private void Sfdtrv_MinorScaleLabelsCreate(object sender, SfDateTimeRangeNavigator.MinorScaleLabelsCreateEventArgs e)
        {
            e.MinorScaleLabels.ForEach(t =>
            {
                // Labels already holding a TimeSpan are skipped, so a label converted on an
                // earlier pass is not converted again.
                if (t.LabelContent.GetType() != default(TimeSpan).GetType())  //check if its created. Date Time is its putting new label
                {
                    DateTime isdt;
                    // With offsets 14:05:30 and 02:05:30, a label at 14:06:00 uses the 24-hour
                    // offset and gives 00:00:30, and one at 02:06:00 uses the folded offset and
                    // also gives 00:00:30.
                    DateTime.TryParse(t.LabelContent.ToString(), out isdt);
                    // Picks the offset that matches how the label's hour reads, the 24-hour offset
                    // when the hour is after 12 or 0 and the folded offset otherwise.
                    t.LabelContent = isdt - (isdt.Hour > 12 || isdt.Hour == 0 ? _OffsetDateTime_forRangeNavigator : _OffsetDateTime);
                }
            });
        }

        /// <summary>
        /// Subscribed only in the Absolute branch, where UpdateChart gave _ChartTop a DateTimeAxis;
        /// the casts rely on that.
        /// </summary>
        private void Sfdtrv_RangeChanged(object sender, SfDateTimeRangeNavigator.RangeChangedEventArgs e)
        {
            ((DateTimeAxis)_ChartTop.PrimaryAxis).Minimum = e.ViewRangeStart;
            ((DateTimeAxis)_ChartTop.PrimaryAxis).Maximum = e.ViewRangeEnd;

            // Keeps the chosen window in the fields.
            _startdate = e.ViewRangeStart;
            _enddate = e.ViewRangeEnd;
        }

        private void _CancelButton_Click(object sender, EventArgs e)
        {
            // Closes the dialog without saving.
            Dismiss();
        }

        private void _SaveButton_Click(object sender, EventArgs e)
        {
            // Passes the top chart as the view to capture, so the PDF holds the chart without the
            // channel buttons.
            RenameDialog(mMainActivity, _DataFile, _ChartTop);
        }

        public void RenameDialog(Context context, string src, View rootView)
        {
            // Saves into the folder that holds src; a path with no '/' makes LastIndexOf return -1
            // and Substring throw.
            string filePath = src.Substring(0, src.LastIndexOf("/"));

            TextView title;
            LayoutInflater _inflater = LayoutInflater.From(mMainActivity);
            View customView = _inflater.Inflate(Resource.Layout.new_file, null, false);

            title = customView.FindViewById<TextView>(Resource.Id.textView1);
            var filename = customView.FindViewById<EditText>(Resource.Id.filename);
            var selectedInputSubSTring = src.Substring(src.LastIndexOf("/") + 1);
            // Drops the last five characters of the file name to make the hint and default name; a
            // name shorter than five characters makes Substring throw.
            var selectedInput = selectedInputSubSTring.Substring(0, (selectedInputSubSTring.Length - 5));
            filename.Hint = selectedInput;

            AlertDialog.Builder alertbuilder = new AlertDialog.Builder(mMainActivity);
            alertbuilder.SetView(customView);

            alertbuilder.SetTitle(GetString(Resource.String.prompt_SaveAsPDF));
            // With SetCancelable(false), only OK or Cancel closes the prompt.
            alertbuilder.SetCancelable(false).SetPositiveButton(GetString(Resource.String.button_ok_translate), (c, e) =>
            {
                var finalFile = filename.Text;

                // An empty entry falls back to the hint, the data file's own name.
                if (string.IsNullOrEmpty(filename.Text))
                {
                    finalFile = selectedInput;
                }

                // ".pdf" is appended unless the name already ends in ".pdf".
                if (!finalFile.EndsWith(".pdf"))
                {
                    finalFile += ".pdf";
                }

                // Both saving and dismissing happen in the OK handler, so the viewer closes after
                // any save attempt; SavePdf shows its own success or failure toast.
                SavePdf(rootView, filePath + "/" + finalFile);
                Dismiss();
            }).SetNegativeButton(GetString(Resource.String.button_cancel_translate), (c, e) =>
            {
                alertbuilder.Dispose();
            });
            AlertDialog dialog = alertbuilder.Create();
            dialog.Show();
        }

        /// <summary>
        /// Captures the view's drawing cache as a bitmap and writes it as a single page sized to
        /// the view, replacing any file already at the path.
        /// </summary>
        private void SavePdf(View view, string filePath)
        {
            try
            {
                view.DrawingCacheEnabled = true;

                view.BuildDrawingCache(true);

                if (bitmap != null)
                {
                    bitmap.Recycle();
                    bitmap = null;
                }

                bitmap = view.GetDrawingCache(true);

                PdfDocument document = new PdfDocument();
                // Page size equals the view's pixel width and height, so the bitmap drawn at 0,0
                // fills the page.
                PdfDocument.PageInfo pageInfo = new PdfDocument.PageInfo.Builder(view.Width, view.Height, 1).Create();
                PdfDocument.Page page = document.StartPage(pageInfo);
                page.Canvas.DrawBitmap(bitmap, 0, 0, null);
                document.FinishPage(page);

                using FileStream fileStream = new FileStream(filePath, System.IO.FileMode.Create);
                document.WriteTo(fileStream);
                fileStream.Flush();
                document.Close();

                // The toast names only the file, the part after the last '/'.
                Toast.MakeText(mMainActivity, GetString(Resource.String.toast_SuccessSavePDF) + " " + filePath.Substring(filePath.LastIndexOf("/") + 1), ToastLength.Long).Show();
            }
            catch (Exception)
            {
                // Any failure while capturing or writing ends here with the failure toast; nothing
                // is rethrown.
                Toast.MakeText(mMainActivity, GetString(Resource.String.toast_FailSavePDF), ToastLength.Long).Show();
            }

        }
    }
}
