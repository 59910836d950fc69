/*
 * Runs a live EMG bar-plot screen that pairs per-channel RMS bars with a grip-strength gauge and a
 * per-trial table of peak values. LockSensor forces EMG mode and vets the selected sensors.
 * ArmSensor then starts an open-ended run, GeneratePlotModel fills the plot, series and
 * dynamometer dictionaries, and AddPlotViewWrapper builds the views and table from them, so the
 * models must exist before the views are built. Incoming packets go through InvalidateFragment and
 * grip readings through UpdateDynamometerData. Both write peaks into the row for
 * CurrentTrialNumber, and BackupSummaryTableDict keeps the cell text so a rebuilt table shows it
 * again until ClearTable wipes it.
 */
using System.Diagnostics;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Com.Syncfusion.Charts;
using Com.Syncfusion.Gauges.SfCircularGauge;
using System;
using System.Linq;
using System.Collections.Generic;
using Com.Syncfusion.Gauges.SfCircularGauge.Enums;

using DelsysAPI;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Configurations.Component;
using DelsysAPI.Configurations.DataSource;
using DelsysAPI.Pipelines;
using DelsysAPI.Transforms;
using DelsysAPI.Utils;
using DelsysAPI.Utils.TrignoBt;

using DelsysPlot.AndroidPlot.Abstraction;
using DelsysPlot.AndroidPlot.Events;
using DelsysPlot.AndroidPlot.Global;
using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.PlotView;

using SYMELOR.Com.A5bluetoothlibrary;

using NorroVia.Util;
using NorroVia.TrignoActivity;
using NorroVia.TrignoSensor;
using NorroVia.TrignoEvent;
using NorroVia.ViewModel;

using Plugin.BLE.Abstractions.Contracts;

using Syncfusion.XlsIO;

using Com.Syncfusion.Charts.Enums;

using LineSeries = DelsysPlot.AndroidPlot.Model.LineSeries;

namespace NorroVia.TrignoFragment
{
    /// <summary>
    /// Fragment for the unstructured bar mode: EMG RMS channels drawn as bars, with a companion
    /// max-value series per channel when not normalized, plus one dynamometer gauge and a summary
    /// table with one row per trial.
    /// </summary>
    public class UnstructuredBarPlotFragment : BaseRealTimeDataFragment
    {
        //Private Data
        Android.Widget.RelativeLayout mPlotViewWrapperContainerLayout;
        Android.Widget.LinearLayout mDynamometerPlotViewContainer;
        Android.Widget.RelativeLayout rootlayout;
        Dictionary<Guid, SfChart> mRealTimeSfChartDict;

        /// <summary>
        /// Created only in CreateCircularGauge and written by UpdateDynamometerData, so they stay
        /// null until a dynamometer gauge has been built; grip data arriving before that has no
        /// pointer to move.
        /// </summary>
        RangePointer rangePointer;
        MarkerPointer markerPointer;
        NeedlePointer needlePointer;

        int counter;
        PlotterTheme mtheme;


        /// <summary>
        /// Rebuilt on each AddPlotViewWrapper call; InvalidateFragment and the axis-change handler
        /// both redraw through it, so neither may run before the first build.
        /// </summary>
        PlotViewWrapperContainer mPlotViewWrapperContainer;
        #region //UI
        Android.Widget.TextView mTrialNumberText;

        Android.Widget.LinearLayout mTableLayoutContainer;
        private List<Color> _ColorSet = new ChartColorModel(ChartColorPalette.Material).GetColors(ChartColorPalette.Material);
        #endregion
        #region //Table Setup
        /// <summary>
        /// Maps "&lt;max-value series key&gt;_trial_&lt;n&gt;" to the EMG cell TextView for that
        /// series and trial; rebuilt by GetTableView and read by UpdateTable.
        /// </summary>
        Dictionary<string, Android.Widget.TextView> EMGsummaryTableTextViewDict = new Dictionary<string, Android.Widget.TextView>();
        /// <summary>
        /// Maps "&lt;dynamometer series key&gt;_trial_&lt;n&gt;" (or a random Guid string when
        /// there is not exactly one dynamometer series) to the grip cell of each trial row.
        /// </summary>
        Dictionary<string, Android.Widget.TextView> JamarsummaryTableTextViewDict = new Dictionary<string, Android.Widget.TextView>();
        #endregion

        //Toggle Switch
        Android.Widget.Switch mLeftRightSwitch;
        Android.Widget.TextView mLeftTextView;
        Android.Widget.TextView mRightTextView;

        //Evrorex Summary Table
        Android.Widget.TextView row1value1;//Evrorex
        Android.Widget.TextView row1value2;
        Android.Widget.TextView row1value3;
        Android.Widget.TextView row1value4;
        Android.Widget.TextView row1value5;

        Android.Widget.TextView row2value1;
        Android.Widget.TextView row2value2;
        Android.Widget.TextView row2value3;
        Android.Widget.TextView row2value4;
        Android.Widget.TextView row2value5;

        Android.Widget.TextView row3value1;
        Android.Widget.TextView row3value2;
        Android.Widget.TextView row3value3;
        Android.Widget.TextView row3value4;
        Android.Widget.TextView row3value5;

        Android.Widget.TextView row4value1;
        Android.Widget.TextView row4value2;
        Android.Widget.TextView row4value3;
        Android.Widget.TextView row4value4;
        Android.Widget.TextView row4value5;

        //Trial Setting Button
        Android.Widget.Button mMinusButton;
        Android.Widget.Button mPlusButton;

        /// <summary>
        /// Cell text that outlives table rebuilds, keyed by "&lt;SeriesTag&gt;_trial_&lt;n&gt;" for
        /// EMG cells and "Evrorex Dynamometer_trial_&lt;n&gt;" for grip cells whatever the device;
        /// GetTableView seeds "0" entries and restores from it, UpdateTable overwrites existing
        /// entries, ClearTable empties it.
        /// </summary>
        Dictionary<string, string> BackupSummaryTableDict = new Dictionary<string, string>();



        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;

        public event EventHandler TrialsComplete;

        /// <summary>
        /// Picks the table row that UpdateTable writes to, and is shown in the trial-number text
        /// view.
        /// </summary>
        public override int CurrentTrialNumber { get; set; }

        public override string MajorFragmentTag => base.Tag;

        /// <summary>
        /// Set in OnAttach; every view factory, UI-thread post and table build here uses it as the
        /// context.
        /// </summary>
        protected override TopActivity mActivity { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // The direct cast throws if the host is not a TopActivity, so this fragment can only
            // be attached to that activity type.
            mActivity = (TopActivity)context;
            PACKAGE_NAME = mActivity.PackageName;
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_unstructured_bar, container, false);
            mPlotViewWrapperContainerLayout = view.FindViewById<Android.Widget.RelativeLayout>(Resource.Id.plotview_containter);
            mDynamometerPlotViewContainer = view.FindViewById<Android.Widget.LinearLayout>(Resource.Id.circle_gauge_container);
            rootlayout = view.FindViewById<Android.Widget.RelativeLayout>(Resource.Id.root_layout);

