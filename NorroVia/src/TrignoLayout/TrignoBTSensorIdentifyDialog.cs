/*
 * Lets the user edit the alias of one sensor in a dialog and writes the result to the app setting
 * file. The edit box is filled from the SensorItem's alias, and every text change writes straight
 * back to that same item, so the item changes before the dialog closes. Pressing the button found
 * as cancelSettingButton raises OnSaveIdentify with the row index and current alias, then calls
 * SaveSetting and dismisses the dialog. SaveSetting is static and reads only the global singleton,
 * so it can be called without a dialog.
 */
using NorroVia.TrignoEvent;
using NorroVia.TrignoFragment;
using NorroVia.TrignoGlobal;
using NorroVia.TrignoSensor;
using NorroVia.Util;
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;
using Android.Views;

namespace NorroVia.TrignoLayout
{
    public class TrignoBTSensorIdentifyDialog : DialogFragment
    {
        Button mSaveSettingButton;
        Button mCancelSettingButton;
        Activity mMainActivity;
        string mUUID;
        Guid mSensorID;
        /// <summary>
        /// Static, so it holds the package name from whichever dialog was constructed last, shared
        /// by all instances.
        /// </summary>
        static string PACKAGE_NAME;
        SensorItem mSensorItem;
        int mIndex;

        public EditText mAliasNameEditText;
        public event EventHandler<OnIdentifySaveEventArgs> OnSaveIdentify;

        protected string AliasNameString
        {
            get
            {
                return mAliasNameEditText.Text;
            }
        }

        /// <summary>
        /// The index is handed back unchanged in OnSaveIdentify so that listeners can find the row
        /// it came from.
        /// </summary>
        public TrignoBTSensorIdentifyDialog(Activity context, SensorItem sensorItem, int index)
        {
            mSensorItem = sensorItem;
            mMainActivity = context;
            PACKAGE_NAME = mMainActivity.PackageName;
            mIndex = index;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            Dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));

            var view = inflater.Inflate(Resource.Layout.trigno_sensor_Identify_dialog_layout, container, false);
            mAliasNameEditText = view.FindViewById<EditText>(Resource.Id.aliasNameEditText);
            mAliasNameEditText.TextChanged += MAliasNameEditText_TextChanged;
            mCancelSettingButton = view.FindViewById<Button>(Resource.Id.cancelSettingButton);
            mCancelSettingButton.Click += MCancelSettingButton_Click;
            // With a null alias the box keeps the layout's initial text, and no change event has
            // set the item yet.
            if (mSensorItem.AliasName != null)
            {
                mAliasNameEditText.Text = mSensorItem.AliasName;
            }
            return view;
        }

        private void MAliasNameEditText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Blank text clears the alias to null rather than storing spaces: for example, "  "
            // gives null, while " A " is stored with its spaces.
            if (String.IsNullOrEmpty(e.Text.ToString()) || String.IsNullOrWhiteSpace(e.Text.ToString()))
            {
                mSensorItem.AliasName = null;
                return;
            }
            mSensorItem.AliasName = e.Text.ToString();
        }

        private void MCancelSettingButton_Click(object sender, EventArgs e)
        {
            // Listeners run before the file is written and see the alias already set on the item.
            // If SaveSetting throws, Dismiss is not reached.
            OnSaveIdentify?.Invoke(this, new OnIdentifySaveEventArgs(mIndex, mSensorItem.AliasName));
            SaveSetting();
            Dismiss();
        }

        /// <summary>
        /// Writes all sensors in the global SensorList, not only this one, replacing entries with
        /// the same SensorID and adding new ones, then the whole app setting. A null AppSetting
        /// throws before any entry is touched.
        /// </summary>
        public static void SaveSetting()
        {

            // The file sits in the app's private files directory under a fixed name, so every save
            // replaces the same file.
            string documentsPath = Android.App.Application.Context.FilesDir.AbsolutePath;
            string settingPath = Path.Combine(documentsPath, "EMGGripAppSetting.json");
            AppSettingWritter writter = new AppSettingWritter(settingPath);
            if (TrignoGlobal.Singleton.Instance.AppSetting == null)
            {
                throw new Exception("Invalid app setting");
            }

            foreach (SensorItem item in TrignoGlobal.Singleton.Instance.SensorList)
            {
                if (TrignoGlobal.Singleton.Instance.AppSetting._SensorItemDictionary.ContainsKey(item.SensorID))
                {
                    TrignoGlobal.Singleton.Instance.AppSetting._SensorItemDictionary[item.SensorID] = new SensorSetting(item);
                }
                else
                {
                    TrignoGlobal.Singleton.Instance.AppSetting._SensorItemDictionary.Add(item.SensorID, new SensorSetting(item));
                }
            }
            // The timestamp uses local time and is set just before the write, after all entries
            // are updated.
            TrignoGlobal.Singleton.Instance.AppSetting.LastUpdateTime = DateTime.Now;
            writter.SaveSetting(TrignoGlobal.Singleton.Instance.AppSetting);
            writter.Close();
        }
    }
}
