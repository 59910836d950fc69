/*
 * Runs the app's main screen. It loads the saved settings, builds one data pipeline over a Trigno
 * base station, and swaps the major fragments that share a single container. Scan results from the
 * pipeline become the shared sensor list. Force readings, from the Activ5 callbacks or from a BLE
 * scan, reach the shown fragment only when they come from the chosen grip source. StartRecord
 * relies on the channel table that GenerateTransforms fills, and it returns early unless StartTask
 * has the task running. From then until StopRecord, the data callback writes aligned RMS frames,
 * plus an optional force column, into one file per trial.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Configurations;
using DelsysAPI.Devices;
using DelsysAPI.Events;
using DelsysAPI.Pipelines;
using DelsysAPI.Transforms;
using DelsysAPI.Utils;
using NorroVia.TrignoEvent;
using NorroVia.TrignoFragment;
using NorroVia.TrignoGlobal;
using NorroVia.TrignoInterface;
using NorroVia.TrignoLayout;
using NorroVia.TrignoSensor;
using NorroVia.Util;
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Shpf;

namespace NorroVia.TrignoActivity
{
    /// <summary>
    /// The app's start: the toolbar, the sensor-list drawer and the major fragments, the pipeline of
    /// the base station, the dynamometers, and the recordings of each trial.
    /// </summary>
    [Activity(Label = "@string/app_name", MainLauncher = true)]
    public class MainActivity : TopActivity
    {
        /// <summary>
        /// The major fragment that data and force readings go to. ShowMajorFragment sets it, and so
        /// does each fragment's ShowFragment event; it can be null before the first fragment is
        /// shown.
        /// </summary>
        public IMajorFragment mCurrentMajorFragment;
        private Pipeline mPipeline;
        private CustomDrawerLayout mDrawerLayout;
        private MyActionBarDrawerToggle mDrawerToggle;
        private SensorListFragment2 mSensorListFragment;
        /// <summary>
        /// Tag of the fragment in the major container. ShowMajorFragment compares against it to
        /// skip a redundant switch, and it also holds the sensor placement tag while that workflow
        /// is shown.
        /// </summary>
        private string mCurrentTag;
        private SensorScanningDialog mScanningDialog;
        /// <summary>
        /// Samples of the first output channel counted since StartTask; compared against run time
        /// times sample rate to decide when a trial has enough data.
        /// </summary>
        private int mSamplesInTrial;
        /// <summary>
        /// Makes sure OnRequiredSamplesReached is raised at most once per trial; StartTask clears
        /// it.
        /// </summary>
        private bool mSamplesReachedRaised;
        /// <summary>
        /// Guards the recording fields below. They are read by the pipeline's data callback and
        /// replaced by StartRecord and StopRecord, so a frame is never written halfway through a
        /// swap.
        /// </summary>
        private readonly object mRecordLock = new object();
        /// <summary>
        /// Non-null exactly while frames are being written; StopRecord disposes it and sets it back
        /// to null.
        /// </summary>
        private ShpfWriter mRecordWriter;
        /// <summary>
        /// Output channel ids in ChannelIndex order, which fixes the column order of every written
        /// frame.
        /// </summary>
        private List<Guid> mRecordChannels;
        /// <summary>
        /// One buffer per recorded channel. Samples wait here until every channel has at least one,
        /// so frames stay aligned even when batches differ in length.
        /// </summary>
        private Dictionary<Guid, Queue<double>> mRecordQueues;
        /// <summary>
        /// True when the file has a force column after the RMS columns.
        /// </summary>
        private bool mRecordWithGrip;
        /// <summary>
        /// Most recent force from the chosen grip source. It is appended to each frame, and it is
        /// reset to 0 when a recording starts or the source drops out.
        /// </summary>
        private double mLatestForce;

        /// <summary>
        /// Settings are kept as JSON in the app's private files directory; OnCreate falls back to
        /// default UserSettings when the file is missing.
        /// </summary>
        private string SettingPath => Path.Combine(FilesDir.AbsolutePath, "EMGGripAppSetting.json");

        /// <summary>
        /// Settings may change only when neither a task nor a recording is running.
        /// </summary>
        public override bool IsChangeSettingAllowed { get { return !IsTaskRunning && !IsRecordRunning; } }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Both hooks send unhandled exceptions to the log, whichever runtime raises them.
            AndroidEnvironment.UnhandledExceptionRaiser += (sender, e) => e.Exception.ToLogUnhandledException();
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => ((Exception)e.ExceptionObject).ToLogUnhandledException();

            // The settings, display size and versions are stored on the shared singleton before
            // any fragment is created, so every fragment can read them.
            Singleton.Instance.AppSetting = File.Exists(SettingPath) ? new AppSettingReader(SettingPath).ReadSetting() : new UserSettings();
            Singleton.Instance.DisplayWidth = Resources.DisplayMetrics.WidthPixels;
            Singleton.Instance.DisplayHeight = Resources.DisplayMetrics.HeightPixels;
            Singleton.Instance.AppVersion = typeof(MainActivity).Assembly.GetName().Version.ToString();
            Singleton.Instance.DelsysAPIVersion = DelsysAPI.ApiInfo.Version;
            FileUtils.UpdateFileRecordTable(null);

            // The pipeline's events are subscribed before the UI exists. Their handlers only touch
            // views through RunOnUiThread and null checks, so an early event does no harm.
            mPipeline = PipelineController.Instance.AddPipeline(new TrignoBaseStation());
            mPipeline.TrignoBtManager.ComponentAdded += TrignoBtManager_ComponentAdded;
            mPipeline.TrignoBtManager.ComponentScanComplete += TrignoBtManager_ComponentScanComplete;
            mPipeline.TrignoBtManager.ComponentLost += TrignoBtManager_ComponentLost;
            mPipeline.TransformDataReady += Pipeline_TransformDataReady;

            // The layout must be set first: the drawer, the toolbar and the major fragment
            // container are all looked up in it.
            SetContentView(Resource.Layout.activity_main);
            SetSupportActionBar(FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar));
            SupportActionBar.SetTitle(Resource.String.app_name);
            mDrawerLayout = FindViewById<CustomDrawerLayout>(Resource.Id.drawer_layout);
            mDrawerToggle = new MyActionBarDrawerToggle(this, mDrawerLayout, Resource.String.navigation_drawer_open, Resource.String.app_name);
            mDrawerLayout.AddDrawerListener(mDrawerToggle);

            mSensorListFragment = new SensorListFragment2();
            // The Activ5 callback object only exists once the sensor list fragment has set it up,
            // so its force and disconnect events are wired from here. The false flag marks the
            // Activ5 source.
            mSensorListFragment.CallbacksInitialized += (sender, e) =>
            {
                Activ5BleCallback callback = ((SensorListFragment2)sender).active5callback;
                callback.mDidReceiveIsometric += (s, a) => ForwardForce(a.ForceValue, false);
                callback.mDeviceDisconnected += (s, a) => ForgetForce(false);
            };
            SupportFragmentManager.BeginTransaction().Add(Resource.Id.drawerLayoutFragmentContainer, mSensorListFragment).Commit();

            // The homepage is shown first, and the scan for the Evrorex dynamometer starts at once
            // without waiting.
            ShowMajorFragment(FragmentTag.HomepageTag);
            ConnectEvrorex();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Leaving the app keeps the settings: the sensors' entries (aliases, MVC targets) and the rest.
            TrignoBTSensorIdentifyDialog.SaveSetting();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.action_menu, menu);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            BaseRealTimeDataFragment plot = mCurrentMajorFragment as BaseRealTimeDataFragment;
            switch (item.ItemId)
            {
                // The MVC dialog opens from the shown plot if it is a real-time plot. Otherwise it
                // opens from the bar plot fragment, which MajorFragment creates hidden if it does
                // not exist yet.
                case Resource.Id.action_mvclist:
                    (plot ?? (BaseRealTimeDataFragment)MajorFragment(FragmentTag.BarPlotModeTag)).PopMVCSettingDialog();
                    return true;
                // Trial settings are always reset on the bar plot fragment, whichever fragment is
                // shown.
                case Resource.Id.action_resetTrialSetting:
                    ((BaseRealTimeDataFragment)MajorFragment(FragmentTag.BarPlotModeTag)).resetTrialSettings();
                    return true;
                case Resource.Id.action_setting:
                    ShowMajorFragment(FragmentTag.AppSettingTag);
                    return true;
                case Resource.Id.action_file:
                    ShowMajorFragment(FragmentTag.FileBrowserTag);
                    return true;
                case Resource.Id.action_unstructured:
                    ShowMajorFragment(FragmentTag.UnstructuredBarPlotModeTag);
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            // Back closes an open drawer first, then returns to the homepage. It only leaves the
            // app from the homepage, and a running task blocks the way home with a toast.
            if (IsDrawerOpenFlag)
            {
                mDrawerLayout.CloseDrawer(GravityCompat.Start);
            }
            else if (mCurrentTag != FragmentTag.HomepageTag)
            {
                if (IsGoHomePageAllowed)
                {
                    ShowMajorFragment(FragmentTag.HomepageTag);
                }
                else
                {
                    Toast.MakeText(this, Resource.String.Task_Is_Running, ToastLength.Short).Show();
                }
            }
            else
            {
                base.OnBackPressed();
            }
        }

        #region Major fragments
        /// <summary>
        /// Returns the fragment for a tag, building it on first use. The else branch makes every
        /// unknown tag fall back to the settings fragment.
        /// </summary>
        private Fragment MajorFragment(string tag)
        {
            Fragment fragment = FragmentManager.FindFragmentByTag(tag);
            if (fragment != null)
            {
                return fragment;
            }
            if (tag == FragmentTag.HomepageTag)
            {
                var home = new HomepageFragment2();
                home.ShowMuslePlacementScreen += Home_ShowMuslePlacementScreen;
                fragment = home;
            }
            else if (tag == FragmentTag.BarPlotModeTag)
            {
                fragment = new BarPlotFragment();
            }
            else if (tag == FragmentTag.UnstructuredBarPlotModeTag)
            {
                fragment = new UnstructuredBarPlotFragment();
            }
            else if (tag == FragmentTag.FileBrowserTag)
            {
                fragment = new FileBrowserFragment();
            }
            else
            {
                fragment = new AppSettingFragment();
            }
            IMajorFragment major = (IMajorFragment)fragment;
            // Each fragment can report itself as shown or ask to switch to another tag; both
            // events are routed back into this activity.
            major.ShowFragment += (sender, e) => mCurrentMajorFragment = e.ShowMajorFragment;
            major.SwitchFragment += (sender, e) => ShowMajorFragment(e.DestinationFragmentTag);
            if (tag == FragmentTag.HomepageTag || tag == FragmentTag.UnstructuredBarPlotModeTag)
            {
                // These two set no title of their own.
                major.ShowFragment += (sender, e) => SupportActionBar.SetTitle(Resource.String.app_name);
            }
            // The new fragment is added hidden, and CommitNow makes it findable by tag right away.
            // Without that, a second call before the transaction ran would create a duplicate.
            FragmentManager.BeginTransaction().Add(Resource.Id.majorFragmentContainer, fragment, tag).Hide(fragment).CommitNow();
            return fragment;
        }

        /// <summary>Hides the shown major fragment and shows the one under the tag, creating it on first use.</summary>
        public void ShowMajorFragment(string tag)
        {
            // Asking for the fragment already shown does nothing, so its state is kept.
            if (tag == mCurrentTag)
            {
                return;
            }
            Fragment next = MajorFragment(tag);
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            Fragment current = mCurrentTag == null ? null : FragmentManager.FindFragmentByTag(mCurrentTag);
            if (current != null)
            {
                transaction.Hide(current);
            }
            // mCurrentTag is updated only after the hide of the old fragment has been queued; the
            // old fragment is found through the previous tag.
            transaction.Show(next).Commit();
            mCurrentTag = tag;
            mCurrentMajorFragment = next as IMajorFragment;
        }

        /// <summary>
        /// Swaps in a fresh placement workflow and drops any earlier one. The current fragment is
        /// hidden rather than removed, so it keeps its state when the workflow ends.
        /// </summary>
        private void Home_ShowMuslePlacementScreen(object sender, MusclePairEventArgs e)
        {
            Fragment old = FragmentManager.FindFragmentByTag(FragmentTag.SensorPlacementTag);
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            if (old != null)
            {
                transaction.Remove(old);
            }
            // The Customized choice lets the user pick the muscles; any other choice passes the
            // two preset muscles and their acronyms.
            SensorPlacementCustomizedWorkflow placement = e.MusclePairSelection == AppUtils.MusclePair.Customized
                ? new SensorPlacementCustomizedWorkflow(this, Singleton.Instance.SensorList)
                : new SensorPlacementCustomizedWorkflow(this, Singleton.Instance.SensorList, e.Muscle1, e.Muscle2, e.MuscleAcronym1, e.MuscleAcronym2);
            // When the workflow finishes, it removes itself and hands off to the destination
            // fragment. Because mCurrentTag still holds the placement tag, that switch is never
            // skipped, even when the destination is the homepage.
            placement.SwitchFragment += (s, a) =>
            {
                FragmentManager.BeginTransaction().Remove(placement).Commit();
                ShowMajorFragment(a.DestinationFragmentTag);
            };
            Fragment current = FragmentManager.FindFragmentByTag(mCurrentTag);
            transaction.Hide(current).Add(Resource.Id.majorFragmentContainer, placement, FragmentTag.SensorPlacementTag).Commit();
            // mCurrentMajorFragment is left on the hidden fragment, since the workflow is not
            // registered as a major fragment.
            mCurrentTag = FragmentTag.SensorPlacementTag;
        }
        #endregion

        #region Sensors
        private void TrignoBtManager_ComponentAdded(object sender, ComponentAddedEventArgs e)
        {
            RunOnUiThread(() =>
            {
                // Only the first component added during a scan opens the scanning dialog; later
                // ones find it already set.
                if (mScanningDialog == null)
                {
                    mScanningDialog = new SensorScanningDialog();
                    mScanningDialog.Show(FragmentManager.BeginTransaction(), "scanning");
                }
            });
        }

        private void TrignoBtManager_ComponentScanComplete(object sender, ComponentScanCompleteEventArgs e)
        {
            RunOnUiThread(() =>
            {
                // The scan's result replaces the whole sensor list, and each sensor's saved entry
                // is matched by its id.
                mScanningDialog?.Dismiss();
                mScanningDialog = null;
                var settings = Singleton.Instance.AppSetting._SensorItemDictionary;
                List<SensorItem> items = new List<SensorItem>();
                foreach (SensorTrignoBt sensor in e.Components)
                {
                    settings.TryGetValue(sensor.Id, out SensorSetting saved);
                    // Values missing from the settings get defaults. TargetMVC becomes 0, MVCRatio
                    // 1, SensorGPIO 0, and the mode becomes the sensor's current sample mode name,
                    // or an empty string if it has none. SensorIndex is the sensor's position in
                    // this scan.
                    SensorItem item = new SensorItem
                    {
                        SensorIndex = items.Count,
                        Sensor = sensor,
                        SensorID = sensor.Id,
                        SensorName = sensor.Name,
                        SensorUUID = sensor.Id.ToString(),
                        SerialNumber = sensor.SerialNumber,
                        FirmwareVersion = sensor.FirmwareVersion,
                        SensorType = sensor.SensorType,
                        AliasName = saved?.AliasName,
                        SensorMode = saved?.SensorMode ?? sensor.SensorConfiguration.SampleMode?.Name ?? string.Empty,
                        TargetMVC = saved?.TargetMVC ?? 0,
                        IsTarget = saved?.IsTarget ?? false,
                        MVCRatio = saved?.MVCRatio ?? 1,
                        SensorGPIO = saved?.SensorGPIO ?? 0,
                        IsSelected = sensor.State == SelectionState.Selected
                    };
                    // A saved or current mode is applied back to the sensor's configuration; an
                    // empty mode leaves the sensor unchanged.
                    if (item.SensorMode.Length > 0)
                    {
                        sensor.SensorConfiguration.SelectSampleMode(item.SensorMode);
                    }
                    items.Add(item);
                }
                Singleton.Instance.SensorList = items;
                OnSensorScanComplete(new OnSensorScanCompleteEventArgs());
            });
        }

        private void TrignoBtManager_ComponentLost(object sender, ComponentLostEventArgs e)
        {
            RunOnUiThread(() =>
            {
                // The lost sensor is dropped from the shared list before listeners hear of it, so
                // they see the list without it.
                Singleton.Instance.SensorList.RemoveAll(s => s.SensorID == e.Component.Id);
                OnComponentLost(e);
            });
        }

        /// <summary>Refreshes the drawer's sensor rows when the drawer has closed, and tells the fragments.</summary>
        public override void UpdateSensorList()
        {
            RunOnUiThread(() =>
            {
                (FindViewById<ExpandableListView>(Resource.Id.mExpandableListView)?.ExpandableListAdapter as BaseExpandableListAdapter)?.NotifyDataSetChanged();
                OnDrawerClose(new OnDrawerCloseEventArgs());
            });
        }
        #endregion

        #region Dynamometers
        /// <summary>Scans for the Evrorex dynamometer (a Nordic UART peripheral) and streams its force.</summary>
        private async void ConnectEvrorex()
        {
            // The connection-lost handler handles any device the adapter loses. It clears the
            // dynamometer, forgets the Evrorex reading and tells the listeners.
            Plugin.BLE.Abstractions.Contracts.IAdapter adapter = CrossBluetoothLE.Current.Adapter;
            adapter.DeviceConnectionLost += (sender, e) => RunOnUiThread(() =>
            {
                Singleton.Instance.ThirdPartyBLEDevice = null;
                ForgetForce(true);
                OnThirdPartyComponentLost(e);
            });
            adapter.DeviceDiscovered += async (sender, e) =>
            {
                // Once a dynamometer is stored, further discoveries are ignored.
                if (Singleton.Instance.ThirdPartyBLEDevice != null)
                {
                    return;
                }
                try
                {
                    await adapter.StopScanningForDevicesAsync();
                    await adapter.ConnectToDeviceAsync(e.Device);
                    IService service = await e.Device.GetServiceAsync(ExtraBLEPeripheralGUIDs.EvrorexNordicUARTService);
                    ICharacteristic tx = await service.GetCharacteristicAsync(ExtraBLEPeripheralGUIDs.EvrorexTXCharacteristic);
                    // Each notification carries ASCII text in kilograms, parsed with the invariant
                    // culture. For example, a payload of " 12.5\r\n" trims to "12.5" and gives
                    // 12.5, while text that does not parse is dropped.
                    tx.ValueUpdated += (s, a) =>
                    {
                        if (double.TryParse(Encoding.ASCII.GetString(a.Characteristic.Value).Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double kg))
                        {
                            ForwardForce(kg, true);
                        }
                    };
                    await tx.StartUpdatesAsync();
                    // The device is stored, and listeners are told, only after notifications have
                    // started, so a half-connected device is never recorded as connected.
                    RunOnUiThread(() =>
                    {
                        Singleton.Instance.ThirdPartyBLEDevice = e.Device;
                        OnThirdPartyComponentConnected(e);
                    });
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Evrorex connection failed: " + ex.Message);
                }
            };
            try
            {
                // The scan is filtered by the UART service id, so only peripherals that advertise
                // it are discovered.
                await adapter.StartScanningForDevicesAsync(new[] { ExtraBLEPeripheralGUIDs.EvrorexNordicUARTService });
            }
            catch (Exception ex)
            {
                Console.WriteLine("BLE scan failed: " + ex.Message);
            }
        }

        /// <summary>Hands a force reading of the chosen grip source to the shown fragment.</summary>
        private void ForwardForce(double force, bool fromEvrorex)
        {
            // The plots build their gauge for the chosen source only.
            if (fromEvrorex != Singleton.Instance.IsEvrorexSelected)
            {
                return;
            }
            // The reading is kept even when no task is running, so that a recording that starts
            // later has a current force value.
            mLatestForce = force;
            // The plots take force during a trial only: their grip cell is that trial's.
            RunOnUiThread(() =>
            {
                if (IsTaskRunning)
                {
                    mCurrentMajorFragment?.UpdateDynamometerData(force);
                }
            });
        }

        /// <summary>Forgets the last reading when the chosen grip source drops out, so that no recording holds it on.</summary>
        private void ForgetForce(bool fromEvrorex)
        {
            // A disconnect from the other source leaves the reading alone. For example, losing the
            // Activ5 while Evrorex is chosen keeps the current value.
            if (fromEvrorex == Singleton.Instance.IsEvrorexSelected)
            {
                mLatestForce = 0;
            }
        }
        #endregion

        #region Task and recording
        public override OutputConfig GenerateTransforms()
        {
            OutputConfig config = new OutputConfig();
            // The channel table is rebuilt each time, so output ids from an earlier configuration
            // never linger.
            mOuputChannelDict = new Dictionary<Guid, TrignoChannel>();
            foreach (SensorItem item in Singleton.Instance.SensorList.Where(s => s.Sensor.State == SelectionState.Selected))
            {
                string parentName = item.AliasName ?? item.SensorName;
                // A channel placed on a muscle is named by its latest placement, e.g. "lFDS EMG RMS 0".
                List<string> placed = null;
                Singleton.Instance.channelAliasNames?.TryGetValue(item.SensorID.ToString(), out placed);
                // Generated EMG channel names are needed only when the sensor has placement
                // aliases; otherwise placedNames stays null and the default name is used.
                string[] placedNames = placed == null ? null : AppUtils.GetEMGChannelNames(item.Sensor.SensorConfiguration, item.Sensor.Name, item.SensorIndex, item.Sensor.BtChannels.Count);
                foreach (var channel in item.Sensor.BtChannels)
                {
                    // Each sensor channel gets its own RMS transform, and its output id keys the
                    // table. The ChannelIndex is the table's size at insertion, so indices run 0,
                    // 1, 2 across all selected sensors.
                    TransformRMS rms = new TransformRMS();
                    var output = rms.AddInputChannel(channel);
                    config.Transforms.Add(rms);
                    // The last alias ending in a space plus the generated name wins. For example,
                    // a generated "EMG 1" with aliases "lFDS EMG 1" then "rFDS EMG 1" gives "rFDS
                    // EMG 1". With no match, the channel is named "<channel name> RMS".
                    string channelName = placedNames?[channel.Index] == null ? null : placed.LastOrDefault(a => a.EndsWith(" " + placedNames[channel.Index]));
                    mOuputChannelDict[output.Id] = new TrignoChannel(output.Id, channelName ?? channel.Name + " RMS", item.SensorID, parentName,
                        mOuputChannelDict.Count, output.SampleRate, 1, TrignoChannelTypes.RMS, output.Unit, channel.RangeMin, channel.RangeMax, 1);
                }
            }
            return config;
        }

        public override async void StartTask()
        {
            // The counters are reset and the running flag is set before the pipeline starts, so
            // the first batch is drawn and counted.
            mSamplesInTrial = 0;
            mSamplesReachedRaised = false;
            IsTaskRunning = true;
            OnTaskStart(new TaskStartEventArgs());
            // If the pipeline fails to start, StopTask still runs its body, because IsTaskRunning
            // was already set. Listeners then get TaskComplete after the earlier TaskStart.
            if (!await mPipeline.Start())
            {
                Toast.MakeText(this, Resource.String.plot_error_sensor_notready, ToastLength.Long).Show();
                await StopTask();
            }
        }

        /// <summary>Stops the pipeline; TaskComplete follows once, after this call has returned.</summary>
        public override async Task StopTask()
        {
            // Repeated stops do nothing; only the first raises TaskComplete.
            if (!IsTaskRunning)
            {
                return;
            }
            // The flag is cleared before awaiting the stop, so batches that arrive while stopping
            // are no longer forwarded to the fragment.
            IsTaskRunning = false;
            await mPipeline.Stop();
            mDrawerLayout.Post(() => OnTaskComplete(new TaskCompleteEventArgs()));
        }

        private void Pipeline_TransformDataReady(object sender, TransformDataReadyEventArgs e)
        {
            lock (mRecordLock)
            {
                if (mRecordWriter != null)
                {
                    // Batches for channels outside the record set are skipped. For example, if
                    // channel A brings 3 samples and B brings 2, two frames are written and A's
                    // third sample waits for the next batch.
                    foreach (TransformData data in e.Data.Where(d => mRecordQueues.ContainsKey(d.Id)))
                    {
                        data.Data.ForEach(mRecordQueues[data.Id].Enqueue);
                    }
                    while (mRecordQueues.Values.All(q => q.Count > 0))
                    {
                        List<float> frame = mRecordChannels.Select(id => (float)mRecordQueues[id].Dequeue()).ToList();
                        if (mRecordWithGrip)
                        {
                            // The force column repeats the latest reading for each frame, with no
                            // resampling.
                            frame.Add((float)mLatestForce);
                        }
                        mRecordWriter.WriteDataFrame(frame.ToArray());
                    }
                }
            }
            RunOnUiThread(() =>
            {
                // The UI work runs after the lock is released, and it checks the running flag
                // again, because the task may have stopped since the batch arrived.
                if (!IsTaskRunning || mCurrentMajorFragment == null)
                {
                    return;
                }
                mCurrentMajorFragment.InvalidateFragment(e.Data);
                TrignoChannel first = mOuputChannelDict?.Values.FirstOrDefault();
                TransformData firstData = first == null ? null : e.Data.FirstOrDefault(d => d.Id == first.ChannelGuid);
                // Only the first channel in the table is counted. For example, with a 10 s run
                // time and that channel at 100 Hz, the event fires once 1000 samples have arrived.
                mSamplesInTrial += firstData?.Data.Count ?? 0;
                if (!mSamplesReachedRaised && first != null && mSamplesInTrial >= Singleton.Instance.PipelineRunTime * first.Frequency)
                {
                    mSamplesReachedRaised = true;
                    OnRequiredSamplesReached(EventArgs.Empty);
                }
            });
        }

        public override void StartRecord()
        {
            if (!IsTaskRunning)
            {
                // The pipeline did not start: there is nothing to record.
                return;
            }
            UserSettings settings = Singleton.Instance.AppSetting;
            FileUtils.UpdateFileRecordTable(null);
            // A blank subject id falls back to "Subject" in folder and file names.
            string subject = string.IsNullOrWhiteSpace(Singleton.Instance.SubjectId) ? "Subject" : Singleton.Instance.SubjectId.Trim();
            FileRecord record = settings._FileRecordDictionary[settings._FavouriteDataLocation];
            // Without a shown fragment, the trial number is taken as 1, which starts a new run.
            int trial = mCurrentMajorFragment?.CurrentTrialNumber ?? 1;
            // The run index is not saved between starts: a new session never writes into an earlier run's folder.
            while (trial <= 1 && Directory.Exists(Path.Combine(settings._FavouriteDataLocation, subject + "_Run" + record.RunIndex)))
            {
                record.RunIndex++;
            }
            int run = record.RunIndex;
            string folder = Path.Combine(settings._FavouriteDataLocation, subject + "_Run" + run);
            Directory.CreateDirectory(folder);
            // For example, with HandPosition "Right", trial 2 of run 3 is written to
            // Subject_Run3_Trial2_Right.shpf inside Subject_Run3.
            string file = Path.Combine(folder, subject + "_Run" + run + "_Trial" + trial + "_" + Singleton.Instance.HandPosition + ".shpf");

            string start = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff");
            // The channel parameters follow ChannelIndex order, matching the frame order that the
            // data callback writes, and all share one UTC start stamp.
            List<ShpfChannelParameter> parameters = mOuputChannelDict.Values.OrderBy(c => c.ChannelIndex).Select(c => new ShpfChannelParameter
            {
                Name = c.ParentName + ":" + c.ChannelName,
                InternalName = "Trigno " + c.ChannelName,
                Unit = c.Unit,
                StartTime = start,
                PerChannelSampleRate = c.Frequency,
                RangeMin = c.MinValue,
                RangeMax = c.MaxValue,
                SystemChannelNumber = c.ChannelIndex
            }).ToList();
            bool evrorex = Singleton.Instance.IsEvrorexSelected;
            bool grip = evrorex ? Singleton.Instance.ThirdPartyBLEDevice != null : Singleton.Instance.Activ5Device != null;
            // The force channel is added only when the chosen source has a connected device and at
            // least one RMS channel exists. It borrows the first channel's sample rate, because
            // one reading is written per frame. Its SystemChannelNumber is the next free index.
            if (grip && parameters.Count > 0)
            {
                parameters.Add(new ShpfChannelParameter
                {
                    Name = (evrorex ? "Evrorex Dynamometer" : "Activ5 Dynamometer") + ":Force",
                    InternalName = evrorex ? "Evrorex Force" : "Activ5 Force",
                    Unit = evrorex ? "kg" : "N",
                    StartTime = start,
                    PerChannelSampleRate = parameters[0].PerChannelSampleRate,
                    RangeMax = evrorex ? 90 : 2000,
                    SystemChannelNumber = parameters.Count
                });
            }
            // The queues, channel order, grip flag and writer are all set under the lock, so the
            // data callback never sees a writer without its queues.
            lock (mRecordLock)
            {
                mRecordChannels = mOuputChannelDict.Values.OrderBy(c => c.ChannelIndex).Select(c => c.ChannelGuid).ToList();
                mRecordQueues = mRecordChannels.ToDictionary(id => id, id => new Queue<double>());
                // The grip column exists exactly when the parameters outnumber the RMS channels.
                mRecordWithGrip = parameters.Count > mRecordChannels.Count;
                // The force is reset so that a reading taken before this recording is not written;
                // frames before the next reading carry 0.
                mLatestForce = 0;
                mRecordWriter = new ShpfWriter(File.Create(file), parameters);
            }
            Singleton.Instance.CurrentFolderPath = folder;
            IsRecordRunning = true;
            OnRecordDataStart(new RecordStartEventArgs());
        }

        public override void StopRecord()
        {
            // Disposing under the lock keeps the data callback from writing to a closed writer.
            lock (mRecordLock)
            {
                mRecordWriter?.Dispose();
                mRecordWriter = null;
            }
            // RecordStop is raised only when a recording was running, so a repeated or early stop
            // stays silent.
            if (IsRecordRunning)
            {
                IsRecordRunning = false;
                OnRecordDataStop(new RecordStopEventArgs());
            }
        }
        #endregion
    }
}