            mPlayButton = view.FindViewById<Android.Widget.ImageButton>(Resource.Id.imgbtn_play);
            mStopButton = view.FindViewById<Android.Widget.ImageButton>(Resource.Id.imgbtn_stop);
            mPlayButton.Click += PlayButtonClicked;
            // Play and stop share one handler, so the inherited PlayButtonClicked has to tell the
            // two buttons apart or toggle state itself.
            mStopButton.Click += PlayButtonClicked;

            mMinusButton = view.FindViewById<Android.Widget.Button>(Resource.Id.btn_minus);
            // The "1" and "-1" tags are the values UpdateTrialNumber compares against to decide
            // whether to add or remove a trial.
            mMinusButton.Tag = "-1";

            mPlusButton = view.FindViewById<Android.Widget.Button>(Resource.Id.btn_plus);
            mPlusButton.Tag = "1";

            // The trial count cannot be changed from this screen, so both stepper buttons stay
            // hidden.
            mMinusButton.Visibility = Android.Views.ViewStates.Invisible;
            mPlusButton.Visibility = Android.Views.ViewStates.Invisible;

            mTrialNumberText = view.FindViewById<Android.Widget.TextView>(Resource.Id.tv_trial_number);
            mTrialNumberText.Text = CurrentTrialNumber.ToString();

            mTableLayoutContainer = view.FindViewById<Android.Widget.LinearLayout>(Resource.Id.tablelayout_container);

            //Switch button
            mLeftRightSwitch = view.FindViewById<Android.Widget.Switch>(Resource.Id.sw_lr_switch);
            mLeftTextView = view.FindViewById<Android.Widget.TextView>(Resource.Id.tv_left_text);
            mRightTextView = view.FindViewById<Android.Widget.TextView>(Resource.Id.tv_right_text);
            mLeftRightSwitch.CheckedChange += MLeftRightSwitch_CheckedChange;
            // Setting Checked to false does not raise CheckedChange when the switch is already
            // off, so the highlight and the Left hand position are applied explicitly on the next
            // two lines.
            mLeftRightSwitch.Checked = false;
            setFocus(mRightTextView, mLeftTextView);
            TrignoGlobal.Singleton.Instance.HandPosition = EvrorexHandPosition.Position.Left;

