using System;
using System.Collections.Generic;
using System.Linq;
using DelsysAPI.Configurations.DataSource;
using DelsysAPI.Pipelines;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Transforms;
using DelsysAPI.Utils;
using DelsysAPI.Utils.TrignoBt;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using DelsysPlot.AndroidPlot.Abstraction;
using DelsysPlot.AndroidPlot.Events;
using DelsysPlot.AndroidPlot.Global;
using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.PlotView;
using NorroVia.TrignoEvent;
using NorroVia.TrignoGlobal;
using NorroVia.TrignoLayout;
using NorroVia.TrignoSensor;
using NorroVia.Util;
using NorroVia.ViewModel;
using Android.Content;
using Android.App;
using NorroVia.TrignoActivity;
using Android.Graphics;
using Com.Syncfusion.Charts;
using SYMELOR.Com.A5bluetoothlibrary;
using System.Collections.ObjectModel;
using Com.Syncfusion.Gauges.SfCircularGauge;
using static DelsysPlot.AndroidPlot.Global.SensorDataType;
using Plugin.BLE.Abstractions.Contracts;
using DataPoint = DelsysPlot.AndroidPlot.Model.DataPoint;


namespace NorroVia.TrignoFragment
{
    public class BarPlotFragment : BaseRealTimeDataFragment
    {
        #region Private Constant
        private readonly List<Android.Graphics.Color> _ColorSet = new ChartColorModel(ChartColorPalette.Custom).GetColors(ChartColorPalette.Custom);
        #endregion

        #region Private and Protected Variables
        private RelativeLayout mPlotViewWrapperContainerLayout;
        private LinearLayout mDynamometerPlotViewContainer;
        private RelativeLayout rootlayout; 
		
		// dictionary keyed by dynamometer guid to chart to be displayed, value by List of chart
        private Dictionary<Guid, SfChart> mRealTimeSfChartDict;
        private RangePointer rangePointer;
        private MarkerPointer markerPointer;
        private NeedlePointer needlePointer;
        private int counter = 0;
        PlotterTheme mtheme;
        bool isNormalizationRequested;

        /// <summary>
        /// PlotViewWrapperContainer for EMG data
        /// </summary>
        PlotViewWrapperContainer mPlotViewWrapperContainer;

        /// <summary>
        /// Layout that contains the textview to show the trial number(right side of the table layout)
        /// </summary>
        TextView mTrialNumberText;

        /// <summary>
        /// Layout that contains the table layout that contains the maximum value of the EMG(top left corner)
        /// </summary>
        LinearLayout mTableLayoutContainer;

        /// <summary>
        /// Switch for left and right position
        /// </summary>
        private Switch mLeftRightSwitch;

        /// <summary>
        /// TextView that shows words Left
        /// </summary>
		private Android.Widget.TextView mLeftTextView;

        /// <summary>
        /// TextView that shows words Right
        /// </summary>
		private Android.Widget.TextView mRightTextView;

        // row1
        TextView row1value1;
        TextView row1value2;
        TextView row1value3;
        TextView row1value4;
        TextView row1value5;

        // row2
        TextView row2value1;
        TextView row2value2;
        TextView row2value3;
        TextView row2value4;
        TextView row2value5;

        // row3
        TextView row3value1;
        TextView row3value2;
        TextView row3value3;
        TextView row3value4;
        TextView row3value5;

        // row4
        TextView row4value1;
        TextView row4value2;
        TextView row4value3;
        TextView row4value4;
        TextView row4value5;

        /// <summary>
        /// Dictionary to hold textview ,key as seriestag of the plotmodel value as textview(this contains all the text view for max value of the Emg channel)
        /// </summary>
        Dictionary<string, TextView> EMGsummaryTableTextViewDict = new Dictionary<string, TextView>();

        /// <summary>
        /// Dictionary to hold textview ,key as seriestag of the plotmodel value as textview(this contains all the text view for max value of the third party ble devices channel)
        /// </summary>
        Dictionary<string, TextView> JamarsummaryTableTextViewDict = new Dictionary<string, TextView>();

        /// <summary>
        /// Dictionary to hold backup the values  of the EmgsummaryTableTextViewDict
        /// this dictionary is used to fill the table when fragment is displayed
        /// </summary>
        Dictionary<string, string> BackupSummaryTableDict = new Dictionary<string, string>();

        TextView mTimerTextMins;
        TextView mTimerTextSecs;

        Button mMinusButton;
        Button mPlusButton;
        #endregion

        #region Public Implementation

        //event handler
        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;
        public event EventHandler TrialsComplete;

        /// <summary>
        /// This is the trial number that is current displayed
        /// </summary>
        public override int CurrentTrialNumber { get; set; }

        /// <summary>
        /// return the fragment tag ; this is to differentiate different mode
        /// </summary>
        public override string MajorFragmentTag
        {
            get { return this.Tag; }
        }

        /// <summary>
        /// The activity hosting this fragment
        /// </summary>
        protected override TopActivity mActivity { get; set; }
        #endregion

        #region Override Android Fragment Method Implementation
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            //set the current activity
            mActivity = context as TopActivity;
            //subscribe necessary event from the activity
            mActivity.TaskComplete += MActivity_TaskComplete1;

            mActivity.RequiredNumberOfSamplesReached += StopStreaming;
            //set the package name path for writing file , so that file would be show into tablet file directory
            PACKAGE_NAME = mActivity.PackageName;
        }

        public override void OnDetach()
        {
            //unsubscribe what OnAttach subscribed
            mActivity.TaskComplete -= MActivity_TaskComplete1;
            mActivity.RequiredNumberOfSamplesReached -= StopStreaming;
            base.OnDetach();
        }

