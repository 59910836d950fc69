/*
 * Shows and edits app-wide settings as a fragment hosted by TopActivity. OnCreateView inflates the
 * layout and wires the controls. UpdateUI then fills in the app and DelsysAPI versions, the free
 * internal storage, and the EMG normalization switch, all read from the global singleton and
 * device information. The switch writes straight back to the shared AppSetting. Two buttons open
 * confirmation dialogs: one deletes the app root folder tree, the other resets AppSetting and
 * refreshes the display. OnAttach must run before OnCreateView, because UpdateUI and the dialogs
 * depend on mActivity.
 */
using System;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using NorroVia.TrignoActivity;
using NorroVia.TrignoEvent;
using NorroVia.TrignoGlobal;
using NorroVia.TrignoInterface;
using NorroVia.Util;

namespace NorroVia.TrignoFragment
{
    public class AppSettingFragment : Android.App.Fragment, IMajorFragment
    {
        /// <summary>
        /// Static, so every instance shares it; it is overwritten with the host's package name on
        /// each attach.
        /// </summary>
        static string PACKAGE_NAME;
        TextView mTxtAppVersion;
        TextView mTxtDelsysAPIVersion;
        Button mCleanDataButton;
        Button mCleanCacheButton;
        TextView mTxtDisplayOrientation;
        Switch mDisplayOrientationSwitch;
        TextView mTxtAvailableStorage;
        TextView mNormalizeStatus;
        Switch mNormalizeButton;
        DeviceInformation mDeviceInformation;
        Switch mNormalizeEMGgraph;
        TextView mTxtdisplayNormalize;
        Spinner mLanguageSpinner;

        int index;
        int flag;

        public event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        public event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public event EventHandler<OnHideFragmentEventArgs> HideFragment;

        public override void OnAttach(Context activity)
        {
            base.OnAttach(activity);
            // The cast throws InvalidCastException if the fragment is attached to any activity
            // other than TopActivity.
            mActivity = (TopActivity)activity;
            PACKAGE_NAME = mActivity.PackageName;
        }

        //来自于接口的属性和方法
        //implement IMajorFragment
        public string MajorFragmentTag
        {
            get { return this.Tag; }
        }

        /// <summary>
        /// Assigned in OnAttach and used for the action bar, the dialog context and device
        /// information lookups.
        /// </summary>
        protected TopActivity mActivity { get; set; }

        public int CurrentTrialNumber { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflating with a null parent means the layout parameters on the XML root are not
            // applied.
            View view = inflater.Inflate(Resource.Layout.app_setting_activity, null);

            mTxtAppVersion = view.FindViewById<TextView>(Resource.Id.text_app_version);
            mTxtDelsysAPIVersion = view.FindViewById<TextView>(Resource.Id.text_delsysAPI_version);

            mCleanDataButton = view.FindViewById<Button>(Resource.Id.btn_reset_app_clean_data);
            mCleanDataButton.Click += MCleanDataButton_Click;

            mCleanCacheButton = view.FindViewById<Button>(Resource.Id.btn_reset_app_clean_cache);
            mCleanCacheButton.Click += MCleanCacheButton_Click;
            mTxtAvailableStorage = view.FindViewById<TextView>(Resource.Id.text_storage);

            mNormalizeStatus = view.FindViewById<TextView>(Resource.Id.txt_normalize_status);
            mNormalizeButton = view.FindViewById<Switch>(Resource.Id.switch_normalize);
            mNormalizeButton.CheckedChange += MNormalizeButton_CheckedChange;

            // Called after the CheckedChange handler is attached. Setting Checked to true from the
            // default unchecked state fires the handler, which writes the same value back to
            // AppSetting and sets the status text again.
            UpdateUI();

            return view;
        }

        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);

