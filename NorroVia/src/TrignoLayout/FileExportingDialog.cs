/*
 * Provides a dialog that asks for an export file name, reports the choice through an event, and
 * later shows that the export is done. The name field shows the given file name as its hint.
 * Pressing export takes the typed text, or the hint if the field is empty, disables the export
 * button and raises OnFileExporting with that name and the data file path. FinishPackage, called
 * when the export ends, retags the cancel button from "Cancel" to "Dismiss". The cancel handler
 * raises OnFileExportingCancel only while the tag is "Cancel", and in both cases dismisses the
 * dialog and raises OnDismissed.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace NorroVia.TrignoLayout
{
    public class OnFileExportingEventArgs : EventArgs
    {
        public OnFileExportingEventArgs(string name, string datafilePath)
        {
            OutputFileName = name;
            DataFilePath = datafilePath;
        }

        public string OutputFileName { get; }

        public string DataFilePath { get; }
    }

    public class OnFileExportingCancelEventArgs : EventArgs
    {
        public OnFileExportingCancelEventArgs()
        {
        }
    }

    public class FileExportingDialog : DialogFragment
    {
        private Button mExportButton, mCancelButton;
        private TextView mProgressText;
        private TextView mFileNameEditText;
        private ProgressBar mProgressBar;

        private string mFileName;
        private string mdataFile;

        private Activity mMainActivity;

        private string mUUID;
        private Guid mSensorID;

        private static string PACKAGE_NAME;

        public event EventHandler<OnFileExportingCancelEventArgs> OnFileExportingCancel;
        public event EventHandler<OnFileExportingEventArgs> OnFileExporting;
        public event EventHandler OnDismissed;

        /// <summary>
        /// The no-title request comes before the base call, which puts the view into the dialog;
        /// Android rejects window feature requests once content has been added.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);
        }

        /// <summary>
        /// Android recreates fragments through this constructor; it sets none of the activity, file
        /// name or data file fields.
        /// </summary>
        public FileExportingDialog()
        {
        }

        public FileExportingDialog(Activity context, string inputfilename, string datafile)
        {
            mMainActivity = context;
            // PACKAGE_NAME is static, so each new dialog overwrites the value for all instances.
            PACKAGE_NAME = mMainActivity.PackageName;
            mFileName = inputfilename;
            mdataFile = datafile;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            View view = inflater.Inflate(Resource.Layout.file_exporting_popup, container, false);

            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.upload_progress_bar);
            mProgressText = view.FindViewById<TextView>(Resource.Id.upload_progress_text);
            mProgressBar.Visibility = ViewStates.Invisible;

            mCancelButton = view.FindViewById<Button>(Resource.Id.upload_cancel_button);
            mCancelButton.Click += MCancelSettingButton_Click;
            // The tag selects the branch in the cancel handler; FinishPackage switches it to
            // "Dismiss".
            mCancelButton.Tag = "Cancel";

            mProgressText.Text = "Export file as...";

            mFileNameEditText = view.FindViewById<TextView>(Resource.Id.upload_filename);
            mFileNameEditText.Hint = mFileName;

            mExportButton = view.FindViewById<Button>(Resource.Id.upload_upload_button);
            mExportButton.Text = GetString(Resource.String.file_packaging_upload);
            mExportButton.Enabled = true;
            mExportButton.SetTextColor(Color.DodgerBlue);

            mExportButton.Click += MExportButton_Click;

            return view;
        }

        private void MExportButton_Click(Object sender, EventArgs e)
        {
            // A blank field falls back to the hint, which is the file name given to the
            // constructor; e.g. hint "trial1" with no typed text exports as "trial1".
            string filename = string.IsNullOrEmpty(mFileNameEditText.Text) ? mFileNameEditText.Hint : mFileNameEditText.Text;

            // packaging progress starts
            mProgressBar.Visibility = ViewStates.Visible;
            mProgressText.Text = "Exporting...";
            // Nothing after this re-enables the button except a new OnCreateView, so a shown view
            // starts at most one export.
            mExportButton.Enabled = false;
            mExportButton.SetTextColor(Color.Gray);
            OnFileExporting?.Invoke(this, new OnFileExportingEventArgs(filename,mdataFile));
        }

        private void MCancelSettingButton_Click(Object sender, EventArgs e)
        {
            Button submitButton = sender as Button;

            if (submitButton.Tag.Equals("Cancel"))
            {
                try
                {
                    // An exception thrown by a cancel handler is swallowed, so the dialog is still
                    // dismissed.
                    OnFileExportingCancel?.Invoke(this, new OnFileExportingCancelEventArgs());
                }
                catch (Exception) { }
                Dismiss();
            }
            else
            {

                Dismiss();
            }

            // Raised after Dismiss on both branches, passing on the click's own event args.
            OnDismissed?.Invoke(this, e);
        }

        #region --- Public method ---
        /// <summary>
        /// Mark the export as finished.
        /// </summary>
        public void FinishPackage()
        {
            // The view changes are posted to the activity's UI thread, so this can be called from
            // a background thread; Android allows view changes only on the UI thread.
            mMainActivity.RunOnUiThread(() =>
            {
                mProgressBar.Visibility = ViewStates.Invisible;
                mProgressText.Text = "Done";
                mExportButton.Enabled = false;
                mExportButton.SetTextColor(Color.Gray);
                mCancelButton.Text = GetString(Resource.String.NA_button_dismiss_alert);
                mCancelButton.Tag = "Dismiss";
            });
        }
        #endregion
    }
}