            //Evrorex summary table
            row1value1 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell1_1);
            row1value2 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell1_2);
            row1value3 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell1_3);
            row1value4 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell1_4);
            row1value5 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell1_5);

            row2value1 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell2_1);
            row2value2 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell2_2);
            row2value3 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell2_3);
            row2value4 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell2_4);
            row2value5 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell2_5);

            row3value1 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell3_1);
            row3value2 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell3_2);
            row3value3 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell3_3);
            row3value4 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell3_4);
            row3value5 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell3_5);

            row4value1 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell4_1);
            row4value2 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell4_2);
            row4value3 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell4_3);
            row4value4 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell4_4);
            row4value5 = view.FindViewById<Android.Widget.TextView>(Resource.Id.cell4_5);

            // Runs only after every view reference above has been found, because the inherited
            // refresh may touch them.
            SelfCheck();
            UpdateUI();
            return view;
        }


        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);
            if (hidden)
            {
                HideFragment?.Invoke(this, new OnHideFragmentEventArgs(this));
            }
            else
            {
                // Refreshes state each time the fragment is shown again, so settings changed while
                // it was hidden are picked up; hiding only raises the event.
                ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
                SelfCheck();
                UpdateUI();
            }
        }
        #region //Override Base method
        /// <summary>
        /// No timer display in this mode, so both timer hooks are left empty.
        /// </summary>
        protected override void TimerElapsed()
        {
        }
        protected override void ResetTimerUI()
        {

        }
        #endregion
        #region //Private Functions
        /// <summary>
        /// Refreshes only the trial-number text, without the full UpdateUI pass.
        /// </summary>
        private void QuickUIUpdate()
        {
            mTrialNumberText.Text = CurrentTrialNumber.ToString();
        }

        #endregion
        /// <summary>
        /// Forces EMG mode and applies each selected sensor's stored sample mode and GPIO. Returns
        /// null when any selected sensor has no configuration, is missing from the sensor list or
        /// its first channel is not EMG, so the caller can refuse to arm.
        /// </summary>
        protected override BTDsConfig LockSensor()
        {
            //EMG Data Pipeline

            Console.WriteLine("Lock Sensor");

            // A fresh configuration object replaces the manager's existing one on every lock, so
            // any earlier non-EMG setting is discarded.
            PipelineController.Instance.PipelineIds[0].TrignoBtManager.Configuration = new TrignoBTConfig
            {
                EOS = EmgOrSimulate.Emg
            };

            // NumberOfSensors counts every component known to the manager, selected or not.
            BTDsConfig config = new BTDsConfig
            {
                NumberOfSensors = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count
            };
            foreach (var somecomp in PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected))
            {
                SensorItem compItem = TrignoGlobal.Singleton.Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(somecomp.Id));
                // The lookup returns null for a sensor missing from SensorList; such a sensor, like
                // one with no configuration, is not locked.
                if (compItem == null || somecomp.SensorConfiguration == null)
                    return null;
                // The stored sample mode is applied before the channel-type check below, so the
                // check sees the type under the chosen mode.
                somecomp.SensorConfiguration.SelectSampleMode(compItem.SensorMode);
                somecomp.SensorConfiguration.SetGPIO(compItem.SensorGPIO);

                // Only channel 0 is checked; a selected sensor whose first channel is not EMG
                // stops the lock at that point.
                if (somecomp.SensorConfiguration.GetChanOperationTypeEnum(0) != BTCompConfig.OperationType.Emg)
                    return null;
            }
            return config;
        }

        protected override void ArmSensor(BTDsConfig config)
        {
            // The base arm runs first; the run time is then raised to the largest double, so no
            // finite run length is set.
            base.ArmSensor(config);
            //Configure Pipeline RunTime

            PipelineController.Instance.PipelineIds[0].RunTime = Double.MaxValue;
        }

        protected override void GeneratePlotModel()
        {
            // Base setup runs before any model is added here; the trial number text is refreshed
            // in the same pass.
            base.GeneratePlotModel();
            QuickUIUpdate();

            //Create Bar Chart

            ChartType chartType = ChartType.BarChart;
            int numberofEMG = 0;
            // With no selected sensors, a single empty "No Sensor" model is registered and the
            // method returns before any series or dynamometer model is built.
            if (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected).ToList().Count == 0)
            {
                PlotModel tmpPlotModel = new PlotModel(Guid.NewGuid(),Guid.NewGuid(),DataFormat.Float,"No Sensor",chartType,false);
                mPlotModelDictionary.Add(tmpPlotModel.ID, tmpPlotModel);
                return;
            }

            Dictionary<TrignoChannelTypes, List<TrignoChannel>> channelGroups = mActivity.mOuputChannelDict.Values.GroupBy(r => r.Type).ToDictionary(t => t.Key, t => t.ToList());

            List<TrignoChannel> rmsChannels = mActivity.mOuputChannelDict.Values.Where(r => r.Type == TrignoChannelTypes.RMS).ToList();
            // Channels are ordered by their parent sensor's SensorIndex so bars appear in sensor
            // order; First throws if a channel's parent is missing from SensorList.
            List<TrignoChannel> rmsChannelsOrdered = rmsChannels.OrderBy(x => TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(x.ParentGuid)).SensorIndex).ToList(); 


            // Selected sensors that produced no RMS output channel also get an empty placeholder
            // model, again skipping the dynamometer setup.
            if (rmsChannels.Count == 0)
            {
                PlotModel tmpPlotModel = new PlotModel(Guid.NewGuid(), Guid.NewGuid(), DataFormat.Float, "Trigno Avanti Sensor", chartType, false);
                mPlotModelDictionary.Add(tmpPlotModel.ID, tmpPlotModel);
                return;
            }
            DataFormat formatType = DataFormat.EmgRmsV;

            //Get the Maximum Channel Max
            double maxChannelMax = rmsChannels.Select(x => x.MaxValue).Max();

            // In normalized mode values are plotted as a percentage, so the shared EMG_mV type's
            // normalized axis is fixed to 0–100; this is a setting on a shared type, not only on
            // this model.
            if (isNormalizeEMGGraph)
            {
                formatType = DataFormat.EmgMillimetersVoltage;

                SensorDataType.EMG_mV.Normalized_Y_Max = 100;
                SensorDataType.EMG_mV.Normalized_Y_Min = 0;

                

            }
            else
            {
                formatType = DataFormat.EmgRmsmV;
            }

            PlotModel emgPlotModel = new PlotModel(Guid.NewGuid(), Guid.NewGuid(), formatType, "Trigno Avanti Sensor", chartType,true);
            // Removing before adding keeps exactly one subscription of the ratio handler on the
            // model.
            emgPlotModel.OnTargetRatioChange -= TmpPlotModel_OnTargetRatioChange;
            emgPlotModel.OnTargetRatioChange += TmpPlotModel_OnTargetRatioChange;

            foreach (TrignoChannel channelItem in rmsChannelsOrdered)
            {
                SensorItem parentSensorItem = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(channelItem.ParentGuid));

                // Main data series per RMS channel: the target value is 100 when normalized,
                // otherwise the sensor's TargetMVC, and the series is keyed by the channel Guid so
                // incoming packet Ids match it.
                mDataLineDictionary.Add(channelItem.ChannelGuid, new LineSeries(channelItem.ChannelGuid, parentSensorItem.SensorID, channelItem.ChannelName ,channelItem.ParentName, Convert.ToSingle(channelItem.Frequency), parentSensorItem.IsTarget, isNormalizeEMGGraph ? 100.0f : Convert.ToSingle(parentSensorItem.TargetMVC), parentSensorItem.MVCRatio, 1000.0f, false, false, channelItem.ChannelIndex));
                emgPlotModel.AddSeries(channelItem.ChannelGuid, mDataLineDictionary[channelItem.ChannelGuid]);
                numberofEMG++;

                // Only in non-normalized mode does each channel get a second series flagged as a
                // max-value series (the true argument); in normalized mode the table therefore has
                // no EMG columns.
                if (!isNormalizeEMGGraph)
                {
                    Guid seriesGuid = Guid.NewGuid();
                    mDataLineDictionary.Add(seriesGuid, new LineSeries(seriesGuid, parentSensorItem.SensorID, channelItem.ChannelName, channelItem.ParentName, Convert.ToSingle(channelItem.Frequency), parentSensorItem.IsTarget, Convert.ToSingle(parentSensorItem.TargetMVC), parentSensorItem.MVCRatio, 1000.0f, true, false, channelItem.ChannelIndex));
                    emgPlotModel.AddSeries(mDataLineDictionary[seriesGuid].SeriesKey, mDataLineDictionary[seriesGuid]);
                    // Links channel Guid to its max-value series key; InvalidateFragment uses this
                    // to find where to push each channel's peak.
                    mMaxValueSeriesDictionary.Add(channelItem.ChannelGuid, mDataLineDictionary[seriesGuid].SeriesKey);

                }
            }


            mPlotModelDictionary.Add(emgPlotModel.ID, emgPlotModel);


            // Only one dynamometer model is built. The Evrorex device is used when selected,
            // otherwise Activ5. GetTableView relies on there being exactly one series to key the
            // grip column.
            if (TrignoGlobal.Singleton.Instance.ThirdPartyBLEDevice != null && TrignoGlobal.Singleton.Instance.IsEvrorexSelected)
            {
                BarPlotViewModel tmpDyn = new BarPlotViewModel(Guid.NewGuid(), "Dynamometer", 0, 70.0f,1,false);
                tmpDyn.YaxisTitle = "Grip Strength (KG)";
                IDevice bleDevice = TrignoGlobal.Singleton.Instance.ThirdPartyBLEDevice;
                Guid seriesGuid = Guid.NewGuid();
                BarPlotChannel tmpDynSeries = new BarPlotChannel(seriesGuid, bleDevice.Id, "Evrorex Dynamometer", 333.33, 1, 2);

                mDynamometerLineDictionary.Add(seriesGuid, tmpDynSeries);
                tmpDyn.AddSeries(seriesGuid, tmpDynSeries);
                mDynamometerPlotModelDict.Add(tmpDyn.ID, tmpDyn);
            }
            else if (TrignoGlobal.Singleton.Instance.Activ5Device != null && !TrignoGlobal.Singleton.Instance.IsEvrorexSelected)
            {
                A5Device activ5Device = TrignoGlobal.Singleton.Instance.Activ5Device;
                BarPlotViewModel tmpDyn = new BarPlotViewModel(Guid.NewGuid(), "Dynamometer", 0, 100, 1,false);
                tmpDyn.YaxisTitle = "Grip Strength (KG)";
                Guid seriesGuid = Guid.NewGuid();
                Guid seriesTarget = Guid.NewGuid();
                // Unlike the Evrorex branch, the Activ5 series has no BLE device Id to use, so a
                // fresh Guid fills that argument.
                BarPlotChannel tmpDynSeries = new BarPlotChannel(seriesGuid, seriesTarget, "Activ5 device", 10, 1, 2);

                mDynamometerLineDictionary.Add(seriesGuid, tmpDynSeries);
                tmpDyn.AddSeries(seriesGuid, tmpDynSeries);
                mDynamometerPlotModelDict.Add(tmpDyn.ID, tmpDyn);
            }
        }

        protected override void AddPlotViewWrapper()
        {
            // Theme is read from the app settings on each rebuild, so a theme change takes effect
            // the next time views are built.
            mtheme = TrignoGlobal.Singleton.Instance.AppSetting.IsLightTheme ? PlotterTheme.Light : PlotterTheme.Dark;
            // Old plot views are removed first so repeated rebuilds do not stack containers.
            mPlotViewWrapperContainerLayout.RemoveAllViews();
            mPlotViewWrapperContainer = new PlotViewWrapperContainer(mActivity, mPlotModelDictionary, X_Min, X_Max, ChartType.BarChart, mtheme);
            mPlotViewWrapperContainer.LayoutParameters = new Android.Widget.LinearLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent);
            mPlotViewWrapperContainer.AxisChangeEvent -= MPlotViewWrapperContainer_AxisChangeEvent;
            mPlotViewWrapperContainer.AxisChangeEvent += MPlotViewWrapperContainer_AxisChangeEvent;

            mPlotViewWrapperContainerLayout.AddView(mPlotViewWrapperContainer);

            //Update Gauge
            if (mDynamometerPlotModelDict.Count > 0)
            {
                // One gauge is built from all dynamometer models; this is the only place the gauge
                // pointers get created.
                mDynamometerPlotViewContainer.RemoveAllViews();
                var circlePlotView = CreateCircularGauge(mDynamometerPlotModelDict.Values.ToList(),"Hand Grip Strength");
                mDynamometerPlotViewContainer.AddView(circlePlotView);
            }
            else
            {
                //write waiting for Dynamometer... in center Panel
                var layout = new Android.Widget.LinearLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent);

                // Without a dynamometer model a centred bold placeholder text fills the gauge
                // panel instead.
                var placeholder = new Android.Widget.TextView(mActivity);

                placeholder.Gravity = Android.Views.GravityFlags.Center;
                placeholder.SetText(Resource.String.dynamometer_placeholder1, Android.Widget.TextView.BufferType.Normal);
                placeholder.SetTextColor(Android.Graphics.Color.Black);
                placeholder.SetTextSize(Android.Util.ComplexUnitType.Dip, 15);
                placeholder.SetTypeface(Android.Graphics.Typeface.Default, Android.Graphics.TypefaceStyle.Bold);
                placeholder.LayoutParameters = layout;
                placeholder.Gravity = Android.Views.GravityFlags.Center;
                // The placeholder swap is posted to the UI thread, unlike the gauge branch above,
                // which adds its view directly.
                mActivity.RunOnUiThread(() => {
                    mDynamometerPlotViewContainer.RemoveAllViews();
                    mDynamometerPlotViewContainer.AddView(placeholder);
                });

            }
            //Update Table
            if (mDataLineDictionary.Count > 0)
            {
                // Table columns come only from the max-value series, one per RMS channel in
                // non-normalized mode.
                var tableSeries = mDataLineDictionary.Values.Where(x => x.IsMaxValueSeries).ToList();

                // One extra column for the trial number and one for grip; e.g. 3 channels not
                // normalized give 3 max-value series and 5 columns.
                int columnCount = tableSeries.Count + 2;
                // One header row plus one body row per configured trial; GetTableView subtracts
                // the header back out.
                int rowCount = TrignoGlobal.Singleton.Instance.NumberofTrials + 1;

                Android.Widget.TableLayout tableView = GetTableView(tableSeries, columnCount, rowCount);

                mTableLayoutContainer.RemoveAllViews();

                mTableLayoutContainer.AddView(tableView);
            }

        }
        private Android.Widget.FrameLayout CreateCircularGauge(List<BarPlotViewModel> list, String gaugeTitle)
        {
            // Builds a two-ring gauge in a white padded frame; the list and title drive only the
            // header text, not the scale ranges.
            SfCircularGauge circleGaugeObject = new SfCircularGauge(mActivity);
            Header gaugeHeader = new Header();
            gaugeHeader.Text = gaugeTitle;
            gaugeHeader.TextColor = (int)Color.Black;
            // Header position is given as fractions of the gauge area, placing it centred
            // horizontally near the bottom.
            gaugeHeader.Position = new PointF(0.5f, 0.9f);
            circleGaugeObject.Headers.Add(gaugeHeader);
            Com.Syncfusion.Gauges.SfCircularGauge.CircularScale circularScale;

            var csCollection = new System.Collections.ObjectModel.ObservableCollection<CircularScale>();

            // Inner kilogram scale from 0 to 100; all three pointers are attached to this scale,
            // so grip values must be in kg.
            circularScale = new CircularScale
            {
                StartValue = 0,
                EndValue = 100,
                LabelPostfix = " kg",
                MinorTicksPerInterval = 1,
            };
            circularScale.RimColor = (int)Color.ParseColor("#333333");
            circularScale.LabelOffset = 0.5;
            circularScale.LabelColor = (int)Color.ParseColor("#333333");
            // Ring positions are fractions of the gauge radius; the kg ring sits at 0.65 with
            // ticks drawn inward to 0.57–0.59.
            circularScale.ScaleStartOffset = 0.65;
            circularScale.ScaleEndOffset = 0.64;
            circularScale.MajorTickSettings = new TickSetting()
            {
                StartOffset = 0.64,
                EndOffset = 0.57,
                Width = 2,
                Color = (int)Color.ParseColor("#333333")
            };
            circularScale.MinorTickSettings = new TickSetting()
            {
                StartOffset = 0.64,
                EndOffset = 0.59,
                Width = 2,
                Color = (int)Color.ParseColor("#333333")
            };
            // Outer pound ring from 0 to 220 in steps of 20, covering roughly the same sweep as
            // 0–100 kg (1 kg ≈ 2.2 lb); it carries no pointer and serves only as a read-off scale.
            var secondScale = new CircularScale
            {
                StartValue = 0,
                EndValue = 220,
                Interval = 20,
                MinorTicksPerInterval = 1,
            };
            secondScale.RimColor = (int)Color.ParseColor("#C62E0A");
            secondScale.LabelOffset = 0.88;
            secondScale.LabelColor = (int)Color.ParseColor("#C62E0A");
            secondScale.ScaleStartOffset = 0.7;
            secondScale.ScaleEndOffset = 0.69;
            
            secondScale.LabelPostfix = " lbs";
            
            // The pound ring's ticks run outward from 0.7, away from the kg ring's inward ticks,
            // so the two sets do not overlap.
            secondScale.MajorTickSettings = new TickSetting
            {
                StartOffset = 0.7,
                EndOffset = 0.77,
                Width = 2,
                Color = (int)Color.ParseColor("#C62E0A")
            };
            secondScale.MinorTickSettings = new TickSetting
            {
                StartOffset = 0.7,
                EndOffset = 0.75,
                Width = 2,
                Color = (int)Color.ParseColor("#C62E0A")
            };
            // The range pointer fills the arc up to the session peak; UpdateDynamometerData moves
            // it only when a new maximum arrives.
            rangePointer = new RangePointer();
            rangePointer.Value = 0;
            rangePointer.Color = (int)Color.LightSkyBlue;
            rangePointer.Width = Convert.ToDouble(64)/ 10;
            rangePointer.EnableAnimation = true;
            rangePointer.Offset = 0.69;
            rangePointer.EnableAnimation = false;
            // Inverted-triangle marker also tracks the peak; dragging is enabled, so a user can
            // move it by hand until the next new maximum resets it.
            markerPointer = new MarkerPointer();
            markerPointer.MarkerShape = MarkerShape.InvertedTriangle;
            markerPointer.Color = (int)Color.DarkBlue;
            markerPointer.MarkerHeight = 20;
            markerPointer.MarkerWidth = 20;
            
            markerPointer.Value = 0;
            markerPointer.EnableAnimation = false;
            markerPointer.EnableDragging = true;
            markerPointer.Offset = 0.7;
            circularScale.CircularPointers.Add(rangePointer);
            circularScale.CircularPointers.Add(markerPointer);

            csCollection.Add(circularScale);            
            csCollection.Add(secondScale);

            // The needle follows every grip reading, not just peaks.
            needlePointer = new NeedlePointer()
            {
                Value = 0
            };
            circularScale.CircularPointers.Add(needlePointer);


            // Both rings go into the gauge as one collection; the needle was added to the kg scale
            // after the collection was filled, which still works because the scale object is
            // shared.
            circleGaugeObject.CircularScales = csCollection;// Each Circle

            Android.Widget.FrameLayout frameLayout = new Android.Widget.FrameLayout(mActivity);
            frameLayout.AddView(circleGaugeObject);
            frameLayout.SetPadding(15, 15, 15, 15);
            frameLayout.SetBackgroundColor(Android.Graphics.Color.White);

            return frameLayout;
        }
        protected SfChart CreateChart(TopActivity mActivity, List<BarPlotViewModel> PM_List, String title)
        {
            // Only the first model in the list is charted; an empty list throws here.
            BarPlotViewModel tmpPM = PM_List[0];
            SfChart chart = new SfChart(mActivity);

            chart.SetBackgroundColor(Android.Graphics.Color.White);
            chart.Legend.Visibility = Visibility.Visible;
            chart.Legend.ToggleSeriesVisibility = true;
            chart.Legend.DockPosition = ChartDock.Bottom;
            chart.Legend.OverflowMode = ChartLegendOverflowMode.Wrap;
            chart.Legend.LabelStyle.TextSize = 20;

            chart.Title.Text = title;

            #region Axis Config
            CategoryAxis pAxis = new CategoryAxis();
            pAxis.ShowMajorGridLines = true;
            pAxis.MaximumLabels = 0;
            pAxis.LabelPlacement = LabelPlacement.OnTicks;
            pAxis.Title.Text = tmpPM.ModelName;

            chart.PrimaryAxis = pAxis;

            NumericalAxis sAxis = new NumericalAxis();
            sAxis.ShowMajorGridLines = true;
            sAxis.LabelStyle.LabelFormat = "#.##";
            sAxis.Minimum = 0.0;
            // Y axis runs from 0 to Max + 2 with five intervals across Max − Min; e.g. Max 70 and
            // Min 0 give an axis to 72 with interval 14.
            sAxis.Maximum = tmpPM.Max + 2;
            sAxis.Interval = (tmpPM.Max - tmpPM.Min) / 5;
            sAxis.Title.Text = tmpPM.YaxisTitle;
            sAxis.Title.TextColor = Android.Graphics.Color.Black;
            chart.SecondaryAxis = sAxis;
            #endregion
            #region // Configure Series
            chart.Series.Clear();
            // One column series per channel in the model, each bound to the XValue and YValue
            // properties of that channel's BarData items.
            foreach (var tmpSeries in tmpPM._ChannelDict.Values)
            {
                ColumnSeries columnSeries = new ColumnSeries();
                columnSeries.EnableAnimation = false;
                columnSeries.Label = tmpSeries.ChannelName;
                columnSeries.LegendIcon = ChartLegendIcon.SeriesType;
                columnSeries.ItemsSource = tmpSeries.BarData;
                columnSeries.XBindingPath = "XValue";
                columnSeries.YBindingPath = "YValue";
                columnSeries.TooltipEnabled = true;
                columnSeries.DataMarker.ShowLabel = true;
                columnSeries.Spacing = 0.5;
                columnSeries.Width = 0.3;
                columnSeries.ListenPropertyChange = true;
                chart.Series.Add(columnSeries);


            }
            #endregion


            #region // Configure Zooming
            // Zoom and pan are enabled on both axes.
            ChartZoomPanBehavior behavior = new ChartZoomPanBehavior();
            behavior.ZoomMode = ZoomMode.XY;
            chart.Behaviors.Add(behavior);
            #endregion

            return chart;
        }
        private Android.Widget.TableLayout GetTableView(List<IPlotDataSeries> seriesList, int columnCount, int rowCount)
        {
            // Both cell maps are rebuilt from scratch here, so cell references from an older table
            // are dropped.
            EMGsummaryTableTextViewDict.Clear();
            JamarsummaryTableTextViewDict.Clear();

            var tableLP = new Android.Widget.TableLayout.LayoutParams
                                    (Android.Widget.TableLayout.LayoutParams.MatchParent,
                                    Android.Widget.TableLayout.LayoutParams.MatchParent);

            var rowLP = new Android.Widget.TableRow.LayoutParams
                (Android.Widget.TableLayout.LayoutParams.MatchParent,
                 Android.Widget.TableLayout.LayoutParams.WrapContent);

            var cellLP = new Android.Widget.TableRow.LayoutParams(Android.Widget.TableRow.LayoutParams.WrapContent,
                                                                    Android.Widget.TableRow.LayoutParams.WrapContent);

            //create table
            var tableLayout = new Android.Widget.TableLayout(mActivity)
            {
                ShowDividers = Android.Widget.ShowDividers.Middle,
                LayoutParameters = tableLP,
                StretchAllColumns = true
            };

            // create the header row
            var headerRow = new Android.Widget.TableRow(mActivity)
            {
                ShowDividers = Android.Widget.ShowDividers.Middle,
                LayoutParameters = rowLP,
                Tag = "HeaderRow"
            };

            // Vertical divider lines between header cells.
            headerRow.SetDividerDrawable(mActivity.GetDrawable(Resource.Drawable.line_vertical_cell));

            // create header cells
            //For Trial
            Android.Widget.TextView headertext1 = GetTextView(cellLP, "Trial",Android.Graphics.Color.LightGray, true);
            headerRow.AddView(headertext1);

            //For Num of Series
            for (int seriesIndex = 0; seriesIndex < seriesList.Count; seriesIndex++)
            {
                // Header text is the second and third space-separated words of SeriesTag, so every
                // tag must contain at least three words or the indexing throws.
                string[] seriesName = seriesList[seriesIndex].SeriesTag.Split(' ');
                Android.Widget.TextView headertext2 = GetTextView(cellLP, seriesName[1] + " " + seriesName[2], Android.Graphics.Color.LightGray, true);
                // 60 dp converted to pixels for the current screen density, so series headers keep
                // a usable width.
                int minimumWidthInPx = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, 60, Resources.DisplayMetrics);

                headertext2.SetMinimumWidth(minimumWidthInPx);
                headertext2.SetMaxLines(2);
                headerRow.AddView(headertext2);

            }

            //For Evrorex Dynanometer
            Android.Widget.TextView headertext3 = GetTextView(cellLP, "Grip(kg)", Android.Graphics.Color.LightGray, true);
            headerRow.AddView(headertext3);

            // add header row
            tableLayout.AddView(headerRow);



            // create body rows
            rowCount -= 1;
            // rowCount arrived as trials + 1; after removing the header row, e.g. 3 trials give 3
            // body rows numbered 1–3.
            for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                // create a table row
                var bodyRow = new Android.Widget.TableRow(mActivity)
                {
                    ShowDividers = Android.Widget.ShowDividers.Middle,
                    LayoutParameters = rowLP,
                    Tag = "Row " + (rowIndex + 1).ToString()
                };

                // Every second body row (trials 2, 4, …) gets a grey background for readability.
                if ((rowIndex % 2) == 1)
                {
                    bodyRow.SetBackgroundColor(Android.Graphics.Color.LightGray);
                }

                //First Column is Trial Number
                Android.Widget.TextView bodytext1 = GetTextView(cellLP, (rowIndex + 1).ToString());
                bodyRow.AddView(bodytext1);                
                // Shared "_trial_<n>" suffix that joins series keys to rows in all three
                // dictionaries.
                string _tmp_key_trialnumber = "_trial_" + (rowIndex + 1).ToString();

                for (int channelIndex = 0; channelIndex < seriesList.Count; channelIndex++)
                {
                    Android.Widget.TextView bodytext2 = GetTextView(cellLP, "0");
                    // The UI cell key uses the series key Guid, while the backup key below uses
                    // SeriesTag; UpdateTable relies on both forms.
                    string _tmp_emg_key = seriesList[channelIndex].SeriesKey.ToString() + _tmp_key_trialnumber;


                    bodytext2.Tag = _tmp_emg_key;
                    EMGsummaryTableTextViewDict.Add(_tmp_emg_key, bodytext2);     
                    

                    // A non-empty backup means the table is being rebuilt, so saved text is
                    // restored; any missing key is seeded with "0", as every key is on a first
                    // build.
                    if (BackupSummaryTableDict.Count > 0)
                    {
                        if (BackupSummaryTableDict.ContainsKey(seriesList[channelIndex].SeriesTag + _tmp_key_trialnumber))
                        {
                            bodytext2.Text = BackupSummaryTableDict[seriesList[channelIndex].SeriesTag + _tmp_key_trialnumber];
                        }
                        else
                        {
                            BackupSummaryTableDict.Add(seriesList[channelIndex].SeriesTag + _tmp_key_trialnumber, "0");
                        }
                    }
                    else
                    {
                        BackupSummaryTableDict.Add(seriesList[channelIndex].SeriesTag + _tmp_key_trialnumber, "0");
                    }
                    
                    bodyRow.AddView(bodytext2);
                }
                //Last Column is Dynamometer
                string _dynamometer_guid = Guid.NewGuid().ToString();
                string _tmp_dynamometer_key = "Evrorex Dynamometer" + _tmp_key_trialnumber;

                if(mDynamometerLineDictionary != null)
                {
                    // Exactly one dynamometer series gives every row a predictable key; zero or
                    // several leave the random fallback.
                    if(mDynamometerLineDictionary.Count == 1)
                    {
                        _dynamometer_guid = mDynamometerLineDictionary.Keys.ToList()[0].ToString() + _tmp_key_trialnumber;
                    }
                }
                Android.Widget.TextView bodytext3 = GetTextView(cellLP, "0");
                bodytext3.Tag = _dynamometer_guid;
                JamarsummaryTableTextViewDict.Add(_dynamometer_guid, bodytext3);

                // Grip backup follows the same restore-or-seed rule under the fixed "Evrorex
                // Dynamometer" prefix.
                if (BackupSummaryTableDict.Count > 0)
                {
                    if (BackupSummaryTableDict.ContainsKey(_tmp_dynamometer_key))
                    {
                        bodytext3.Text = BackupSummaryTableDict[_tmp_dynamometer_key];
                    }
                    else
                    {
                        BackupSummaryTableDict.Add(_tmp_dynamometer_key, "0");
                    }
                }
                else
                {
                    BackupSummaryTableDict.Add(_tmp_dynamometer_key, "0");
                }

                bodyRow.AddView(bodytext3);
                

                bodyRow.SetDividerDrawable(mActivity.GetDrawable(Resource.Drawable.line_vertical_cell));


                // add body row
                tableLayout.AddView(bodyRow);
            }

            return tableLayout;
        }
        #region
        /// <summary>
        /// Converts each packet's samples into plot points for the matching series, pushes each
        /// channel's running peak to its max-value series and the table, then scrolls or redraws
        /// the axis; packets with unknown Ids are ignored.
        /// </summary>
        public override void InvalidateFragment(TransformData[] datapacket)
        {
            Guid seriesGuid=new Guid() ;
            DataPoint maxValue = new DataPoint(0, 0);

            //used to store the averaged max
            if (isNormalizeEMGGraph)
            {
                // In normalized mode every packet is kept so GetAveragedMax can compute the
                // normalizing level from recent history.
                DataPacketsList.Add(datapacket);

            }

            for (int i = 0; i < datapacket.Length; i++)
            {
                List<double> tmpData = datapacket[i].Data;
                Guid tmpGuid = datapacket[i].Id;

                DataPoint[] tmpDataPoints = new DataPoint[tmpData.Count];
                if (mDataLineDictionary.ContainsKey(tmpGuid))
                {
                    // When the channel has a max-value series, the peak so far is loaded from it
                    // so the tracking below continues from the stored maximum.
                    if (mMaxValueSeriesDictionary.ContainsKey(tmpGuid))
                    {
                        seriesGuid = mMaxValueSeriesDictionary[tmpGuid];
                        maxValue = mDataLineDictionary[seriesGuid].MaxValue;
                    }

                    if (isNormalizeEMGGraph) //Normalize Value when normalization is enabled
                    {
                        for (int j = 0; j < tmpData.Count; j++)
                        {
                            // X is sample count over sample rate, i.e. seconds; e.g. Index 4000 at
                            // 2000 Hz gives 2.0 s.
                            float tmpXValue = mDataLineDictionary[tmpGuid].Index / mDataLineDictionary[tmpGuid].SeriesFrequency;
                            // Y is the sample as a percentage of the current AveragedMax; e.g. 0.5
                            // over an AveragedMax of 2.0 gives 25.
                            float tmpYValue = Convert.ToSingle(tmpData[j] / AveragedMax) * 100.0f;

                          

                            // Once at least WaitTime seconds of x have passed since XMarker, the
                            // normalizing level is recomputed.
                            DoUpdateMaxValue = ((tmpXValue - XMarker >= WaitTime) ? true : false);

                            if (DoUpdateMaxValue)
                            {
                                XMarker = tmpXValue;
                                // Recompute from the buffered packets and then trim the buffer, so
                                // older packets drop out of later averages.
                                AveragedMax = GetAveragedMax(DataPacketsList);
                                UpdateDataPacketsList();
                                DoUpdateMaxValue = false;
                            }

                            tmpDataPoints[j] = new DataPoint(
                                tmpXValue,
                                tmpYValue
                                );
                            mDataLineDictionary[tmpGuid].Index += 1;
                            mDataIndex = tmpDataPoints[j].X;

                        }

                        // In normalized mode each packet becomes one flat level: every point takes
                        // the rounded mean, e.g. 40.2 and 41.8 both become 41.
                        float averageY = tmpDataPoints.Average(item => item.Y);
                        foreach (DataPoint item in tmpDataPoints)
                        {
                            item.Y = Convert.ToSingle(Math.Round(averageY));
                        }
                    }
                    else //Normal Plot
                    {
                        for (int j = 0; j < tmpData.Count; j++)
                        {
                            // Raw mode scales each sample by the series gain factor; the x value
                            // uses the same seconds formula as the normalized path.
                            tmpDataPoints[j] = new DataPoint(mDataLineDictionary[tmpGuid].Index / mDataLineDictionary[tmpGuid].SeriesFrequency, Convert.ToSingle(tmpData[j]) * mDataLineDictionary[tmpGuid].GainFactor);
                            mDataLineDictionary[tmpGuid].Index += 1;
                            mDataIndex = tmpDataPoints[j].X;

                            // Keeps the highest point seen, starting from the stored peak loaded
                            // above.
                            if (maxValue.Y < tmpDataPoints[j].Y) //Track Max Value
                            {
                                maxValue = tmpDataPoints[j];
                            }
                        }
                       
                    }


                    // The peak is written back as the series' MaxValue and as a single bar point,
                    // and the table row for CurrentTrialNumber is refreshed with it.
                    if (mDataLineDictionary.ContainsKey(seriesGuid))
                    {
                        DataPoint[] tmpMaxPoints = new DataPoint[1];
                        tmpMaxPoints[0] = maxValue;

                        mDataLineDictionary[seriesGuid].MaxValue = maxValue;
                        mDataLineDictionary[seriesGuid].ReadData(tmpMaxPoints);

                        UpdateTable(CurrentTrialNumber);
                    }
                    mDataLineDictionary[tmpGuid].ReadData(tmpDataPoints);

                }
            }


            //Update Chart

            if (mDataIndex >= X_Max)
            {
                // When data reaches the right edge, a rounded new x range is computed around the
                // latest x and the whole view is redrawn; otherwise only the data layer is
                // redrawn.
                AvantiNumberFormat.NiceNumber(out X_Min, out X_Max, ref X_Range, mDataIndex);
                X_Current = mDataIndex;
                mPlotViewWrapperContainer.InvalidatePlotViewWrapperWholeView(X_Min, X_Max);
            }
            else
            {
                X_Current = mDataIndex;
                mPlotViewWrapperContainer.InvalidatePlotViewWrapperOnlyData(mDataIndex);
            }

        }

        /// <summary>
        /// Drops the oldest share of buffered packets, sized by (100 − WindowLength) / 100; e.g. a
        /// share of 0.25 over 8 packets removes the first 2.
        /// </summary>
        private void UpdateDataPacketsList()
        {
            float datapackCount = DataPacketsList.Count;
            float removeCount = ((100- WindowLength )/100 ) * datapackCount;
            removeCount = (float)Math.Round(removeCount);
            
            // If the rounded count covers the whole buffer, it is cleared instead of calling
            // RemoveRange.
            if (datapackCount <= removeCount) 
            {
                DataPacketsList.Clear();
            }
            else
            {
                DataPacketsList.RemoveRange(0, (int)removeCount);
            }

        }

        /// <summary>
        /// Mean over buffered packets of the per-packet value from the overload below.
        /// </summary>
        private double GetAveragedMax(List<TransformData[]> dataPacketsList)
        {
            double GlobalAveragedMax = 0;

            for (int i = 0; i < dataPacketsList.Count; i++)
            {
                GlobalAveragedMax += GetAveragedMax(dataPacketsList[i]);

            }
            return GlobalAveragedMax/ dataPacketsList.Count;

        }
        /// <summary>
        /// For one packet, adds up the mean of each channel's samples; e.g. channel means of 10 and
        /// 20 give 30.
        /// </summary>
        private double GetAveragedMax(TransformData[] datapacket)
        {
            double AveragedMax = 0;
            double dataPackMaxValue = 0;

            for (int i = 0; i < datapacket.Length; i++)
            {

                dataPackMaxValue = datapacket[i].Data.Sum() ;

                AveragedMax += (dataPackMaxValue / datapacket[i].Data.Count);

                dataPackMaxValue = 0.0;

            }

            return AveragedMax;
        }
        #endregion

        /// <summary>
        /// The needle follows every reading; the peak pointers and the grip cell change only when a
        /// reading beats DynamometerMaxValue, which ClearTable resets to 0.
        /// </summary>
        public override void UpdateDynamometerData(double data)
        {
            mActivity.RunOnUiThread(() =>
            {//KG

                needlePointer.Value = data;

            });
            // The comparison and the max update run on the calling thread; only the pointer and
            // table writes are posted to the UI thread.
            if (data > DynamometerMaxValue)
            {
                DynamometerMaxValue = data;
                mActivity.RunOnUiThread(() =>
                {//KG
                    rangePointer.Value = data;
                    markerPointer.Value = data;
                    UpdateTable(CurrentTrialNumber);
                });
            }



        }

        /// <summary>
        /// Writes current peaks into the row for the given trial and copies them into the backup so
        /// a rebuilt table keeps them.
        /// </summary>
        private void UpdateTable(int trialnumber)
        {
            Dictionary<string, string> CellTempDictionary = new Dictionary<string, string>();
            string _tmp_trialnumber = "_trial_" + trialnumber.ToString();

            //put the emg and its text together.

            foreach (KeyValuePair<Guid, IPlotDataSeries> kvp in mDataLineDictionary)//should only retrieve channel data summary without A/G/M/Q
            {                             
                if (kvp.Value.IsMaxValueSeries)
                {
                    // EMG peaks are shown rounded to 2 decimals, e.g. 1.23456 becomes "1.23".
                    string _tmp_maxvalue = Math.Round(kvp.Value.MaxValue.Y,2).ToString();
                    string _tmp_cell_index = kvp.Key.ToString() + _tmp_trialnumber; //series key + trial number

                    CellTempDictionary.Add(_tmp_cell_index, _tmp_maxvalue); //update the textview cell

                    string _tmp_backup_cell_index = kvp.Value.SeriesTag + _tmp_trialnumber;

                    // Only backup keys seeded by GetTableView are updated, so a trial with no
                    // table row leaves the backup unchanged.
                    if(BackupSummaryTableDict.ContainsKey(_tmp_backup_cell_index))
                    {
                        BackupSummaryTableDict[_tmp_backup_cell_index] = _tmp_maxvalue;
                    }
                }
            }

            // Grip is shown rounded up to a whole kilogram, e.g. 23.2 becomes 24.
            double _tmp_dynamometermaxvalue = Math.Ceiling(DynamometerMaxValue);

            //update cell in UI
            foreach (KeyValuePair<string, string> kvp in CellTempDictionary)
            {
                // The trial must have a table row; otherwise the indexer throws for the missing
                // key.
                Android.Widget.TextView textview = EMGsummaryTableTextViewDict[kvp.Key];

                mActivity.RunOnUiThread(() =>
                {//KG

                    textview.Text = kvp.Value;

                });
            }
            if (JamarsummaryTableTextViewDict.Count > 0)
            {
                

                // Grip cells are matched by key ending with the trial number text, and the first
                // match gets the value.
                List<KeyValuePair<string, Android.Widget.TextView>> gripCells = JamarsummaryTableTextViewDict.Where(x => x.Key.EndsWith(trialnumber.ToString())).ToList();

                if (gripCells.Count() > 0)
                {
                    Android.Widget.TextView gripCell = gripCells[0].Value;

                    gripCell.Text = _tmp_dynamometermaxvalue.ToString();

                    if (BackupSummaryTableDict.ContainsKey("Evrorex Dynamometer" + _tmp_trialnumber))
                    {
                        BackupSummaryTableDict["Evrorex Dynamometer" + _tmp_trialnumber] = _tmp_dynamometermaxvalue.ToString();
                    }
                }
            }
                
            CellTempDictionary.Clear();
            CellTempDictionary = null;


        }

        /// <summary>
        /// Resets the grip peak and all table state for a new run, and advances the run index of
        /// the favourite data location's record.
        /// </summary>
        public override void ClearTable()
        {

            DynamometerMaxValue = 0;
            EMGsummaryTableTextViewDict.Clear();

            JamarsummaryTableTextViewDict.Clear();
            BackupSummaryTableDict.Clear();

            // The favourite data location must already exist in _FileRecordDictionary, or the
            // indexer throws.
            TrignoGlobal.Singleton.Instance.AppSetting._FileRecordDictionary[TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation].RunIndex++;

        }

        /// <summary>
        /// MVC ratio changed in PlotModel, need to update sensorItem in Activity
        /// </summary>
        private void TmpPlotModel_OnTargetRatioChange(object sender, TargetRatioEventArgs e)
        {
            // Copies the new MVC ratio from the plot back onto the sensor; First throws if that
            // sensor is missing from SensorList.
            SensorItem tmpSensorItem = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(e.SensorID));

            tmpSensorItem.MVCRatio = e.Ratio;
        }

        /// <summary>
        /// Update axis, x and y max and min.
        /// AvantiNumberFormat used to get "nice" number
        /// Also invalidate plot, wholeview true means replot axis, otherwise just scroll the axis.
        /// </summary>
        private void MPlotViewWrapperContainer_AxisChangeEvent(object sender, OnAxisChangeEventArgs e)
        {
            // Computes a rounded x range from the requested bounds and the current x, then redraws
            // the whole view with it.
            AvantiNumberFormat.NiceNumber(out X_Min, out X_Max, out X_Range, X_Current, e.Xmax, e.Xmin);

            mPlotViewWrapperContainer.InvalidatePlotViewWrapperWholeView(X_Min, X_Max);
        }


        /// <summary>
        /// This method is not used, as this mode doesn't allow change of trial number after it started
        /// </summary>
        [Obsolete("This method is obselete as this plot mode will not allow to change trial number in between the trials")]
        private void UpdateTrialNumber(object sender, EventArgs e)
        {
            try
            {
                // When the sender is not a Button, reading Tag on the null result throws
                // NullReferenceException, which sends control to the EditText path in the catch
                // block.
                Android.Widget.Button button = sender as Android.Widget.Button;
                var tag = button.Tag;

                if (tag.ToString().Equals("1"))
                {
                    int tmptrialnum = Convert.ToInt32(mTrialNumberText.Text);
                    TrignoGlobal.Singleton.Instance.NumberofTrials = tmptrialnum + 1;
                    mTrialNumberText.Text = TrignoGlobal.Singleton.Instance.NumberofTrials.ToString();
                }
                else
                {
                    int tmptrialnum = Convert.ToInt32(mTrialNumberText.Text);
                    int newtrialnum = tmptrialnum - 1;
                    if (newtrialnum <= 0) return;
                    else
                    {
                        TrignoGlobal.Singleton.Instance.NumberofTrials = tmptrialnum - 1;
                        mTrialNumberText.Text = TrignoGlobal.Singleton.Instance.NumberofTrials.ToString();
                    }
                }
            }
            catch (NullReferenceException)
            {
                // Handles a typed trial count: an empty string is ignored, "0" is reset to 1 with
                // a toast, and any other text is parsed as the new count.
                Android.Widget.EditText editText = sender as Android.Widget.EditText;
                if (!editText.Text.Equals(""))
                {
                    if (editText.Text.Equals("0"))
                    {
                        TrignoGlobal.Singleton.Instance.NumberofTrials = 1;
                        mTrialNumberText.Text = (1).ToString();
                        Android.Widget.Toast.MakeText(mActivity, "Trial Number can not be zero, it has been reset to 1.", Android.Widget.ToastLength.Short).Show();
                        return;
                    }
                    else
                    {
                        TrignoGlobal.Singleton.Instance.NumberofTrials = Convert.ToInt32(editText.Text);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Builds a centred black-text table cell; header cells are bold and may have a background
        /// colour.
        /// </summary>
        private Android.Widget.TextView GetTextView(Android.Views.ViewGroup.LayoutParams p, string text, Color? backgroundColor=null, bool isHeader=false)
        {
            Android.Widget.TextView textView = new Android.Widget.TextView(mActivity)
            {
                LayoutParameters = p,
                Gravity = Android.Views.GravityFlags.Center,
                Text = text,

            };
            textView.SetPadding(2, 2, 2, 2);
            textView.SetTextColor(Android.Graphics.Color.Black);
            if (backgroundColor != null)
                textView.SetBackgroundColor(backgroundColor.Value);
            textView.SetAllCaps(true);
            // The style is applied after the first colour call and black is set again afterwards,
            // because a text appearance style can carry its own text colour.
            textView.SetTextAppearance(Resource.Style.TableTextStyle);
            textView.SetTextColor(Android.Graphics.Color.Black);
            if (isHeader)
                textView.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            return textView;
        }

        /// <summary>
        /// Switch on means Right: the right label is highlighted and the global hand position
        /// changes; off means Left.
        /// </summary>
        private void MLeftRightSwitch_CheckedChange(object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                setFocus(mLeftTextView, mRightTextView);
                TrignoGlobal.Singleton.Instance.HandPosition = EvrorexHandPosition.Position.Right;
            }
            else
            {
                setFocus(mRightTextView, mLeftTextView);
                TrignoGlobal.Singleton.Instance.HandPosition = EvrorexHandPosition.Position.Left;
            }
        }

        /// <summary>
        /// The second argument is highlighted with white text on blue; the first is reset to black
        /// on white.
        /// </summary>
        private void setFocus(Android.Widget.TextView btn_unfocus, Android.Widget.TextView btn_focus)
        {
            btn_unfocus.SetTextColor(Android.Graphics.Color.Black);
            btn_unfocus.SetBackgroundColor(Android.Graphics.Color.White);

            btn_focus.SetTextColor(Android.Graphics.Color.White);
            btn_focus.SetBackgroundColor(Android.Graphics.Color.Argb(255, 3, 106, 150));
        }

        /// <summary>
        /// Left empty so this mode never shows the trial setting dialog.
        /// </summary>
        protected override void DisplayTrialSettingDialog()
        {
            return;
        }
    }
}