        private void MActivity_TaskComplete1(object sender, TaskCompleteEventArgs e)
        {
            ResetTimerUI();
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            //inflater the views
            View v = inflater.Inflate(Resource.Layout.BarPlotFragment, container, false);

            //relative layout that hold the main plot container
            mPlotViewWrapperContainerLayout = v.FindViewById<RelativeLayout>(Resource.Id.plotcontainer1);

            //plot view for dynamometer
            mDynamometerPlotViewContainer = v.FindViewById<LinearLayout>(Resource.Id.plotcontainer2);
            rootlayout = v.FindViewById<RelativeLayout>(Resource.Id.rootlayout);
            //buttons
            mPlayButton = v.FindViewById<ImageButton>(Resource.Id.playbutton);
            mStopButton = v.FindViewById<ImageButton>(Resource.Id.stopbutton);
            // Play and stop share one handler, which decides by state what to do.
            mPlayButton.Click += PlayButtonClicked;
            mStopButton.Click += PlayButtonClicked;
            mTimerTextMins = v.FindViewById<TextView>(Resource.Id.countdownmin);
            mTimerTextSecs = v.FindViewById<TextView>(Resource.Id.countdownsec);

            //no use trial number decrease button
            mMinusButton = v.FindViewById<Button>(Resource.Id.minusbutton);
            // The tags "1" and "-1" are what UpdateTrialNumber compares against to choose increase
            // or decrease.
            mMinusButton.Tag = "-1";

            //no use trial number increase button
            mPlusButton = v.FindViewById<Button>(Resource.Id.plusbutton);
            mPlusButton.Tag = "1";

            //hide the trial number buttons
			mMinusButton.Visibility = ViewStates.Gone;
			mPlusButton.Visibility = ViewStates.Gone;

            //2 textview used for currenttrialNumber (ie: heading for the table)
            mTrialNumberText = v.FindViewById<TextView>(Resource.Id.trialNumberText);

            //textview used for emg max value table
            mTableLayoutContainer = v.FindViewById<LinearLayout>(Resource.Id.tablelayout);

            //switch for the hand position options
            mLeftRightSwitch = v.FindViewById<Switch>(Resource.Id.leftRightSwitch);
            mLeftTextView = v.FindViewById<Android.Widget.TextView>(Resource.Id.leftTextView);
            mRightTextView = v.FindViewById<Android.Widget.TextView>(Resource.Id.rightTextView);

            //Disable the switch as it has no role in new BarPlot
            mLeftRightSwitch.Enabled = false;

            // row1
            row1value1 = v.FindViewById<TextView>(Resource.Id.row1value1);
            row1value2 = v.FindViewById<TextView>(Resource.Id.row1value2);
            row1value3 = v.FindViewById<TextView>(Resource.Id.row1value3);
            row1value4 = v.FindViewById<TextView>(Resource.Id.row1value4);
            row1value5 = v.FindViewById<TextView>(Resource.Id.row1value5);

            // row2
            row2value1 = v.FindViewById<TextView>(Resource.Id.row2value1);
            row2value2 = v.FindViewById<TextView>(Resource.Id.row2value2);
            row2value3 = v.FindViewById<TextView>(Resource.Id.row2value3);
            row2value4 = v.FindViewById<TextView>(Resource.Id.row2value4);
            row2value5 = v.FindViewById<TextView>(Resource.Id.row2value5);

            // row3
            row3value1 = v.FindViewById<TextView>(Resource.Id.row3value1);
            row3value2 = v.FindViewById<TextView>(Resource.Id.row3value2);
            row3value3 = v.FindViewById<TextView>(Resource.Id.row3value3);
            row3value4 = v.FindViewById<TextView>(Resource.Id.row3value4);
            row3value5 = v.FindViewById<TextView>(Resource.Id.row3value5);

            // row4
            row4value1 = v.FindViewById<TextView>(Resource.Id.row4value1);
            row4value2 = v.FindViewById<TextView>(Resource.Id.row4value2);
            row4value3 = v.FindViewById<TextView>(Resource.Id.row4value3);
            row4value4 = v.FindViewById<TextView>(Resource.Id.row4value4);
            row4value5 = v.FindViewById<TextView>(Resource.Id.row4value5);
            

            // The order matters. Checks run first, then the full UI refresh, then the trial label,
            // hand focus and timer text.
            SelfCheck();
            UpdateUI();
            QuickUIUpdate();
            return v;
        }

        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);

            if (hidden)
            {
                //inform the itself is hide by raising event
                HideFragment?.Invoke(this, new OnHideFragmentEventArgs(this));
            }
            else
            {
                //inform the itself is shown by raising event
                ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));

                //change the title of the app
                mActivity.SupportActionBar.SetTitle(Resource.String.app_dynapad_title);

                //when trial setting has not been set, always show pretrial dialog
                if (ShouldDisplaySettingsDialog())
                {
                    DisplayTrialSettingDialog();
                    CurrentTrialNumber = 0;
                    ClearTable();
                }

                SelfCheck();
                UpdateUI();
            }
        }

        /// <summary>
        /// This should help to update the chart whenever the fragmensnt is created again, eg, result set fragment return
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            // OnHiddenChanged does not fire when the fragment is recreated, so the show event is
            // raised here as well.
            ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
        }


        private void QuickUIUpdate()
        {
            mTrialNumberText.Text = this.CurrentTrialNumber.ToString();
            // The current hand is copied into PreviousHandPosition, and the label focus and switch
            // are set to match. With neither value set, the hand UI is left unchanged.
            if (TrignoGlobal.Singleton.Instance.HandPosition == EvrorexHandPosition.Position.Left)
            {
                TrignoGlobal.Singleton.Instance.PreviousHandPosition = EvrorexHandPosition.Position.Left;
                setFocus(mRightTextView, mLeftTextView);
                mLeftRightSwitch.Checked = false;
            }
            else if (TrignoGlobal.Singleton.Instance.HandPosition == EvrorexHandPosition.Position.Right)
            {
                TrignoGlobal.Singleton.Instance.PreviousHandPosition = EvrorexHandPosition.Position.Right;
                setFocus(mLeftTextView, mRightTextView);
                mLeftRightSwitch.Checked = true;
            }

            ResetTimerUI();
        }
        #endregion

        #region Private utility methods

        /// <summary>
        /// Determine whether the trial setting dialog should be shown, only when current pretrial has not been setup before
        /// </summary>
        /// <returns></returns>
        private bool ShouldDisplaySettingsDialog()
        {
            if (!TrignoGlobal.Singleton.Instance.IsPreTrialSettingConfigured)
            {
                return true;
            }
            return false;
        }

        protected override void DisplayTrialSettingDialog()
        {
            FragmentTransaction ft = mActivity.FragmentManager.BeginTransaction();

            //create new pre trial setting
            PreTrialSettings PreTriallayout = new PreTrialSettings(mActivity);
            // Should not be able to cancel the dialog by clicking outside of the dialog
            PreTriallayout.Cancelable = false;
            PreTriallayout.Show(ft, "pretrialsettings");

            //subscribe the event
            PreTriallayout.SaveButtonClicked += PreTrialSettings_SaveButtonClicked;
        }

        private void PreTrialSettings_SaveButtonClicked(object sender, EventArgs e)
        {
            SelfCheck();
            UpdateUI();
        }

        protected override void TimerElapsed()
        {
            string minutes, seconds;
            // Nothing is drawn once the countdown goes below zero, so the display holds its last
            // value.
            if (CountDownSeconds >= 0)
            {
                TimeSpan timespan = TimeSpan.FromSeconds(CountDownSeconds);
                int min = (int)timespan.TotalMinutes;
                int sec = timespan.Seconds;
                // Minutes and seconds are zero-padded to two digits. 75 seconds shows as "01:15".
                // Whole hours count as minutes, so 3700 seconds shows as "61:40".
                minutes = min < 10 ? "0" + min : min.ToString();
                seconds = sec < 10 ? "0" + sec : sec.ToString();
                // The timer can fire off the UI thread, so the views are updated through
                // RunOnUiThread.
                mActivity.RunOnUiThread(() =>
                {
                    mTimerTextMins.Text = minutes + ":";
                    mTimerTextSecs.Text = seconds;
                });
            }
        }

        private void StopStreaming(object sender, EventArgs e)
        {
            // The sender is expected to be the MainActivity. Any other sender makes mainActivity
            // null, and the next line throws.
            MainActivity mainActivity = sender as MainActivity;
            string tag = mainActivity.mCurrentMajorFragment.MajorFragmentTag;
            //only when current fragment is this fragment will this method be invoke
            if (tag.Equals(FragmentTag.BarPlotModeTag))
            {
                PlayButtonClicked(this, new EventArgs());
            }

        }
        /// <summary>
        /// Reset the timer text on UI and counter
        /// </summary>
        protected override void ResetTimerUI()
        {
            //this time is in seconds
            TimeSpan timeSpan = TimeSpan.FromSeconds(TrignoGlobal.Singleton.Instance.PipelineRunTime);
            int min = (int)timeSpan.TotalMinutes;
            int sec = timeSpan.Seconds;
            string minutes = min < 10 ? "0" + min : min.ToString();
            string seconds = sec < 10 ? "0" + sec : sec.ToString();

            mActivity.RunOnUiThread(() =>
            {
                mTimerTextMins.Text = minutes + ":";
                mTimerTextSecs.Text = seconds;
            });
        }
        /// <summary>
        /// UI request lock sensor to start recording
        /// </summary>
        /// <returns></returns>
        protected override BTDsConfig LockSensor()
        {
             System.Console.WriteLine("Lock Sensor");
            // The manager configuration is set before the selected sensors' sample mode and GPIO
            // are applied.
            PipelineController.Instance.PipelineIds[0].TrignoBtManager.Configuration = new TrignoBTConfig() { EOS = EmgOrSimulate.EMG };
            BTDsConfig config = new BTDsConfig();
            // NumberOfSensors counts every component, selected or not, while the loop below
            // configures only the selected ones.
            config.NumberOfSensors = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count;

            foreach (SensorTrignoBt somecomp in PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected))
            {
                // FirstOrDefault returns null for a selected sensor missing from the global list;
                // such a sensor, like one with no configuration, is not locked.
                SensorItem sensorItem = TrignoGlobal.Singleton.Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(somecomp.Id));
				if (sensorItem == null || somecomp.SensorConfiguration == null) 
				{
	                return null;
	            }
                somecomp.SensorConfiguration.SelectSampleMode(sensorItem.SensorMode);
                somecomp.SensorConfiguration.SetGPIO(sensorItem.SensorGPIO);
	            // Locking returns null if any selected sensor's first channel is not of the EMG
	            // operation type. Callers must treat null as not locked.
	            if (somecomp.SensorConfiguration.GetChanOperationTypeEnum(0) != DelsysAPI.Configurations.Component.BTCompConfig.OperationType.EMG)
	            {
	                return null;
	            }
            }
                       
            return config;
        }

        /// <summary>
        /// Construct the model required for graph display into UI. performing normlization if required.
        /// </summary>
        protected override void GeneratePlotModel()
        {
            base.GeneratePlotModel();

            //initialize the request from sharedPreference
            isNormalizationRequested = TrignoGlobal.Singleton.Instance.AppSetting.IsNormalizeEMGGraph;

            //invoke the QuickUpdateUI before creating Plot Model (normalzied parameter is dependents on this)
            QuickUIUpdate();

            ChartType chartType = ChartType.None;
            int channelCount = 0;
            // Only sensors that are in the Selected state count. With none, a placeholder model
            // with no series is added so the plot area still has a model.
            int numberOfEMGSensors = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State== DelsysAPI.Utils.SelectionState.Selected).ToList().Count;
            //in case there are no sensors, no plotModel will be show at the left side of the screen
            if (numberOfEMGSensors == 0)
            {
                //create uuidEMG that is supposed to present the Trigno AvantiSensor, but no plot data generate , so no sensor showup
                PlotModel uuidEMG = new PlotModel(Guid.NewGuid(), Guid.NewGuid(), DataFormat.Continuous, "No Sensor", chartType, false);
                mPlotModelDictionary.Add(uuidEMG.ID, uuidEMG);
                return;
            }

            //Create a dictionary where the channel type is the key and output channel is the value          
            var outchanDictByTypes = mActivity.mOuputChannelDict.Values.GroupBy(r => r.Type).ToDictionary(t => t.Key, t => t.ToList());
            //grouping only rms channel 
            List<TrignoChannel> listChannels = mActivity.mOuputChannelDict.Values.Where(r => r.Type == TrignoChannelTypes.RMS).ToList();

            // Channels are ordered by the sensor's index in the global sensor list. First throws
            // if a channel's parent sensor is not in that list.
            List<TrignoChannel> outputList = listChannels.OrderBy(x => TrignoGlobal.Singleton.Instance.SensorList.First(t=>t.SensorID.Equals(x.ParentGuid)).SensorIndex).ToList();
            //find out whether there are any rms channel, to avoid crash  as getting max value crash if channel is not rms type
            if (listChannels.Count == 0)
            {
                PlotModel uuidEMG = new PlotModel(Guid.NewGuid(), Guid.NewGuid(), DataFormat.Continuous, "Trigno Avanti Sensor", chartType, false);
                mPlotModelDictionary.Add(uuidEMG.ID, uuidEMG);
                return;
            } 
            //get the Data Format based on the whether it is normalizing graph
            DataFormat dataFormat = DataFormat.ContinuousUntargeted;
            // Max throws on an empty sequence, and the check above keeps it from being reached
            // with no channels.
            double scale = listChannels.Select(x => x.MaxValue).Max();
            if (isNormalizationRequested)
            {
                dataFormat = DataFormat.Normalized;
                // These limits are set on the shared EMG_mV data type, so they apply to every user
                // of that type and not only to this model.
                SensorDataType.EMG_mV.Normalized_Y_Max = 100f;
                SensorDataType.EMG_mV.Normalized_Y_Min = 0f;
            }
            else
            {
                //this is EMG targeted as it is not normalizing
                dataFormat = DataFormat.ContinuousTargeted;
            }

            //create the PlotModel for emg data
            PlotModel tmpPlotModel = new PlotModel(Guid.NewGuid(), Guid.NewGuid(), dataFormat, "Trigno Avanti Sensor", chartType, true);
            // Unsubscribing first keeps the handler from being attached twice to the same model.
            tmpPlotModel.OnTargetRatioChange -= TmpPlotModel_OnTargetRatioChange;
            tmpPlotModel.OnTargetRatioChange += TmpPlotModel_OnTargetRatioChange;

            foreach (TrignoChannel channelItem in outputList)
            {
                var sensorItem = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(channelItem.ParentGuid));
                IPlotDataSeries line = new DelsysPlot.AndroidPlot.Model.LineSeries(channelItem.ChannelGuid, sensorItem.SensorID, channelItem.ChannelName, channelItem.ParentName,
                    (float)channelItem.Frequency, sensorItem.IsTarget, isNormalizationRequested ? 100 : (float)sensorItem.TargetMVC, sensorItem.MVCRatio, 1000, false, false, channelItem.ChannelIndex);
                /**
                 * add to the dictionary according to the channel id
                 */
                mDataLineDictionary.Add(channelItem.ChannelGuid, line);

                tmpPlotModel.AddSeries(channelItem.ChannelGuid, line);
                channelCount += 1;

                // A second, max-value line is paired with each channel only when normalization is
                // off. The mapping from channel to max line drives the table updates.
                if (!isNormalizationRequested)
                {
                    Guid maxOfEMG1Key = Guid.NewGuid();
                    IPlotDataSeries line1 = new DelsysPlot.AndroidPlot.Model.LineSeries(maxOfEMG1Key, sensorItem.SensorID, channelItem.ChannelName, channelItem.ParentName,
                        (float)channelItem.Frequency, sensorItem.IsTarget, (float)sensorItem.TargetMVC, sensorItem.MVCRatio, 1000, true, false, channelItem.ChannelIndex);
                    /**
                     * add to the dictionary according to the channel id
                     */
                    mDataLineDictionary.Add(line1.SeriesKey, line1);
                    tmpPlotModel.AddSeries(line1.SeriesKey, line1);
                    mMaxValueSeriesDictionary.Add(channelItem.ChannelGuid, line1.SeriesKey);
                }
            }
            mPlotModelDictionary.Add(tmpPlotModel.ID, tmpPlotModel);

            //create the PlotModel for dyanmometer plot model dictionary if the dynamometer is connected to the tablet; else, we need no to create any graph 
            
            if ((TrignoGlobal.Singleton.Instance.ThirdPartyBLEDevice != null) && TrignoGlobal.Singleton.Instance.IsEvrorexSelected)
            {
                BarPlotViewModel model = new BarPlotViewModel(Guid.NewGuid(), "Dynamometer", 0, 70, 1, false);
                model.YaxisTitle = "Grip Strength (KG)";
                IDevice activ5Device = TrignoGlobal.Singleton.Instance.ThirdPartyBLEDevice;
                Guid activ5Id = Guid.NewGuid();
                // The BLE channel carries the device's own id. The Activ5 channel below gets a new
                // random id.
                BarPlotChannel channelActiv5 = new BarPlotChannel(activ5Id, activ5Device.Id, "Evrorex Dynamometer", 333.33, 1, 2);
                mDynamometerLineDictionary.Add(activ5Id, channelActiv5);
                model.AddSeries(activ5Id, channelActiv5);
                mDynamometerPlotModelDict.Add(model.ID, model);
            }
            else if ((TrignoGlobal.Singleton.Instance.Activ5Device != null && !TrignoGlobal.Singleton.Instance.IsEvrorexSelected))
            {
                A5Device activ5Device = TrignoGlobal.Singleton.Instance.Activ5Device;
                BarPlotViewModel activ5Model = new BarPlotViewModel(System.Guid.NewGuid(), "Dynamometer", 0, 100, 1, false);
                activ5Model.YaxisTitle = "Grip Strength (KG)";
                Guid activ5Id = Guid.NewGuid();
                Guid deviceId = Guid.NewGuid();
                BarPlotChannel channelActiv5 =new BarPlotChannel(activ5Id, deviceId, "Activ5 device", 10, 1, 2);
                mDynamometerLineDictionary.Add(activ5Id, channelActiv5);
                activ5Model.AddSeries(activ5Id, channelActiv5);
                mDynamometerPlotModelDict.Add(activ5Model.ID, activ5Model);
            }
        }

        /// <summary>
        /// Construct the data layout for graph display
        /// </summary>
        protected override void AddPlotViewWrapper()
        {
            mtheme = TrignoGlobal.Singleton.Instance.AppSetting.IsLightTheme ? PlotterTheme.Light : PlotterTheme.Dark;

            //clear the plot view wrapper container before inflating it again
            mPlotViewWrapperContainerLayout.RemoveAllViews();

            //create the view wrapper 
            mPlotViewWrapperContainer = new PlotViewWrapperContainer(mActivity, mPlotModelDictionary, X_Min, X_Max,ChartType.None, mtheme);
            mPlotViewWrapperContainer.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            // Unsubscribing first keeps the axis handler from being attached twice.
            mPlotViewWrapperContainer.AxisChangeEvent -= MPlotViewWrapperContainer_AxisChangeEvent;
            mPlotViewWrapperContainer.AxisChangeEvent += MPlotViewWrapperContainer_AxisChangeEvent;
            mPlotViewWrapperContainerLayout.AddView(mPlotViewWrapperContainer);

            /*
            * Add the dynamometer gauge
            */
            if (mDynamometerPlotModelDict.Count > 0)
            {
                mDynamometerPlotViewContainer.RemoveAllViews();
                FrameLayout frameLayoutGauge = CreateCircularGauge(mDynamometerPlotModelDict.Values.ToList(),"Hand Grip Strength");
                mDynamometerPlotViewContainer.AddView(frameLayoutGauge);
            }
            else
            {
                //show placeholder
                LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(
                           LinearLayout.LayoutParams.MatchParent,
                           LinearLayout.LayoutParams.MatchParent);
                TextView placeholder = new TextView(mActivity);
                placeholder.Gravity = GravityFlags.Center;
                placeholder.SetText(GetString(Resource.String.force_plot_placeholder), TextView.BufferType.Normal);
                placeholder.SetTextColor(Color.Black);
                placeholder.SetTextSize(ComplexUnitType.Dip, 15);
                placeholder.SetTypeface(Android.Graphics.Typeface.Default, Android.Graphics.TypefaceStyle.Bold);
                placeholder.LayoutParameters = layoutParams;
                placeholder.Gravity = GravityFlags.Center;
                // The placeholder is swapped in on the UI thread, removing any gauge left from an
                // earlier build.
                mActivity.RunOnUiThread(() =>
                {
                    mDynamometerPlotViewContainer.RemoveAllViews();
                    mDynamometerPlotViewContainer.AddView(placeholder);

                });
            }

            /*
             * Get the table layout
             */
            if (mDataLineDictionary.Count > 0)
            {
                // There is one table column per max-value series, plus the Trial and Grip columns.
                // With normalization on, no max series exist, so only those two columns remain.
                List<IPlotDataSeries> maxValueList = mDataLineDictionary.Values.Where(x => x.IsMaxValueSeries).ToList();
                int columnCount = maxValueList.Count + 2;
                // The row count is one header row plus one row per configured trial.
                int rowCount = TrignoGlobal.Singleton.Instance.NumberofTrials + 1;
                var tableview = GetTableView(maxValueList, columnCount, rowCount);
                mTableLayoutContainer.RemoveAllViews();
                mTableLayoutContainer.AddView(tableview);
            }
        }

        private FrameLayout CreateCircularGauge(List<BarPlotViewModel> list, String gaugeTitle)
        {

            SfCircularGauge circularGauge = new SfCircularGauge(mActivity);

            //Initializing Header
            Header header = new Header();
            header.Text = gaugeTitle;
            header.TextColor =(int) Android.Graphics.Color.Black;
            header.Position = new PointF(0.5f, 0.9f);
            // Add widget into the Headers collection
            circularGauge.Headers.Add(header);

            // Initializing Circular Scales
            ObservableCollection<CircularScale> circularScales = new ObservableCollection<CircularScale>();

            // Initializing CircularScales
            CircularScale firstCircularScale = new CircularScale();

            firstCircularScale.StartValue = 0;
            // The kilogram scale runs from 0 to 100. The pounds scale runs from 0 to 220, roughly
            // the same span, since 100 kg is about 220 lbs. Both rings share one angle range, so a
            // pointer on the kg scale lines up with the matching lbs label.
            firstCircularScale.EndValue = 100;
            firstCircularScale.LabelPostfix = " kg";
            firstCircularScale.MinorTicksPerInterval = 1;
            firstCircularScale.RimColor = (int)Color.ParseColor("#333333");
            firstCircularScale.LabelOffset = 0.5;
            firstCircularScale.LabelColor = (int)Color.ParseColor("#333333");
            firstCircularScale.ScaleStartOffset = 0.65;
            firstCircularScale.ScaleEndOffset = 0.64;

            // Initializing Major TickSettings
            TickSetting majorTickSettings = new TickSetting();
            majorTickSettings.StartOffset = 0.64;
            majorTickSettings.EndOffset = 0.57;
            majorTickSettings.Width = 2;
            majorTickSettings.Color = (int)Color.ParseColor("#333333");

            firstCircularScale.MajorTickSettings = majorTickSettings;

            // Initializing Minor TickSettings
            TickSetting minorTickSettings = new TickSetting();
            minorTickSettings.StartOffset = 0.64;
            minorTickSettings.EndOffset = 0.59;
            minorTickSettings.Width = 2;
            minorTickSettings.Color = (int)Color.ParseColor("#333333");

            firstCircularScale.MinorTickSettings = minorTickSettings;


            #region Second scale for lbs

            // Initializing CircularScales
            CircularScale secondCircularScale = new CircularScale();

            secondCircularScale.StartValue = 0;
            secondCircularScale.EndValue = 220;
            secondCircularScale.Interval = 20;
            secondCircularScale.MinorTicksPerInterval = 1;
            secondCircularScale.RimColor = (int)Color.ParseColor("#C62E0A");
            secondCircularScale.LabelOffset = 0.88;
            secondCircularScale.LabelColor = (int)Color.ParseColor("#C62E0A");
            secondCircularScale.ScaleStartOffset = 0.70;
            secondCircularScale.ScaleEndOffset = 0.69;
            secondCircularScale.LabelPostfix = " lbs";

            //Initializing Major TickSettings
            TickSetting majorTickSettings2 = new TickSetting();
            majorTickSettings2.StartOffset = 0.70;
            majorTickSettings2.EndOffset = 0.77;
            majorTickSettings2.Width = 2;
            majorTickSettings2.Color = (int)Color.ParseColor("#C62E0A");

            secondCircularScale.MajorTickSettings = majorTickSettings2;

            // Initializing Minor TickSettings
            TickSetting minorTickSettings2 = new TickSetting();
            minorTickSettings2.StartOffset = 0.70;
            minorTickSettings2.EndOffset = 0.75;
            minorTickSettings2.Width = 2;
            minorTickSettings2.Color = (int)Color.ParseColor("#C62E0A");

            secondCircularScale.MinorTickSettings = minorTickSettings2;

            #endregion

            #region Initializing Pointers

            //Initializing Range Pointers
            rangePointer = new RangePointer();
            rangePointer.Value = 0;
            rangePointer.Color = (int)Color.LightSkyBlue;
            rangePointer.Width = 6.4;
            // Animation is enabled and then disabled a few lines later, so the range pointer ends
            // up not animated.
            rangePointer.EnableAnimation = true;
            rangePointer.Offset = 0.69;
            rangePointer.EnableAnimation = false;

            //Initializing Marker Pointers
            markerPointer = new MarkerPointer();
            markerPointer.MarkerShape = Com.Syncfusion.Gauges.SfCircularGauge.Enums.MarkerShape.InvertedTriangle;
            markerPointer.Color = (int)Color.DarkBlue;
            markerPointer.MarkerHeight = 20;
            markerPointer.MarkerWidth = 20;
            markerPointer.Value = 0;
            markerPointer.EnableAnimation = false;
            markerPointer.EnableDragging = true;
            markerPointer.Offset = 0.7;
            
            //Adding pointers into CircularGauge
            firstCircularScale.CircularPointers.Add(rangePointer);
            firstCircularScale.CircularPointers.Add(markerPointer);
            circularScales.Add(firstCircularScale);
            circularScales.Add(secondCircularScale);

            needlePointer = new NeedlePointer();
            needlePointer.Value = 0;
            // All three pointers sit on the kg scale, so dynamometer values must be given in
            // kilograms.
            firstCircularScale.CircularPointers.Add(needlePointer);

            #endregion

            //Adding scales into CircularGauge
            circularGauge.CircularScales = circularScales;

            // Setting padding to the layout which was used in Circular Gauge
            FrameLayout frameLayout = new FrameLayout(mActivity);
            frameLayout.AddView(circularGauge);
            frameLayout.SetPadding(15, 15, 15, 15);
            frameLayout.SetBackgroundColor(Android.Graphics.Color.White);

            return frameLayout;
        }

        protected SfChart CreateChart(TopActivity mActivity, List<BarPlotViewModel> PM_List, string title)
        {
            // Only the first model in the list is used for the axes. An empty list throws.
            BarPlotViewModel PM = PM_List[0];

            //create the chart
            SfChart sfBarChart = new SfChart(mActivity);
            sfBarChart.SetBackgroundColor(Android.Graphics.Color.White);
            sfBarChart.Legend.Visibility = Visibility.Visible;
            sfBarChart.Legend.ToggleSeriesVisibility = true;
            sfBarChart.Legend.DockPosition = ChartDock.Left;
            sfBarChart.Legend.OverflowMode = ChartLegendOverflowMode.Scroll;
            sfBarChart.Legend.LabelStyle.TextSize = 20;
            sfBarChart.Title.Text = title;

            //Initialize and assign the Primary Axis property
            CategoryAxis categoryAxis = new CategoryAxis();
            categoryAxis.ShowMajorGridLines = true;
            categoryAxis.MaximumLabels = 0;
            categoryAxis.LabelPlacement = LabelPlacement.BetweenTicks;
            categoryAxis.Title.Text = PM.ModelName;

            sfBarChart.PrimaryAxis = categoryAxis;

            // Initialize and assign the Secondary Axis property
            NumericalAxis numericalAxis = new NumericalAxis();
            numericalAxis.ShowMajorGridLines = true;
            numericalAxis.LabelStyle.LabelFormat = "#.##";
            numericalAxis.Minimum = 0;
            numericalAxis.Maximum = PM.Max+2;
            // Five major intervals span Min to Max, while the axis itself tops out at Max plus 2.
            // For 0 to 70 the interval is 14 and the top is 72.
            numericalAxis.Interval = ((PM.Max- PM.Min)/5);
            numericalAxis.Title.Text = PM.YaxisTitle;
            numericalAxis.Title.TextColor = Android.Graphics.Color.Black;
            sfBarChart.SecondaryAxis = numericalAxis;

            sfBarChart.Series.Clear();
            //add the series
            foreach (BarPlotChannel channel in PM._ChannelDict.Values)
            {
                #region ColumnSeries
                ColumnSeries columnSeries = new ColumnSeries();
                columnSeries.EnableAnimation = false;
                columnSeries.Label = channel.ChannelName;
                columnSeries.LegendIcon = ChartLegendIcon.SeriesType;
                columnSeries.ItemsSource = channel.BarData;
                columnSeries.XBindingPath = "XValue";
                columnSeries.YBindingPath = "YValue";
                columnSeries.TooltipEnabled = true;
                columnSeries.DataMarker.ShowLabel = true;
                columnSeries.Spacing = 0.5;
                columnSeries.Width = 0.3;
                columnSeries.ListenPropertyChange = true;
                sfBarChart.Series.Add(columnSeries);
                #endregion
            }

            ChartZoomPanBehavior behavior = new ChartZoomPanBehavior();
            behavior.ZoomMode = ZoomMode.Y;
            sfBarChart.Behaviors.Add(behavior);
            return sfBarChart;
          
        }
        /// <summary>
        /// This is a custom method to construct table for the plot data for MVC
        /// </summary>
        /// <param name="seriesList"></param>
        /// <param name="columnCount"></param>
        /// <param name="rowCount"></param>
        /// <returns></returns>
        private TableLayout GetTableView(List<IPlotDataSeries> seriesList, int columnCount, int rowCount)
        {
            //clear the dictionary as new table will be inflate 
            EMGsummaryTableTextViewDict.Clear();
            JamarsummaryTableTextViewDict.Clear();
            TableLayout.LayoutParams tablelayout = new TableLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            TableRow.LayoutParams tabeRowRatio1 = new TableRow.LayoutParams(TableRow.LayoutParams.MatchParent, TableRow.LayoutParams.WrapContent);
            TableRow.LayoutParams tabeRowRatio2 = new TableRow.LayoutParams(TableRow.LayoutParams.WrapContent, TableRow.LayoutParams.WrapContent);

            //create table
            TableLayout TableLayOut = new TableLayout(mActivity) { ShowDividers = ShowDividers.Middle, LayoutParameters = tablelayout, StretchAllColumns = true };

            //create the header layout (first row)
            TableRow tableRow = new TableRow(mActivity) { ShowDividers = ShowDividers.Middle, LayoutParameters = tabeRowRatio1,Tag = "HeaderRow" };
            tableRow.SetDividerDrawable(mActivity.GetDrawable(Resource.Drawable.divider));
			
            //add the first column Header , TRIAL 
            TextView textview = GetTextView(tabeRowRatio2, "Trial", Color.LightGray, isHeader: true);
            tableRow.AddView(textview);

            //add the channel * rms channel as the headers for the remaining columns
            for (int i = 0; i < seriesList.Count; i++)
            {
                // SeriesTag is expected to hold at least three space-separated words. The second
                // and third become the column header, and a shorter tag throws
                // IndexOutOfRangeException.
                var tag = seriesList[i].SeriesTag.Split(' ');
                TextView textview2 = GetTextView(tabeRowRatio2, tag[1] + " " + tag[2], Color.LightGray, isHeader: true);
                int width = (int)(TypedValue.ApplyDimension(ComplexUnitType.Dip, 60, Resources.DisplayMetrics));
                textview2.SetMinimumWidth(width);
                textview2.SetMaxLines(2);
                tableRow.AddView(textview2);
            }

            //add the last column Header , Grip(kg)
            TextView textviewGrip = GetTextView(tabeRowRatio2, "Grip(kg)", Color.LightGray, isHeader: true);
            tableRow.AddView(textviewGrip);
            TableLayOut.AddView(tableRow);

            //add the datas for each row
            rowCount--;//as header is removed earlier
            for (int i = 0; i < rowCount; i++)
            {
                TableRow tableRow2 = new TableRow(mActivity) { ShowDividers = ShowDividers.Middle, LayoutParameters = tabeRowRatio1, Tag="Row "+(i+1).ToString()};
                // Odd-indexed rows, which are trials 2, 4 and so on, get a grey background so the
                // rows alternate.
                if (i % 2 == 1)
                {
                    tableRow2.SetBackgroundColor(Color.LightGray);
                }
                // add text to column first
                TextView textview2 = GetTextView(tabeRowRatio2, text: (i + 1).ToString(), backgroundColor: null);

                //add the textview to table row
                tableRow2.AddView(textview2);

                string tag = "_trial_" + (i + 1).ToString();
                //add the tag for the EMG Textview , so that can fill data later as onlycurrent trial number
                for (int j = 0; j < seriesList.Count; j++)
                {
                    var textview3 = GetTextView(tabeRowRatio2, text: "0", backgroundColor: null);
                    // The cell key is the series key plus "_trial_N". UpdateTable builds the same
                    // form to find the cell to write.
                    var key = seriesList[j].SeriesKey.ToString() + tag;
                    textview3.Tag = key;
                    //save to the dictionary of textview
                    EMGsummaryTableTextViewDict.Add(key, textview3);

                    //create a backup dictionary 
                    if (BackupSummaryTableDict.Count > 0)
                    {
                        if (BackupSummaryTableDict.ContainsKey(seriesList[j].SeriesTag + tag))
                        {
                            textview3.Text = BackupSummaryTableDict[seriesList[j].SeriesTag + tag];
                        }
                        else
                        {
                            BackupSummaryTableDict.Add(seriesList[j].SeriesTag + tag, "0");
                        }
                    }
                    else
                    {
                        BackupSummaryTableDict.Add(seriesList[j].SeriesTag + tag, "0");
                    }
                    //add textview to tablerow
                    tableRow2.AddView(textview3);
                }

                //add the textview for dynamometer grip strength
                string keyjamar = Guid.NewGuid().ToString();
                // The backup key for grip is always built from the Evrorex name, whichever
                // dynamometer is in use.
                string keytext = "Evrorex Dynamometer" + tag;
                // The grip cell uses the dynamometer channel key only when exactly one dynamometer
                // channel exists. Otherwise it gets a random key that no update will match.
                if ((mDynamometerLineDictionary != null) && mDynamometerLineDictionary.Count == 1)
                {
                    keyjamar = mDynamometerLineDictionary.Keys.ToList()[0].ToString() + tag;
                }
                var textview4 = GetTextView(tabeRowRatio2, text: "0", backgroundColor: null);
                
               
                 //set the tag of the text view, so that later to set the data into it
                textview4.Tag = keyjamar;
                //add the textview to dictionary
                JamarsummaryTableTextViewDict.Add(keyjamar, textview4);
                 //create a backup dictionary 
                if (BackupSummaryTableDict.Count > 0)
                {
                    if (BackupSummaryTableDict.ContainsKey(keytext))
                    {
                        textview4.Text = BackupSummaryTableDict[keytext];
                    }
                    else
                    {
                        BackupSummaryTableDict.Add(keytext, "0");
                    }
                }
                else
                {
                    BackupSummaryTableDict.Add(keytext, "0");
                }
                tableRow2.AddView(textview4);
                tableRow2.SetDividerDrawable(mActivity.GetDrawable(Resource.Drawable.divider));
                TableLayOut.AddView(tableRow2);
            }

            return TableLayOut;
        }

        #endregion

        #region Graph Update
        public override void InvalidateFragment(TransformData[] datapacket)
        {
            EnableTimer();
            // An all-zero Guid is never a key in mDataLineDictionary, so no max value is written
            // until a channel with a paired max series has been seen.
            Guid keyMaxEMG = new Guid();
            DataPoint MaxValue = new DataPoint(0f, 0f);

            //keep the packets for averaging the maximum when normalizing
            if(isNormalizationRequested)
            {
                // Packets are kept only when normalizing, because they feed the averaged maximum.
                // UpdateDataPacketsList trims them.
                DataPacketsList.Add(datapacket);
            }
            
            for (int i = 0; i < datapacket.Length; i++)
            {
                List<double> originalData = datapacket[i].Data;
                Guid keyemg = datapacket[i].Id;

                //allocate DataPoint object
                DataPoint[] dataPoint = new DataPoint[originalData.Count];

                if (mDataLineDictionary.ContainsKey(keyemg))
                {
                    // MaxValue starts from the stored maximum of the paired max series, so the
                    // peak keeps rising across packets instead of resetting each packet.
                    if (mMaxValueSeriesDictionary.ContainsKey(keyemg))
                    {
                        keyMaxEMG = mMaxValueSeriesDictionary[keyemg];
                        MaxValue = mDataLineDictionary[keyMaxEMG].MaxValue;
                    }
                    if (isNormalizationRequested)
                    {
                       
                        for (int j = 0; j < originalData.Count; j++)
                        {
                            // X is the sample's time in seconds, taken as the running sample index
                            // divided by the series frequency. At 148 Hz, index 296 sits at 2.0 s.
                            float data_x = mDataLineDictionary[keyemg].Index / mDataLineDictionary[keyemg].SeriesFrequency;

                            // With max value computation
                            float data_y = (float)(originalData[j] / AveragedMax) * 100;
                            // The averaged maximum is refreshed at most once per WaitTime seconds
                            // of series time, measured from XMarker, so it does not jump on every
                            // packet.
                            DoUpdateMaxValue = data_x - XMarker >= WaitTime ? true : false;
                            // Update only when edge-reached AND wait period has expired
                            if (DoUpdateMaxValue)
                            {
                                XMarker = data_x;  // Update next X-location to check
                                AveragedMax = GetAveragedMax(DataPacketsList);
                                UpdateDataPacketsList();
                                DoUpdateMaxValue = false;  // at-end-of-wait-period, next max check is skipped
                            }
                            dataPoint[j] = new DataPoint(data_x, data_y);

                            // Increment index for next value
                            mDataLineDictionary[keyemg].Index += 1;
                            mDataIndex = dataPoint[j].X;
                        }

                       
                        // Apply data smoothing by averaging
                        float avg = dataPoint.Average(item => item.Y);

                        foreach (DataPoint dp in dataPoint)
                        {
                            dp.Y = (float)Math.Round(avg);  // must be integer for data targeting
                        }
                    }
                    else
                    {
                        for (int j = 0; j < originalData.Count; j++)
                        {
                            // In the non-normalized path Y is the raw sample times the series
                            // gain, and the largest Y seen so far is carried in MaxValue for this
                            // channel's max series.
                            dataPoint[j] = new DataPoint(mDataLineDictionary[keyemg].Index / mDataLineDictionary[keyemg].SeriesFrequency, (float)originalData[j] * mDataLineDictionary[keyemg].GainFactor);
                            mDataLineDictionary[keyemg].Index += 1;
                            mDataIndex = dataPoint[j].X;
                            //to calculate the max value
                            if (MaxValue.Y < dataPoint[j].Y)
                            {
                                MaxValue = dataPoint[j];
                            }
                        }
                    }
                    //update the maximum value dictionary
                    if (mDataLineDictionary.ContainsKey(keyMaxEMG))
                    {
                        DataPoint[] MaxValueList = new DataPoint[1];
                        MaxValueList[0] = MaxValue;
                        mDataLineDictionary[keyMaxEMG].MaxValue = MaxValue;
                        mDataLineDictionary[keyMaxEMG].ReadData(MaxValueList);
                        UpdateTable(CurrentTrialNumber);
                    }
                    mDataLineDictionary[keyemg].ReadData(dataPoint);
                }
            }
            // Once the newest sample passes the right edge, the X range is recomputed and the
            // whole view is redrawn. Otherwise only the new data is drawn.
            if (mDataIndex >= X_Max)
            {
                AvantiNumberFormat.NiceNumber(out X_Min, out X_Max, ref X_Range, mDataIndex);
                X_Current = mDataIndex;
                mPlotViewWrapperContainer.InvalidatePlotViewWrapperWholeView(X_Min, X_Max);
            }
            else
            {
                X_Current = mDataIndex;
                //even though the window time is less than the 2 seconds, # of data get might be more than then, as handlerTimeSleep is not fix ,it is changing
                mPlotViewWrapperContainer.InvalidatePlotViewWrapperOnlyData(mDataIndex);
            }
        }

        private void UpdateDataPacketsList()
        {
            float totalDataPackets = DataPacketsList.Count;
            // WindowLength is treated as a percentage of the packet list to keep; the rest is
            // dropped from the front. With 40 packets and WindowLength 25, the slice is 0.75 * 40
            // = 30 packets removed, leaving the newest 10.
            float sliceOfData = (100 - WindowLength) / 100 * totalDataPackets;
            sliceOfData = (float)Math.Round(sliceOfData);
            // If the rounded slice is as large as the list, the whole list is cleared rather than
            // calling RemoveRange with a count past the end.
            if (totalDataPackets <= sliceOfData)
            {
                DataPacketsList.Clear();
            }
            else
            {
                DataPacketsList.RemoveRange(0, (int)sliceOfData);
            }
        }

        private double GetAveragedMax(List<TransformData[]> dataPacketsList)
        {
            double dataSum = 0;
            for (int i = 0; i < dataPacketsList.Count; i++)
            {
                dataSum += GetAveragedMax(dataPacketsList[i]);
            }
            // With an empty packet list this divides zero by zero and yields NaN, which then flows
            // into AveragedMax and every normalized point.
            return dataSum / dataPacketsList.Count;
        }

        private double GetAveragedMax(TransformData[] datapacket)
        {
            double current_max = 0;
            double temp_max = 0;
            for (int i = 0; i < datapacket.Length; i++)
            {
                //if there are more than one emg connected, the averages of all channels are summed
                temp_max = datapacket[i].Data.Sum();
                current_max += temp_max / datapacket[i].Data.Count;
                temp_max = 0;
            }
            return current_max;
        }

		private void EnableTimer()
        {
            // The timer is started on the first packet only. Later packets find the flag already
            // set.
            if (!isTimerRunning)
            {
                timer.Enabled = true;   // Start data-acquisition session timer
                isTimerRunning = true; // Can only be enabled once
            }
        }
        public override void UpdateDynamometerData(double data)
        {
            mActivity.RunOnUiThread(() =>
            {
                needlePointer.Value = data;
            });
            // The range and marker pointers, and the table, change only when a new peak arrives.
            // The needle follows every reading.
            if (data > DynamometerMaxValue)
            {
                DynamometerMaxValue = data;
                mActivity.RunOnUiThread(() =>
                {
                    rangePointer.Value = data;
                    markerPointer.Value = data;
                    UpdateTable(CurrentTrialNumber);
                });
            }


        }
        #endregion

        #region UI Update

        /// <summary>
        /// Update the maximum value displayed in the table
        /// </summary>
        /// <param name="trialnumber"></param>
        private void UpdateTable(int trialnumber)
        {
            //how this methood works
            /**
             * get the maximum value from each datalinedictionary,eg, each emg channel
             * for jamardynamometer = >  store the key,value in a temporary dictionary with postfix of the dictionary key with the current trialnumber
             * for emg value => store the key, value in a temporary dictionary with postfix of the dictionary key with the current trialnumber
            */
            Dictionary<string, string> extractedData = new Dictionary<string, string>();
            string tag = "_trial_" + trialnumber.ToString();

            //updating the EMG table
            foreach (KeyValuePair<Guid, IPlotDataSeries> kvp in mDataLineDictionary)
            {
                if (kvp.Value.IsMaxValueSeries)
                {
                    var s = Math.Round(kvp.Value.MaxValue.Y, 2).ToString();
                    var key = kvp.Key.ToString() + tag;
                    extractedData.Add(key, s);

                    // The backup is keyed by series tag plus trial, not by series key, so the
                    // values can be restored into a table rebuilt with new series keys.
                    if (BackupSummaryTableDict.ContainsKey(kvp.Value.SeriesTag + tag))
                    {
                        BackupSummaryTableDict[kvp.Value.SeriesTag + tag] = s;
                    }
                }

            }

            // Grip is rounded up to whole kilograms for the table, so 31.2 kg shows as 32.
            int currentMaxGrip = (int)Math.Ceiling(DynamometerMaxValue);

            foreach (KeyValuePair<string, string> kvp in extractedData)
            {
                // A key the table does not contain throws KeyNotFoundException here. The table
                // must be built from the same max series before any update.
                TextView textview = EMGsummaryTableTextViewDict[kvp.Key];
                mActivity.RunOnUiThread(() =>
                {
                    textview.Text = kvp.Value;
                });
            }

            //updating the grip table
            if (JamarsummaryTableTextViewDict.Count > 0)
            {
                //get the jamarinformation, if the current trial number is less or equal to trial number
                var textList = JamarsummaryTableTextViewDict.Where(x => x.Key.EndsWith(trialnumber.ToString())).ToList();
                if (textList.Count() > 0)
                {
                    var textview = textList[0].Value;
                    // This view's text is set directly, without going through the UI thread.
                    // UpdateDynamometerData calls this method from inside RunOnUiThread.
                    textview.Text = currentMaxGrip.ToString();

                    if (BackupSummaryTableDict.ContainsKey("Evrorex Dynamometer" + tag))
                    {
                        BackupSummaryTableDict["Evrorex Dynamometer" + tag] = currentMaxGrip.ToString();
                    }
                }
            }

            //clear the dictionary
            extractedData.Clear(); extractedData = null;
        }



        public override void ClearTable()
        {
            // The backup and both view dictionaries are emptied, so the next table build starts
            // every cell at "0".
            DynamometerMaxValue = 0;
            EMGsummaryTableTextViewDict.Clear();
            JamarsummaryTableTextViewDict.Clear();
            BackupSummaryTableDict.Clear();

            //to generate different overall file name after each overall plotting
            TrignoGlobal.Singleton.Instance.AppSetting._FileRecordDictionary[TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation].RunIndex++;
        }

        #endregion

        #region Event Handler
        private TextView GetTextView(ViewGroup.LayoutParams p, string text, Color? backgroundColor = null, bool isHeader = false)
        {
            TextView textview = new TextView(mActivity) { LayoutParameters = p, Gravity = GravityFlags.Center, Text = text };
            textview.SetPadding(2, 2, 2, 2);
            textview.SetTextColor(Color.Black);
            if (backgroundColor != null)
                textview.SetBackgroundColor((Color)backgroundColor);
            textview.SetAllCaps(true);
            textview.SetTextAppearance(Resource.Style.style_for_tableLayout_text);
            textview.SetTextColor(Color.Black);
            if (isHeader)
                textview.SetTypeface(null, TypefaceStyle.Bold);
            return textview;
        }

        void MLeftRightSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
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

        private void TmpPlotModel_OnTargetRatioChange(object sender, TargetRatioEventArgs e)
        {
            SensorItem item = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(e.SensorID));
            // The ratio is written back to the global sensor item so it persists beyond this
            // model. First throws if that sensor is missing from the list.
            item.MVCRatio = e.Ratio;
        }

        private void MPlotViewWrapperContainer_AxisChangeEvent(object sender, OnAxisChangeEventArgs e)
        {
            // The axis change computes a new range around the current X position and then redraws
            // the whole view.
            AvantiNumberFormat.NiceNumber(out this.X_Min, out this.X_Max, out this.X_Range, this.X_Current, e.Xmax, e.Xmin);
            mPlotViewWrapperContainer.InvalidatePlotViewWrapperWholeView(X_Min, X_Max);
        }

        /// <summary>
        /// This method is obselete as this plot mode will not allow to change trial number in between the trials
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [Obsolete("This method is obselete as this plot mode will not allow to change trial number in between the trials")]
        private void UpdateTrialNumber(object sender, EventArgs e)
        {
            try
            {
                Button mSender = sender as Button;
                var tag = mSender.Tag;
                if (tag.Equals("1"))
                {
                    int trial = Convert.ToInt32(mTrialNumberText.Text);
                    TrignoGlobal.Singleton.Instance.NumberofTrials = trial + 1;


                    mTrialNumberText.Text = TrignoGlobal.Singleton.Instance.NumberofTrials.ToString();
                }
                else
                {
                    int trial = Convert.ToInt32(mTrialNumberText.Text);
                    int newtrial = trial - 1;
                    // The trial count never goes below 1. A decrease from 1 is ignored.
                    if (newtrial <= 0)
                    {
                        return;
                    }
                    TrignoGlobal.Singleton.Instance.NumberofTrials = trial - 1;
                    mTrialNumberText.Text = TrignoGlobal.Singleton.Instance.NumberofTrials.ToString();
                }
            }
            catch (NullReferenceException)
            {
                EditText mSender = sender as EditText;
                if (!mSender.Text.Equals(""))
                {
                    if (mSender.Text.Equals("0"))
                    {
                        TrignoGlobal.Singleton.Instance.NumberofTrials = 1;
                        mTrialNumberText.Text = 1.ToString();
                        Toast.MakeText(mActivity, GetString(Resource.String.trial_number_err), ToastLength.Short).Show();
                    }
                    else
                    {
                        TrignoGlobal.Singleton.Instance.NumberofTrials = Convert.ToInt32(mSender.Text);
                    }
                }
            }
        }
        private void setFocus(TextView btn_unfocus, TextView btn_focus)
        {
            btn_unfocus.SetTextColor(Color.Black);
            btn_unfocus.SetBackgroundColor(Color.White);
            btn_focus.SetTextColor(Color.White);
            // The focused hand label shows white text on the highlight colour, and the other label
            // goes back to black on white.
            btn_focus.SetBackgroundColor(Color.Rgb(3, 106, 150));
        }

        #endregion
    }
}