            if (hidden)
            {
                // Sets the title on the hidden branch and the settings title on the shown branch;
                // the shown branch also raises ShowFragment so the host knows this fragment is now
                // visible.
                mActivity.SupportActionBar.SetTitle(Resource.String.save);
            }
            else
            {
                mActivity.SupportActionBar.SetTitle(Resource.String.app_setting);
                // Only the shown branch notifies the host; the hidden branch only changes the
                // title.
                ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
            }
        }

        //生成更新与设置有关的信息
        void UpdateUI()
        {
            // Refreshes device information on each call, so the storage figure reflects the moment
            // UpdateUI runs.
            mDeviceInformation = DeviceInformation.GetLiteDeviceInformation(mActivity);
            mTxtAvailableStorage.Text = FileUtils.SystemStorage(mDeviceInformation.AvailableInternalStorage);
            mTxtAppVersion.Text = "App Version: " + TrignoGlobal.Singleton.Instance.AppVersion;
            mTxtDelsysAPIVersion.Text = "DelsysAPI Version: " + TrignoGlobal.Singleton.Instance.DelsysAPIVersion;

            // A true flag picks the normalize_EMG string and false picks unnormalize_EMG; the
            // switch handler repeats this same mapping.
            mNormalizeStatus.Text = TrignoGlobal.Singleton.Instance.AppSetting.IsNormalizeEMGGraph ? GetString(Resource.String.normalize_EMG) : GetString(Resource.String.unnormalize_EMG);

            mNormalizeButton.Checked = TrignoGlobal.Singleton.Instance.AppSetting.IsNormalizeEMGGraph;
        }

        void MNormalizeButton_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // The change goes straight into the shared AppSetting, so any other code reading
            // IsNormalizeEMGGraph sees the new value without further calls.
            TrignoGlobal.Singleton.Instance.AppSetting.IsNormalizeEMGGraph = e.IsChecked;
            mNormalizeStatus.Text = TrignoGlobal.Singleton.Instance.AppSetting.IsNormalizeEMGGraph ? GetString(Resource.String.normalize_EMG) : GetString(Resource.String.unnormalize_EMG);
        }

        void MCleanDataButton_Click(object sender, EventArgs e)
        {

            AlertDialog.Builder builder = new AlertDialog.Builder(mActivity);

            builder.SetTitle(GetString(Resource.String.Information));

            builder.SetMessage(GetString(Resource.String.delete_app_alert));

            builder.SetPositiveButton(GetString(Resource.String.sure), (senderAlert, args) => {
                // The root folder itself is passed in, so after its contents are gone the root
                // directory is removed too.
                Java.IO.File file = new Java.IO.File(AppGlobal.APP_ROOT_FOLDER);
                DeleteRecursive(file);

            });

            builder.SetNegativeButton(GetString(Resource.String.cancel), (senderAlert, args) => {
                //do nothing
            });

            Dialog dialog = builder.Create();
            dialog.Show();
        }

        void MCleanCacheButton_Click(object sender, EventArgs e)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(mActivity);

            builder.SetTitle(GetString(Resource.String.Information));

            builder.SetMessage(GetString(Resource.String.delete_config_alert));

            builder.SetPositiveButton(GetString(Resource.String.sure), (senderAlert, args) => {
                // UpdateUI runs after Reset so the status text and switch show the reset value.
                // That assignment can fire the switch handler again, which stores the same value.
                TrignoGlobal.Singleton.Instance.AppSetting.Reset();
                UpdateUI();
            });

            builder.SetNegativeButton(GetString(Resource.String.cancel), (senderAlert, args) => {
                //do nothing
            });

            Dialog dialog = builder.Create();
            dialog.Show();
        }


        /// <summary>
        /// Works depth-first and deletes children before their parent, because Java's File.Delete
        /// does not remove a directory that still has entries. For root/a/b.txt, the order is
        /// b.txt, then a, then root. Plain files skip the loop and are deleted directly.
        /// </summary>
        private void DeleteRecursive(Java.IO.File fileOrDirectory)
        {
            if (fileOrDirectory.IsDirectory)
            {
                foreach (Java.IO.File child in fileOrDirectory.ListFiles())
                {
                    DeleteRecursive(child);
                }
            }

            fileOrDirectory.Delete();
        }

        public void SelfCheck()
        {

        }

        /// <summary>
        /// The IMajorFragment members below have no work to do on the settings screen and are left
        /// as no-ops.
        /// </summary>
        public void UpdateDynamometerData(double data)
        {
            // 不做任何事
        }

        public void InvalidateFragment(DelsysAPI.Transforms.TransformData[] data)
        {

        }

        public void ShowPicker()
        {

        }
    }
}
