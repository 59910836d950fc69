/*
 * Serves as the shared base for fragments that plot live sensor data from the first Delsys
 * pipeline and run a series of timed trials. Once attached, the fragment listens to its
 * TopActivity's task, scan, drawer and record events. A scan or a drawer close runs SelfCheck,
 * which sets mAvailableFlag from the selected components. The play button drives each trial:
 * StartPlot locks a sensor, arms the pipeline with input and output configurations, rebuilds and
 * clears the plot models, adds the plot views and asks the activity to start its task. The task
 * start and complete events flip mStartFlag, and completing the last configured trial opens the
 * summary activity, while subclasses supply the sensor lock, plot views, data handling and timer
 * display.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using DelsysAPI.Components;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.DataCollector;
using DelsysAPI.Pipelines;
using DelsysAPI.Transforms;
using DelsysAPI.Utils;
using DelsysPlot.AndroidPlot.Abstraction;
using DelsysPlot.AndroidPlot.Data;
using DelsysPlot.AndroidPlot.Global;
using DelsysPlot.AndroidPlot.Model;
using NorroVia.TrignoActivity;
using NorroVia.TrignoEvent;
using NorroVia.TrignoGlobal;
using NorroVia.TrignoInterface;
using NorroVia.TrignoLayout;
using NorroVia.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V4.Content;
using DelsysAPI.Configurations.DataSource;

namespace NorroVia.TrignoFragment
{
    public abstract class BaseRealTimeDataFragment : Fragment, IMajorFragment
    {
        public event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        protected ImageButton mPlayButton;
        protected ImageButton mStopButton;

        /// <summary>
        /// These start from the global time line values, and ResetPlotXaxis reads the same values
        /// again before each new plot.
        /// </summary>
        protected float X_Min = GlobalPlotDataBase.Instance.X_TimeLine_Min;
        protected float X_Max = GlobalPlotDataBase.Instance.X_TimeLine_Max;
        protected float X_Range = GlobalPlotDataBase.Instance.X_TimeLine_Range;
        protected float X_Current = GlobalPlotDataBase.Instance.X_TimeLine_Current;
        protected double WaitTime = 0.1;
        protected float WindowLength = 80;

        /// <summary>
        /// The plot dictionaries stay null until GeneratePlotModel builds them, so ResetPlotModel
        /// must run after it, as both UpdateUI and StartPlot do.
        /// </summary>
        protected Dictionary<Guid, PlotModel> mPlotModelDictionary;
        protected Dictionary<Guid, BarPlotViewModel> mDynamometerPlotModelDict;
        protected Dictionary<Guid, IPlotDataSeries> mDataLineDictionary;
        protected Dictionary<Guid, BarPlotChannel> mDynamometerLineDictionary;
        protected Dictionary<Guid, Guid> mMaxValueSeriesDictionary;
        protected float mDataIndex;
        /// <summary>
        /// Set only by the task start and task complete handlers; PlayButtonClicked reads it right
        /// after StartPlot to tell whether a task actually began.
        /// </summary>
        protected bool mStartFlag;
        protected bool mRecordFlag;
        private Syncfusion.SfRadialMenu.Android.SfRadialMenu _RadialMenu;
        private int index = 0;
        public double DynamometerMaxValue;
        protected static string PACKAGE_NAME;
        private Util.SfTimePicker timePicker;
        protected System.Timers.Timer timer;
        /// <summary>
        /// Seconds left in the trial. It is reloaded from the global PipelineRunTime whenever the
        /// timer is rebuilt or a sensor is armed, and drops by one per timer tick.
        /// </summary>
        protected double CountDownSeconds = 0;
        /// <summary>
        /// StopTimer stops the timer and resets its display only while this is true; this class
        /// itself only clears it.
        /// </summary>
        protected bool isTimerRunning = false;
        protected double XMarker = 0;
        protected bool DoUpdateMaxValue;
        /// <summary>
        /// ResetPlotModel replaces this with an empty list at each new plot.
        /// </summary>
        protected List<TransformData[]> DataPacketsList;
        protected double AveragedMax = 0;
        protected bool isNormalizeEMGGraph;

        /// <summary>
        /// Counted up by each play press that starts a trial and compared with the global
        /// NumberofTrials.
        /// </summary>
        public abstract int CurrentTrialNumber { get; set; }
        public abstract string MajorFragmentTag { get; }
        /// <summary>
        /// OnAttach assigns this and every later handler and OnDetach read it back, so an
        /// implementation must keep the value it is given.
        /// </summary>
        protected abstract TopActivity mActivity { get; set; }
        public abstract event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public abstract event EventHandler<OnHideFragmentEventArgs> HideFragment;
        /// <summary>
        /// Returns null when no sensor can be locked; UpdateUI and StartPlot then stop before
        /// touching the pipeline.
        /// </summary>
        protected abstract DelsysAPI.Configurations.DataSource.BTDsConfig LockSensor();
        public abstract void InvalidateFragment(DelsysAPI.Transforms.TransformData[] data);
        public abstract void UpdateDynamometerData(double data);
        protected abstract void AddPlotViewWrapper();
        /// <summary>
        /// Called on each one-second tick, after CountDownSeconds has already been decreased.
        /// </summary>
        protected abstract void TimerElapsed();
        protected abstract void DisplayTrialSettingDialog();
        public abstract void ClearTable();
        protected abstract void ResetTimerUI();

        public virtual bool mAvailableFlag { get; set; }
        public virtual bool mRecordAvailableFlag { get; set; }

        protected virtual void GeneratePlotModel()
        {
            // The normalize setting is read once per plot build, so a change takes effect on the
            // next UpdateUI or StartPlot.
            isNormalizeEMGGraph = TrignoGlobal.Singleton.Instance.AppSetting.IsNormalizeEMGGraph;
            // Every dictionary is replaced rather than reused, so series from an earlier build are
            // dropped before AddPlotViewWrapper adds new ones.
            mDataLineDictionary = new Dictionary<Guid, IPlotDataSeries>();
            mPlotModelDictionary = new Dictionary<Guid, PlotModel>();
            mDynamometerLineDictionary = new Dictionary<Guid, BarPlotChannel>();
            mDynamometerPlotModelDict = new Dictionary<Guid, BarPlotViewModel>();
            mDynamometerLineDictionary.Clear();
            mDynamometerPlotModelDict.Clear();
            mPlotModelDictionary.Clear();
            mDataLineDictionary.Clear();

            mMaxValueSeriesDictionary = new Dictionary<Guid, Guid>();
            mMaxValueSeriesDictionary.Clear();
        }

        /// <summary>
        /// On attach, registers the event listeners
        /// </summary>
        /// <param name="context"></param>
        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            // The cast throws if the fragment is attached to any other activity type. The stored
            // activity lets OnDetach unsubscribe the same handlers.
            mActivity = (TopActivity)context;
            // Subscribe to messages from the activity
            mActivity.TaskStart += MActivity_TaskStart;
            mActivity.TaskComplete += MActivity_TaskComplete;
            mActivity.ScanComplete += MActivity_ScanComplete;
            mActivity.DrawerClose += MActivity_DrawerClose;
            mActivity.RecordDataStart += MActivity_RecordDataStart;
            mActivity.RecordDataStop += MActivity_RecordDataStop;
            // Building the timer here also loads CountDownSeconds before any trial starts.
            InitializeTimer();

        }

        /// <summary>
        /// On detach, removes the event listeners that OnAttach registered
        /// </summary>
        public override void OnDetach()
        {
            // Each handler added in OnAttach is removed here, so a detached fragment no longer
            // reacts to the activity's events.
            mActivity.TaskStart -= MActivity_TaskStart;
            mActivity.TaskComplete -= MActivity_TaskComplete;
            mActivity.ScanComplete -= MActivity_ScanComplete;
            mActivity.DrawerClose -= MActivity_DrawerClose;
            mActivity.RecordDataStart -= MActivity_RecordDataStart;
            mActivity.RecordDataStop -= MActivity_RecordDataStop;
            base.OnDetach();
        }

        private void InitializeTimer()
        {
            timer = new System.Timers.Timer();
            // One tick per second, matching the one-second decrement in Timer_Elapsed.
            timer.Interval = 1000;
            timer.Elapsed -= Timer_Elapsed;
            timer.Elapsed += Timer_Elapsed;
            CountDownSeconds = TrignoGlobal.Singleton.Instance.PipelineRunTime;
        }

        /// <summary>
        /// Timer Elapsed function 
        /// This method will decrement count down seconds per second
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so TimerElapsed
            // implementations must post any view changes to the UI thread.
            CountDownSeconds--;
            TimerElapsed();
        }

        /// <summary>
        /// Update the UI
        /// </summary>
        protected virtual void UpdateUI()
        {
            // As in StartPlot, a null configuration means no sensor could be locked; the pipeline
            // and the plot are then left as they are.
            var config = LockSensor();
            if (config == null)
            {
                return;
            }
            ArmSensor(config);
            GeneratePlotModel();
            ResetPlotModel();
            AddPlotViewWrapper();
        }


        /// <summary>
        /// Check for selected components
        /// </summary>
        public virtual void SelfCheck()
        {
            // Only the first pipeline is checked. A missing manager throws, which in
            // MActivity_ScanComplete also skips UpdateUI.
            if (PipelineController.Instance.PipelineIds[0].TrignoBtManager == null)
            {
                throw new Exception("No component ready yet!");
            }

            // The fragment counts as available when at least one component is in the Selected
            // state. For example, three paired sensors with none selected leave mAvailableFlag
            // false, so a play press shows only the not-ready toast.
            if (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected).ToList().Count == 0)
            {
                mAvailableFlag = false;
                Console.WriteLine("No component selected");
            }
            else
            {
                mAvailableFlag = true;
            }
        }

        /// <summary>
        /// Arm the sensor
        /// </summary>
        /// <param name="config"></param>
        protected virtual void ArmSensor(DelsysAPI.Configurations.DataSource.BTDsConfig config)
        {
            //Disarm pipeline only when it's arm or run
            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Armed
                || PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Run)
            {
                PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }
            Pipeline.ProcessState state = PipelineController.Instance.PipelineIds[0].CurrentState;

            PipelineController.Instance.PipelineIds[0].ApplyInputConfigurations(config);
            var outputconfig = mActivity.GenerateTransforms();

            bool complete = PipelineController.Instance.PipelineIds[0].ApplyOutputConfigurations(outputconfig);
            // The pipeline itself gets the largest run time a double holds. Trial length is
            // tracked instead by CountDownSeconds, reloaded just below from PipelineRunTime.
            PipelineController.Instance.PipelineIds[0].RunTime = Double.MaxValue;

            CountDownSeconds = TrignoGlobal.Singleton.Instance.PipelineRunTime;
        }

        /// <summary>
        /// Reset (Clear) plot model in multiple subplots
        /// </summary>
        protected virtual void ResetPlotModel()
        {
            // The X axis goes back to the global time line and mDataIndex restarts at zero, so the
            // next samples plot from the start of the window.
            ResetPlotXaxis();
            mDataIndex = 0;
            foreach (var v in mDataLineDictionary.Values)
            {
                v.Reset();
            }
            foreach (var v in mPlotModelDictionary.Values)
            {
                v.Reset();
            }

            // Per-trial values such as the dynamometer peak, the marker and the averaged maximum
            // start again from zero.
            DynamometerMaxValue = 0;
            XMarker = 0;
            DoUpdateMaxValue = false;
            DataPacketsList = new List<TransformData[]>();
            AveragedMax = 0;
        }

        /// <summary>
        /// Reset X axis
        /// </summary>
        protected virtual void ResetPlotXaxis()
        {
            X_Min = GlobalPlotDataBase.Instance.X_TimeLine_Min;
            X_Max = GlobalPlotDataBase.Instance.X_TimeLine_Max;
            X_Range = GlobalPlotDataBase.Instance.X_TimeLine_Range;
            X_Current = GlobalPlotDataBase.Instance.X_TimeLine_Current;
        }

        private void MActivity_RecordDataStop(object sender, RecordStopEventArgs e)
        {
            mRecordFlag = false;
        }

        private void MActivity_RecordDataStart(object sender, RecordStartEventArgs e)
        {
            mRecordFlag = true;
        }

        void MActivity_DrawerClose(object sender, OnDrawerCloseEventArgs e)
        {
            // While a task runs the selection is not rechecked, so closing the drawer mid-trial
            // leaves mAvailableFlag as it was.
            if (!mStartFlag)
            {
                SelfCheck();
            }
        }
        protected virtual void MActivity_ScanComplete(object sender, OnSensorScanCompleteEventArgs e)
        {
            // SelfCheck runs first so mAvailableFlag reflects the new scan. UpdateUI then arms the
            // pipeline and rebuilds the plots without starting a task.
            SelfCheck();
            UpdateUI();
        }
        protected virtual void MActivity_TaskComplete(object sender, TaskCompleteEventArgs e)
        {

            Console.WriteLine("Task Complete notifiction received in Line Plot Fragment: {0}", index++);
            mStartFlag = false;
            mRecordAvailableFlag = false;
            // Button visibility is posted with RunOnUiThread because the handler may run on
            // whichever thread raised the event.
            mActivity.RunOnUiThread(() =>
            {
                mPlayButton.Visibility = ViewStates.Visible;
                mStopButton.Visibility = ViewStates.Gone;
            });
            StopTimer();
            mActivity.StopTask();
            // With alternating hands, the next trial uses the opposite of the previous position:
            // Left becomes Right, and any other value becomes Left.
            if (TrignoGlobal.Singleton.Instance.IsAlternateHandPositionSelected)
            {
                if (TrignoGlobal.Singleton.Instance.PreviousHandPosition == Util.EvrorexHandPosition.Position.Left)
                    TrignoGlobal.Singleton.Instance.HandPosition = Util.EvrorexHandPosition.Position.Right;
                else
                    TrignoGlobal.Singleton.Instance.HandPosition = Util.EvrorexHandPosition.Position.Left;
            }

            // After the last trial, for example trial 3 of 3, the pre-trial setting flag is
            // cleared and the summary activity opens on the current folder. Because the flag is
            // cleared, the next play press resets the count and asks for new trial settings.
            if (CurrentTrialNumber >= TrignoGlobal.Singleton.Instance.NumberofTrials)
            {
                TrignoGlobal.Singleton.Instance.IsPreTrialSettingConfigured = false;
                mActivity.RunOnUiThread(() => {
                    Toast.MakeText(mActivity, GetString(Resource.String.trial_complete), ToastLength.Long)?.Show();
                });
                System.GC.Collect();
                var summaryActivityIntent = new Android.Content.Intent(mActivity, typeof(SummaryActivity));
                summaryActivityIntent.PutExtra("directory",  TrignoGlobal.Singleton.Instance.CurrentFolderPath);
                StartActivity(summaryActivityIntent);
            }
        }
        protected virtual void MActivity_TaskStart(object sender, TaskStartEventArgs e)
        {
            Console.WriteLine("Task Start notifiction received in Line Plot Fragment");
            mStartFlag = true;
            mRecordAvailableFlag = true;
        }
        protected virtual void StartPlot()
        {
            var config = LockSensor();
            if (config == null)
            {
                Toast.MakeText(Android.App.Application.Context, Resources.GetString(Resource.String.plot_error_sensor_screen),
                   ToastLength.Long)?.Show();
                return;

            }
            ArmSensor(config);
            GeneratePlotModel();
            ResetPlotModel();
            AddPlotViewWrapper();
            // mStartFlag is not set here; it changes only when the activity raises TaskStart.
            mActivity.StartTask();
        }

        /// <summary>
        /// When clicked the stop button, stop the plotting function
        /// </summary>
        protected virtual void StopPlot()
        {
            mActivity.StopTask();
        }

        /// <summary>
        /// Start button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void PlayButtonClicked(object sender, EventArgs e)
        {
            // Without a selected component, a press neither starts nor stops anything and shows
            // only the not-ready toast.
            if (mAvailableFlag)
            {
                // A press during a run stops plotting, recording and the timer, then swaps back to
                // the play button.
                if (mStartFlag)
                {
                    StopPlot();
                    mActivity.StopRecord();
                    StopTimer();
                    mPlayButton.Visibility = ViewStates.Visible;
                    mStopButton.Visibility = ViewStates.Gone;
                }
                else
                {
                    CurrentTrialNumber = CurrentTrialNumber + 1;
                    // Example: with 3 trials, completing trial 3 clears the setting flag. The next
                    // press counts 4, which is above 3, so the count goes back to 0 and the
                    // setting dialog opens instead of a trial. While the flag stays set, presses
                    // past the limit still start trials.
                    if (CurrentTrialNumber > TrignoGlobal.Singleton.Instance.NumberofTrials && !TrignoGlobal.Singleton.Instance.IsPreTrialSettingConfigured)
                    {
                        CurrentTrialNumber = 0;
                        ClearTable();
                        DisplayTrialSettingDialog();
                    }
                    else
                    {
                        // The timer is rebuilt so CountDownSeconds is reloaded before the plot
                        // starts.
                        InitializeTimer();
                        StartPlot();
                        // A refused start (no sensor could be locked) starts no task: the press then
                        // counts no trial and records nothing.
                        if (!mStartFlag)
                        {
                            CurrentTrialNumber = CurrentTrialNumber - 1;
                            return;
                        }
                        // Recording starts only after a task has begun, and the buttons then swap
                        // to show stop.
                        mActivity.StartRecord();
                        mPlayButton.Visibility = ViewStates.Gone;
                        mStopButton.Visibility = ViewStates.Visible;
                    }
                }
            }
            else
            {
                Toast.MakeText(Android.App.Application.Context, Resources.GetString(Resource.String.plot_error_sensor_notready),
                    ToastLength.Long)?.Show();
            }
        }

        private void StopTimer()
        {
            // Only a timer marked as running is stopped and has its display reset; otherwise the
            // call does nothing.
            if (isTimerRunning)
            {
                timer.Stop();
                isTimerRunning = false;
                ResetTimerUI();
            }
        }

        /// <summary>
        /// Pop up the MVC setting dialog
        /// </summary>
        public void PopMVCSettingDialog()
        {
            // The MVC dialog is refused during a trial. It is also refused when the first pipeline
            // has no components at all, counting every component rather than only the selected
            // ones that SelfCheck counts.
            if (mStartFlag)
            {
                Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.stop_trial_mvcset),
                    ToastLength.Long)?.Show();
                return;
            }
            if (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.ToList().Count == 0)
            {
                Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.select_sensor_mvcset),
                    ToastLength.Long)?.Show();
                return;
            }
            // The pipeline is disarmed before the dialog opens, so it stays disarmed until
            // ArmSensor runs again through UpdateUI or StartPlot.
            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Armed
               || PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Run)
            {
                PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }
            FragmentTransaction ft = mActivity.FragmentManager.BeginTransaction();
            TrignoMVCListDialog dialog = new TrignoMVCListDialog(mActivity, this);
            dialog.Cancelable = true;
            dialog.Show(ft, "mvclist");
        }

        public void ShowPicker()
        {
            string data = GetString(Resource.String.hand_position_array);
            int themeResId = 16974546;
            // Opens at 0 hours 10 minutes in 24-hour mode, and the chosen time is passed to
            // myCallback.
            var timePicker = new TimePickerDialog(mActivity, themeResId, myCallback, 0, 10, true);
            timePicker.Show();
        }

        void myCallback(object sender, TimePickerDialog.TimeSetEventArgs e)
        {
        }

        /// <summary>
        /// Performs the same reset as the over-limit branch of PlayButtonClicked: the count goes to
        /// zero, the table is cleared and trial settings are asked for again.
        /// </summary>
        internal void resetTrialSettings()
        {
            CurrentTrialNumber = 0;
            ClearTable();
            DisplayTrialSettingDialog();
        }
    }

    /// <summary>
    /// A dialog that hosts a Util.SfTimePicker built in its constructor with the given header.
    /// </summary>
    public class CustomTimePickerDialog : DialogFragment
    {
        Android.Content.Context mActivity;
        string header;
        private FrameLayout root;
        Util.SfTimePicker timePicker;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The picker built in the constructor is placed into the plotFormat frame of the
            // inflated timepicker layout.
            View v = inflater.Inflate(Resource.Layout.timepicker, container);

            root = v.FindViewById<FrameLayout>(Resource.Id.plotFormat);
            root.AddView(timePicker);

            return v;
        }

        public CustomTimePickerDialog(Android.Content.Context con, string header)
        {
            this.mActivity = con;
            this.header = header;
            // The picker is created here, before any view exists, so OnCreateView only has to
            // attach it.
            InitializePicker();
        }

        void InitializePicker()
        {
            timePicker = new Util.SfTimePicker(mActivity, header);
            // The picker opens with its StartTime value selected, on a white background.
            timePicker.SelectedItem = timePicker.StartTime;
            timePicker.BackgroundColor = Android.Graphics.Color.White;
            timePicker.ColumnHeaderHeight = 70;
            timePicker.PickerMode = Com.Syncfusion.SfPicker.PickerMode.Default;
        }

    }

}
