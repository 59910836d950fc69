/*
 * Lets the user scan for and pick sensors, in two lists: BT sensors from the first pipeline's
 * TrignoBtManager in an expandable list, and force devices in a plain list. A scan, started by the
 * button or by the activity's StartScan event, starts an A5 BLE search and then disconnects
 * current components, disarms the pipeline and runs a pipeline scan. The activity's ScanComplete
 * event rebuilds the sensor list from the shared singleton's SensorList, and the A5 callback
 * events connect to the first device found and refresh the force list. The singleton's SensorList,
 * Activ5Device, ThirdPartyBLEDevice and IsEvrorexSelected are the state shared with the rest of
 * the program.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Android.Bluetooth;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Service.Controls;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using NorroVia.TrignoInterface;
using Java.Util;
using Android.Support.V4.Text;
using DelsysAPI.Contracts;
using DelsysAPI.Pipelines;
using DelsysAPI.Events;
using DelsysAPI.Components;
using DelsysAPI.Components.TrignoBT;
using NorroVia.Util;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using NorroVia.TrignoGlobal;
using NorroVia.TrignoSensor;
using NorroVia.TrignoLayout;
using NorroVia.TrignoEvent;
using NorroVia.TrignoActivity;
using SYMELOR.Com.A5bluetoothlibrary;
using NorroVia.TrignoAdapter;

namespace NorroVia.TrignoFragment
{
    public class SensorListFragment2 : Android.Support.V4.App.Fragment, TrignoInterface.IMvcFragment
    {
        /// <summary>
        /// Set in OnAttach; every view update below goes through its RunOnUiThread, so these
        /// methods can only run after attach.
        /// </summary>
        private TopActivity mActivity;
        /// <summary>
        /// OnCreateView hands this same list object to the first adapter and to the singleton's
        /// SensorList; MActivity_ScanComplete later replaces it with whatever list the singleton
        /// then holds.
        /// </summary>
        private List<SensorItem> mItems = new List<SensorItem>();

        private static string PACKAGE_NAME;

        private ExpandableListView mExpandableListView;
        private ExpandableListView mThirdPartyExpandableListView;
        private Button TrignoScanButton;
        private Button ThirdPartyScanButton;


        /// <summary>
        /// Despite its name this is a plain ListView with one row per known force device, rebuilt
        /// in full by UpdateDynamometerListView.
        /// </summary>
        private ListView mForceSensorsExpandListView;
        private Button mForceScanButton;
        private ProgressBar mForceProgress;
        private Button mScanButton;


        private Button mTrignoScanButton;
        private ProgressBar mTrignoProgress;
        /// <summary>
        /// Created in InitializeCallbacks during attach and handed to A5DeviceManager at the start
        /// of each scan, so found, connected and error events arrive at the handlers below.
        /// </summary>
        public Activ5BleCallback active5callback;
        /// <summary>
        /// Devices reported during the current A5 search, in the order found; index 0 is the one
        /// connected when the search completes, and the list is cleared on connect or on an empty
        /// search.
        /// </summary>
        private List<A5Device> A5deviceList;

        /// <summary>
        /// Raised only when the fragment becomes hidden, never when it is shown again.
        /// </summary>
        public event EventHandler<EventArgs> ListViewHidden;
        public event EventHandler<OnSensorScanCompleteEventArgs> ScanComplete;
        public event EventHandler<OnSaveDataChangeEventArgs> SaveDataChange;
        /// <summary>
        /// Raised at the end of InitializeCallbacks, so listeners run during OnAttach, before the
        /// view exists.
        /// </summary>
        public event EventHandler CallbacksInitialized;

        public bool mMvcFlag
        {
            get; set;
        }

        /// <summary>
        /// The activity must be a TopActivity, or the cast throws. Its events are subscribed here,
        /// and unsubscribed in OnDetach, and callbacks are created before any view exists.
        /// </summary>
        public override void OnAttach(Context activity)
        {
            base.OnAttach(activity);
            
            mActivity = (TopActivity)activity;

            mActivity.StartScan += MActivity_StartScan;
            mActivity.ScanComplete += MActivity_ScanComplete;
            mActivity.ComponentLost += MActivity_ComponentLost;
            mActivity.ThirdPartyComponentLost += MActivity_ThirdPartyComponentLost;
            mActivity.ThirdPartyComponentConnected += MActivity_ThirdPartyComponentConnected;

            // Runs before any scan can start, so active5callback is never null when
            // MSwipeRefreshLayout_Refresh passes it to the device manager.
            InitializeCallbacks();

            PACKAGE_NAME = mActivity.PackageName;
        }

        public override void OnDetach()
        {
            base.OnDetach();
            // Each removal mirrors a subscription in OnAttach, so a detached fragment stops
            // reacting to the activity's scan and connection events.
            mActivity.StartScan -= MActivity_StartScan;
            mActivity.ScanComplete -= MActivity_ScanComplete;
            mActivity.ComponentLost -= MActivity_ComponentLost;
            mActivity.ThirdPartyComponentLost -= MActivity_ThirdPartyComponentLost;
            mActivity.ThirdPartyComponentConnected -= MActivity_ThirdPartyComponentConnected;
        }

        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);
            if (hidden == true)
            {
                ListViewHidden?.Invoke(this, new EventArgs());
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View rootView = inflater.Inflate(Resource.Layout.fragment_sensorlist2, container, false);

            mExpandableListView = rootView.FindViewById<ExpandableListView>(Resource.Id.mExpandableListView);
            // The adapter is bound to pipeline index 0, so PipelineIds must already hold at least
            // one pipeline when the view is created.
            mExpandableListView.SetAdapter(new ExpandableTrignoBTListAdapter(mActivity, this, mItems, PipelineController.Instance.PipelineIds[0].TrignoBtManager));

            // Set a custom height for mExpandableListView
            LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, TrignoGlobal.Singleton.Instance.DisplayHeight * 10 / 27);
            // The height is integer arithmetic: a display height of 2160 gives 2160 * 10 / 27 =
            // 800 pixels.
            mExpandableListView.LayoutParameters = layoutParams;

            mTrignoProgress = rootView.FindViewById<ProgressBar>(Resource.Id.trignoprogress);

            mForceSensorsExpandListView = rootView.FindViewById<ListView>(Resource.Id.mForceSensorsExpandListView);
            // Fills the force list from whatever devices the singleton holds now, which may be
            // none, giving an empty list.
            UpdateDynamometerListView();
            mForceSensorsExpandListView.ItemClick += MForceSensorsExpandListView_ItemClick;

            mForceProgress = rootView.FindViewById<ProgressBar>(Resource.Id.forceprogress);

            mScanButton = rootView.FindViewById<Button>(Resource.Id.ScanButton);
            mScanButton.Click += ScanButton_Click;

            // Publishes this fragment's list object to the singleton, so code reading SensorList
            // reaches the same list the adapter shows.
            TrignoGlobal.Singleton.Instance.SensorList = mItems;

            return rootView;
        }

        private void ScanButton_Click(object sender, EventArgs e)
        {
            MSwipeRefreshLayout_Refresh(sender, e);
        }

        /// <summary>
        /// Both guard refusals only hide the progress bars and show a toast, leaving the scan
        /// button as it was. Past them, the button is disabled and is re-enabled only by the A5
        /// callbacks or by the catch block. The A5 search runs alongside the pipeline work. The
        /// pipeline scan's results arrive later through the activity's ScanComplete event, not
        /// through this method's return.
        /// </summary>
        private async void MSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            if (mActivity.IsTaskRunning == true)
            {
                DoShowProgressBar(mTrignoProgress, false);
                DoShowProgressBar(mForceProgress, false);
                Android.Widget.Toast.MakeText(Android.App.Application.Context, Resource.String.taskrunning, Android.Widget.ToastLength.Long).Show();
                return;
            }

            if (mActivity.IsChangeSettingAllowed == false)
            {
                DoShowProgressBar(mTrignoProgress, false);
                DoShowProgressBar(mForceProgress, false);
                Android.Widget.Toast.MakeText(Android.App.Application.Context, Resource.String.notAllowedSensor, Android.Widget.ToastLength.Long).Show();
                return;
            }
            try
            {
                EnableScanButton(false);
                DoShowProgressBar(mTrignoProgress, true);
                DoShowProgressBar(mForceProgress, true);

                // The device manager is initialised and given the callback before ScanForDevices,
                // so every device found is reported to Active5callback_mDeviceFound.
                A5DeviceManager.Instance.InitializeDeviceManager(mActivity);
                A5DeviceManager.Instance.SetCallback(active5callback);
                A5DeviceManager.Instance.ScanForDevices();

                List<SensorTrignoBt> tempList = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components;
                if (tempList.Count != 0)
                {
                    // The loop walks a ToList copy, so it never enumerates the live Components
                    // list while components are disconnected one at a time.
                    foreach (SensorTrignoBt sensor in PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.ToList())
                    {
                        await PipelineController.Instance.PipelineIds[0].TrignoBtManager.DisconnectComponentAsync(sensor);
                    }
                    // The five second wait happens only when at least one component was
                    // disconnected; with none, the pipeline steps follow at once.
                    await Task.Delay(5000);
                }

                // Disarming is attempted only in the Connected or Streaming state; in any other
                // state the scan is called directly.
                if(PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Connected || PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Streaming)
                {
                    bool isdisarmed = await PipelineController.Instance.PipelineIds[0].DisarmPipeline();
                }

                bool status = await PipelineController.Instance.PipelineIds[0].Scan();
                if(status == false)
                {
                    Android.Widget.Toast.MakeText(Android.App.Application.Context, "You sure you want to do this?", Android.Widget.ToastLength.Long).Show();
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("scan exception");
                EnableScanButton(true);
                DoShowProgressBar(mTrignoProgress, false);
                DoShowProgressBar(mForceProgress, false);
                Android.Widget.Toast.MakeText(Android.App.Application.Context, ex.Message, Android.Widget.ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Purely visual: the clicked row fades from 30% to full opacity over 1000 ms, and no
        /// selection changes.
        /// </summary>
        private void MForceSensorsExpandListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Android.Views.Animations.Animation animation = new Android.Views.Animations.AlphaAnimation(0.3f, 1);
            animation.Duration = 1000;
            e.View.StartAnimation(animation);
        }

        /// <summary>
        /// Only the pipeline progress bar is hidden here; the force progress bar is hidden by the
        /// A5 callbacks.
        /// </summary>
        private void MActivity_ScanComplete(object sender, OnSensorScanCompleteEventArgs e)
        {
            DoShowProgressBar(mTrignoProgress, false);

            mItems = TrignoGlobal.Singleton.Instance.SensorList;

            ExpandableTrignoBTListAdapter adapter = new ExpandableTrignoBTListAdapter(mActivity, this, mItems, PipelineController.Instance.PipelineIds[0].TrignoBtManager);
            mExpandableListView.SetAdapter(adapter);
            UpdateDynamometerListView();

            // Two or fewer sensors get a third of the display height, otherwise the wider share:
            // at 2160 pixels that is 720 versus 800.
            if (mItems.Count <= 2)
            {
                LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, TrignoGlobal.Singleton.Instance.DisplayHeight / 3);
                mExpandableListView.LayoutParameters = layoutParams;
            }
            else
            {
                LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, TrignoGlobal.Singleton.Instance.DisplayHeight * 10/ 27);
                mExpandableListView.LayoutParameters = layoutParams;
            }
        }

        /// <summary>
        /// Writes mItems back to the singleton, then rebuilds the sensor adapter on the UI thread
        /// from that list and the current manager.
        /// </summary>
        private void MActivity_ComponentLost(object sender, ComponentLostEventArgs e)
        {
            TrignoGlobal.Singleton.Instance.SensorList = mItems;

            mActivity.RunOnUiThread(() =>
           {
               Android.Widget.Toast.MakeText(Android.App.Application.Context, Resource.String.trignodisconnectedwarning, Android.Widget.ToastLength.Long).Show();
               mExpandableListView.SetAdapter(new ExpandableTrignoBTListAdapter(mActivity, this, mItems, PipelineController.Instance.PipelineIds[0].TrignoBtManager));
           });
        }

        private void MActivity_ThirdPartyComponentLost(object sender, DeviceEventArgs e)
        {
            mActivity.RunOnUiThread(() =>
           {
               Android.Widget.Toast.MakeText(Android.App.Application.Context, Resource.String.disconnect_warning, Android.Widget.ToastLength.Long).Show();

               // A new adapter is built and the lost device removed from it before it is attached,
               // so the list never shows that device; the force list is then rebuilt from the
               // singleton.
               ExpandableTrignoBTListAdapter adapter = new ExpandableTrignoBTListAdapter(mActivity, this, mItems, PipelineController.Instance.PipelineIds[0].TrignoBtManager);
               adapter.RemoveThirdPartyBLE(e.Device);
               mExpandableListView.SetAdapter(adapter);

               UpdateDynamometerListView();
           });
        }

        private void MActivity_ThirdPartyComponentConnected(object sender, DeviceEventArgs e)
        {
            UpdateDynamometerListView();
        }

        /// <summary>
        /// Runs the same scan path as the scan button, guards included.
        /// </summary>
        private void MActivity_StartScan(object sender, EventArgs e)
        {
            MSwipeRefreshLayout_Refresh(sender, e);
        }

        /// <summary>
        /// Each attach makes a fresh device list and callback object and wires all five A5 events
        /// to this fragment.
        /// </summary>
        private void InitializeCallbacks()
        {
            A5deviceList = new List<A5Device>();
            active5callback = new Activ5BleCallback();
            active5callback.mDeviceFound += Active5callback_mDeviceFound;
            active5callback.mSearchCompleted += Active5callback_mSearchCompleted;
            active5callback.mDeviceConnected += Active5callback_mDeviceConnected;
            active5callback.mDeviceDisconnected += Active5callback_mDeviceDisconnected;
            active5callback.mOn133Error += Active5callback_mOn133Error;

            CallbacksInitialized?.Invoke(this, new EventArgs());
        }

        private void Active5callback_mDeviceFound(object sender, Activ5DeviceEventArgs e)
        {
            A5Device device = e.Device;

            // Every report is appended without checking for duplicates; only the entry at index 0
            // is used.
            A5deviceList.Add(device);
        }
        /// <summary>
        /// Connection is attempted only to the first device found. Its outcome arrives through
        /// mDeviceConnected or mOn133Error, and either one restores the button and force progress
        /// bar. An empty search restores them here instead.
        /// </summary>
        private void Active5callback_mSearchCompleted(object sender, EventArgs e)
        {
            if (A5deviceList.Count > 0)
            {
                //device found. connecting -------------------------------------------------------------------

                A5DeviceManager.Instance.Connect(mActivity, A5deviceList[0]);
            }
            else
            {
                A5deviceList.Clear();
                mActivity.RunOnUiThread(() =>
                {
                    DoShowProgressBar(mForceProgress, false);
                    EnableScanButton(true);
                    UpdateDynamometerListView();
                });                
            }
        }
        /// <summary>
        /// Clearing the list lets the next search start empty. The device is stored in the
        /// singleton with EvergreenMode set, and that is what makes it appear in
        /// GetDynamometersList.
        /// </summary>
        private void Active5callback_mDeviceConnected(object sender, Activ5DeviceEventArgs e)
        {
            A5Device device = e.Device;
            A5deviceList.Clear();
            TrignoGlobal.Singleton.Instance.Activ5Device = device;
            TrignoGlobal.Singleton.Instance.Activ5Device.EvergreenMode = true;

            mActivity.RunOnUiThread(() =>
            {
                DoShowProgressBar(mForceProgress, false);
                EnableScanButton(true);
                UpdateDynamometerListView();
            });
        }
        /// <summary>
        /// Clearing the singleton's device drops its row on the next rebuild;
        /// UpdateDynamometerListView posts to the UI thread itself, so this can run from any
        /// thread.
        /// </summary>
        private void Active5callback_mDeviceDisconnected(object sender, Activ5DeviceEventArgs e)
        {
            TrignoGlobal.Singleton.Instance.Activ5Device = null;
            UpdateDynamometerListView();
        }
        /// <summary>
        /// Handled like a failed connection: no device is stored, and the button and force progress
        /// bar are restored so another scan can start.
        /// </summary>
        private void Active5callback_mOn133Error(object sender, EventArgs e)
        {
            TrignoGlobal.Singleton.Instance.Activ5Device = null;
            mActivity.RunOnUiThread(() =>
            {
                DoShowProgressBar(mForceProgress, false);
                EnableScanButton(true);
                UpdateDynamometerListView();
            });
        }

        /// <summary>
        /// A new adapter is built from GetDynamometersList on every call, and the check-button
        /// handler is wired to each one, so selection changes reach Dynamometer_CheckButtonClicked.
        /// </summary>
        private void UpdateDynamometerListView()
        {
            mActivity.RunOnUiThread(() =>
           {
               List<ThirdPartySensorProperties> itemList = GetDynamometersList();
               CustomListAdapter adapter = new CustomListAdapter(mActivity, itemList);
               adapter.CheckButtonClicked -= Dynamometer_CheckButtonClicked;
               adapter.CheckButtonClicked += Dynamometer_CheckButtonClicked;
               mForceSensorsExpandListView.Adapter = adapter;
           });
        }

        /// <summary>
        /// A name containing "evrorex", in any case, selects the third-party BLE device; any other
        /// name selects the Activ5 device.
        /// </summary>
        private void Dynamometer_CheckButtonClicked(object sender, CheckButtonClickEventArgs e)
        {
            string deviceName = e.DeviceName;
            string address = e.MACAddress;
            if (deviceName.ToLower().Contains("evrorex"))
            {
                TrignoGlobal.Singleton.Instance.IsEvrorexSelected = true;
            }
            else
            {
                TrignoGlobal.Singleton.Instance.IsEvrorexSelected = false;
            }

            // Rebuilding makes the check marks follow the flag: with it true the third-party row
            // is checked, and with it false the A5 row is, so when both rows are shown exactly one
            // is checked.
            UpdateDynamometerListView();
        }

        /// <summary>
        /// Posts to the UI thread so it can be called from any thread.
        /// </summary>
        private void EnableScanButton(bool isEnabled)
        {
            mActivity.RunOnUiThread(() => 
            {
                mScanButton.Enabled = isEnabled;
            });
        }

        /// <summary>
        /// Hidden bars use Gone rather than Invisible, so they take no layout space.
        /// </summary>
        private void DoShowProgressBar(ProgressBar progressBar, bool isVisible)
        {
            ViewStates viewStates;
            if (isVisible)
            {
                viewStates = ViewStates.Visible;
            }
            else
            {
                viewStates = ViewStates.Gone;
            }
            mActivity.RunOnUiThread(() =>
            {
                progressBar.Visibility = viewStates;
            });
        }

        /// <summary>
        /// Brings each item's current selection back to its IsPreviousSelected value, awaiting each
        /// manager call in list order. An item that was previously selected but is not now is
        /// selected again, and IsSelected takes the call's result. One that is selected now but was
        /// not before is deselected. Items already matching are left alone. Being async void,
        /// callers cannot await its completion.
        /// </summary>
        public async void RelinkSensor()
        {
            foreach (var item in mItems)
            {
                if (item.IsPreviousSelected)
                {
                    if (item.IsSelected == false)
                    {
                        bool selected = await PipelineController.Instance.PipelineIds[0].TrignoBtManager.SelectComponentAsync(item.Sensor);
                        item.IsSelected = selected;
                    }
                }
                else
                {
                    if (item.IsSelected)
                    {
                        bool deselected = await PipelineController.Instance.PipelineIds[0].TrignoBtManager.DeselectComponentAsync(item.Sensor);
                        // A successful deselect returns true, so the result is inverted here.
                        item.IsSelected = !deselected;
                    }
                }

            }
        }

        /// <summary>
        /// Returns at most two rows, the third-party device first and then the A5 device, and an
        /// empty list when neither is stored. The MAC address of the third-party row comes from
        /// casting its native device to an Android BluetoothDevice.
        /// </summary>
        private List<ThirdPartySensorProperties> GetDynamometersList()
        {
            List<ThirdPartySensorProperties> itemList = new List<ThirdPartySensorProperties>();

            if (TrignoGlobal.Singleton.Instance.ThirdPartyBLEDevice != null)
            {
                itemList.Add(new ThirdPartySensorProperties
                {
                    Name = TrignoGlobal.Singleton.Instance.ThirdPartyBLEDevice.Name,
                    Status = TrignoGlobal.Singleton.Instance.ThirdPartyBLEDevice.State.ToString(),
                    SensorImage = Resource.Drawable.Evrorex_Logo_2023_192px,
                    MACAddress = ((BluetoothDevice)TrignoGlobal.Singleton.Instance.ThirdPartyBLEDevice.NativeDevice).Address,
                    IsChecked = TrignoGlobal.Singleton.Instance.IsEvrorexSelected
                });
            }

            // The A5 status is fixed as "Connected", since the device is stored only on connect
            // and cleared on disconnect or error.
            if (TrignoGlobal.Singleton.Instance.Activ5Device != null)
            {
                itemList.Add(new ThirdPartySensorProperties
                {
                    Name = TrignoGlobal.Singleton.Instance.Activ5Device.Device.Name,
                    Status = "Connected",
                    SensorImage = Resource.Drawable.Evrorex_Logo_2023_192px,
                    MACAddress = TrignoGlobal.Singleton.Instance.Activ5Device.Device.Address,
                    IsChecked = !TrignoGlobal.Singleton.Instance.IsEvrorexSelected
                });
            }

            return itemList;
        }
    }
}
