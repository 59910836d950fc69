/*
 * Lists the Trigno BT sensors in an expandable list and drives sensor scanning through the first
 * pipeline's TrignoBtManager. The item list is shared with the global SensorList, and the fragment
 * reacts to the host activity's scan and connection-loss events while attached. A pull, the scan
 * button or the activity's StartScan all lead into MSwipeRefreshLayout_Refresh. That method checks
 * the activity's guards, disconnects all components, waits, disarms the pipeline if needed and
 * starts Scan. The activity's ScanComplete event then re-enables the button and rebinds the list
 * to the global results. RelinkSensor restores each item's earlier selection in the pipeline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using DelsysAPI;
using DelsysAPI.Components;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Contracts;
using DelsysAPI.Events;
using DelsysAPI.Pipelines;
using NorroVia.TrignoActivity;
using NorroVia.TrignoAdapter;
using NorroVia.TrignoEvent;
using NorroVia.TrignoGlobal;
using NorroVia.TrignoInterface;
using NorroVia.TrignoSensor;
using Plugin.BLE.Abstractions.EventArgs;

namespace NorroVia.TrignoFragment
{
    public class SensorListFragment : Android.Support.V4.App.Fragment, IMvcFragment
    {
        TopActivity mActivity;
        static string PACKAGE_NAME;
        public bool mMvcFlag { get; set; }

        /// <summary>
        /// After OnCreateView this is the same list object as the global SensorList, so selection
        /// changes made here are seen wherever that global list is read.
        /// </summary>
        private List<SensorItem> mItems = new List<SensorItem>();
        private ExpandableListView mExpandableListView;
        private SwipeRefreshLayout mSwipeRefreshLayout;
        private Button ScanButton;
        private TextView PullToRefresh;

        public event EventHandler<EventArgs> ListViewHidden;
        public event EventHandler<OnSensorScanCompleteEventArgs> ScanComplete;
        public event EventHandler<OnSaveDataChangeEventArgs> SaveDataChange;

        /// <summary>
        /// The cast requires a TopActivity host, whose events drive the scan and connection-loss
        /// handling below.
        /// </summary>
        public override void OnAttach(Context activity)
        {
            base.OnAttach(activity);
            mActivity = (TopActivity)activity;
            // The handlers are attached here and detached in OnDetach, so each attach holds one
            // subscription.
            mActivity.StartScan += new EventHandler<EventArgs>(MActivity_StartScan);
            mActivity.ScanComplete += new EventHandler<OnSensorScanCompleteEventArgs>(MActivity_ScanComplete);
            mActivity.ComponentLost += new EventHandler<ComponentLostEventArgs>(MActivity_ComponentLost);
            mActivity.ThirdPartyComponentLost += new EventHandler<DeviceEventArgs>(MActivity_ThirdPartyComponentLost);
            PACKAGE_NAME = mActivity.PackageName;
        }

        /// <summary>
        /// Removing the same method groups detaches the handlers added in OnAttach, so a detached
        /// fragment receives no further scan or loss events.
        /// </summary>
        public override void OnDetach()
        {
            base.OnDetach();
            mActivity.StartScan -= MActivity_StartScan;
            mActivity.ScanComplete -= MActivity_ScanComplete;
            mActivity.ComponentLost -= MActivity_ComponentLost;
            mActivity.ThirdPartyComponentLost -= MActivity_ThirdPartyComponentLost;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_sensor_list, container, false);
            mExpandableListView = view.FindViewById<ExpandableListView>(Resource.Id.expandable_listview);
            // The adapter is bound to the first pipeline's TrignoBtManager; every pipeline call in
            // this class likewise uses PipelineIds[0].
            mExpandableListView.SetAdapter(new ExpandableTrignoBTListAdapter(mActivity, this, mItems, PipelineController.Instance.PipelineIds[0].TrignoBtManager));
            TrignoGlobal.Singleton.Instance.SensorList = mItems;
            mSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.refresh_layout);
            mSwipeRefreshLayout.Refresh += MSwipeRefreshLayout_Refresh;
            ScanButton = view.FindViewById<Button>(Resource.Id.scan_button);
            ScanButton.Click += ScanButton_Click;
            PullToRefresh = view.FindViewById<TextView>(Resource.Id.PullToRefresh);
            return view;
        }
        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);
            if (hidden)
            {
                ListViewHidden?.Invoke(this, new EventArgs());
            }
        }
        private void MActivity_StartScan(object sender, EventArgs e)
        {
            mSwipeRefreshLayout.Enabled = true;
            MSwipeRefreshLayout_Refresh(sender, e);
        }
        /// <summary>
        /// Results are read back from the global SensorList, which replaces mItems, and a new
        /// adapter is bound so the list shows them; after a successful start, this is where the
        /// scan button is re-enabled.
        /// </summary>
        private void MActivity_ScanComplete(object sender, OnSensorScanCompleteEventArgs e)
        {
            EnableScanButton(true);
            mSwipeRefreshLayout.Refreshing = false;
            mItems = TrignoGlobal.Singleton.Instance.SensorList;
            var adapter = new ExpandableTrignoBTListAdapter(mActivity, this, mItems, PipelineController.Instance.PipelineIds[0].TrignoBtManager);
            mExpandableListView.SetAdapter(adapter);
        }

        /// <summary>
        /// The global list is pointed back at mItems before the rebuild. The toast and adapter swap
        /// are posted with RunOnUiThread because Android views and toasts must be touched on the UI
        /// thread.
        /// </summary>
        private void MActivity_ComponentLost(object sender, ComponentLostEventArgs e)
        {
            TrignoGlobal.Singleton.Instance.SensorList = mItems;
            mActivity.RunOnUiThread(() =>
            {
                Toast.MakeText(Application.Context, Resource.String.LostConnection, ToastLength.Short).Show();
                mExpandableListView.SetAdapter(new ExpandableTrignoBTListAdapter(mActivity, this, mItems, PipelineController.Instance.PipelineIds[0].TrignoBtManager));
            });
        }
        private void MActivity_ThirdPartyComponentLost(object sender, DeviceEventArgs e)
        {
            mActivity.RunOnUiThread(() =>
            {
                Toast.MakeText(Application.Context, Resource.String.ThirdPartyLostConnection, ToastLength.Short).Show();
                var adapter = new ExpandableTrignoBTListAdapter(mActivity, this, mItems, PipelineController.Instance.PipelineIds[0].TrignoBtManager);
                // The lost device is removed from the new adapter before it is bound, so the
                // rebuilt list leaves that third-party device out.
                adapter.RemoveThirdPartyBLE(e.Device);
                mExpandableListView.SetAdapter(adapter);
            });
        }
        /// <summary>
        /// async void: callers cannot await it, and control returns to them at the first await;
        /// exceptions from the awaited pipeline calls are caught below.
        /// </summary>
        private async void MSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            // A running task ends the refresh at once, and the settings check below also ends it
            // with a different message; neither path changes the scan button.
            if (mActivity.IsTaskRunning)
            {
                mSwipeRefreshLayout.Refreshing = false;
                Toast.MakeText(Application.Context, GetString(Resource.String.TaskRunning), ToastLength.Short).Show();
                return;
            }
            if (!mActivity.IsChangeSettingAllowed)
            {
                mSwipeRefreshLayout.Refreshing = false;
                Toast.MakeText(Application.Context, GetString(Resource.String.ChangeSettingNotAllowed), ToastLength.Short).Show();
            }
            else
            {
                try
                {
                    // The button is disabled here, and when no exception occurs it stays disabled
                    // until the activity's ScanComplete handler re-enables it.
                    EnableScanButton(false);
                    mSwipeRefreshLayout.Refreshing = true;
                    List<SensorTrignoBt> bt = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components;
                    if (bt.Count > 0)
                    {
                        // ToList iterates a copy, so if disconnecting removes entries from
                        // Components, the loop is not enumerating the list being changed.
                        foreach (SensorTrignoBt t in PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.ToList())
                        {
                            await PipelineController.Instance.PipelineIds[0].TrignoBtManager.DisconnectComponentAsync(t);
                        }
                        // The 5-second wait happens only when there were components to disconnect,
                        // and it comes before any disarm or scan.
                        await System.Threading.Tasks.Task.Delay(5000);
                    }
                    // An armed or running pipeline is disarmed before Scan; the disarm result is
                    // not checked, so Scan is attempted either way.
                    if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Armed || PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Running)
                    {
                        bool result = await PipelineController.Instance.PipelineIds[0].DisarmPipeline();
                    }
                    bool status = await PipelineController.Instance.PipelineIds[0].Scan();

                    // A false result only shows a toast; the button and spinner are left as they
                    // were set above.
                    if (!status)
                    {
                        Toast.MakeText(Application.Context, "You sure you want to do this?", ToastLength.Short).Show();
                    }
                }
                catch (Exception ex)
                {
                    // On an exception the button and spinner are restored here, because the
                    // success path leaves that to the ScanComplete handler.
                    System.Console.WriteLine("scan exception");
                    EnableScanButton(true);
                    mSwipeRefreshLayout.Refreshing = false;
                    Toast.MakeText(Application.Context, ex.Message, ToastLength.Short).Show();
                }
            }

        }
        private void ScanButton_Click(object sender, EventArgs e)
        {
            // Clearing the device ID filter first keeps this scan from being narrowed by a filter
            // set earlier; the StartScan path does not clear it.
            ITrignoBtManager manager = PipelineController.Instance.PipelineIds[0].TrignoBtManager;
            manager.ClearDeviceIDFilter();
            mSwipeRefreshLayout.Refreshing = true;
            MSwipeRefreshLayout_Refresh(sender, e);
        }
        /// <summary>
        /// The label under the list follows the button: pull_to_refresh text when enabled and
        /// Scanning text when disabled.
        /// </summary>
        private void EnableScanButton(bool isEnabled)
        {
            ScanButton.Enabled = isEnabled;
            if (isEnabled)
            {
                PullToRefresh.Text = GetString(Resource.String.pull_to_refresh);
            }
            else
            {
                PullToRefresh.Text = GetString(Resource.String.Scanning);
            }
        }
        /**
        * This only deselect/select sensors in the Pipeline
        * The UI will not update
        */
        public async void RelinkSensor()
        {

            // Items are brought to their IsPreviousSelected state one sensor at a time, and
            // IsSelected records the manager's answer. For example, a deselect returning true
            // makes IsSelected false, and a select returning false leaves it false. Because the
            // method is async void, callers cannot wait for it to finish.
            foreach (SensorItem item in mItems)
            {
                if (item.IsPreviousSelected)
                {
                    if (!item.IsSelected)
                    {
                        bool select = await PipelineController.Instance.PipelineIds[0].TrignoBtManager.SelectComponentAsync(item.Sensor);
                        item.IsSelected = select;
                    }
                }
                else
                {
                    if (item.IsSelected)
                    {
                        bool deselect = await PipelineController.Instance.PipelineIds[0].TrignoBtManager.DeselectComponentAsync(item.Sensor);
                        item.IsSelected = !deselect;
                    }
                }

            }
        }
    }
}
