/*
 * Provides a support-library dialog that shows packaging progress and then lets the user upload
 * the packaged file under a chosen name. While the work runs, UpdateProgress rewrites the progress
 * text, and FinishPackage shows "Ready" and enables the upload button; both post their changes to
 * the activity's UI thread. Upload takes the typed name, or the hint given at construction if the
 * field is blank, raises OnFilePackaingUpload and dismisses the dialog. Cancel raises
 * OnFilePackaingCancel and dismisses it.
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
    public class OnFilePackaingCancelEventArgs : EventArgs
    {
        public OnFilePackaingCancelEventArgs()
        {
        }
    }

    public class OnFilePackaingUploadEventArgs : EventArgs
    {
        private string filename;

        public OnFilePackaingUploadEventArgs(string name)
        {
            filename = name;
        }

        public string OutputFileName
        {
            get { return filename; }
        }
    }

    class FilePackagingDialog : Android.Support.V4.App.DialogFragment
    {
        private Button mUploadButton, mCancelButton;
        private TextView mProgressText;
        private TextView mFileNameEditText;
        private ProgressBar mProgressBar;

        private string mFileName;

        private Activity mMainActivity;

        private string mUUID;
        private Guid mSensorID;

        private static string PACKAGE_NAME;

        public event EventHandler<OnFilePackaingCancelEventArgs> OnFilePackaingCancel;
        public event EventHandler<OnFilePackaingUploadEventArgs> OnFilePackaingUpload;

        public FilePackagingDialog(Activity context, string inputfilename)
        {
            mMainActivity = context;
            // Static, so each new dialog overwrites it for every instance.
            PACKAGE_NAME = mMainActivity.PackageName;
            mFileName = inputfilename;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            View view = inflater.Inflate(Resource.Layout.file_packaging_popup, container, false);

            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.upload_progress_bar);
            mProgressText = view.FindViewById<TextView>(Resource.Id.upload_progress_text);

            mCancelButton = view.FindViewById<Button>(Resource.Id.upload_cancel_button);
            mCancelButton.Click += MCancelSettingButton_Click;
            // Initial text shown before the first UpdateProgress call, which replaces it with the
            // title resource string and the given text on a second line.
            mProgressText.Text = "Packaing...\n0/0";

            mFileNameEditText = view.FindViewById<TextView>(Resource.Id.upload_filename);
            mFileNameEditText.Hint = mFileName;

            mUploadButton = view.FindViewById<Button>(Resource.Id.upload_upload_button);
            // Enabled is not set here; FinishPackage sets it to true once packaging is done.
            mUploadButton.Click += MUploadButton_Click;

            return view;
        }

        private void MUploadButton_Click(Object sender, EventArgs e)
        {
            string filename = string.IsNullOrEmpty(mFileNameEditText.Text) ? mFileNameEditText.Hint : mFileNameEditText.Text;
            OnFilePackaingUpload?.Invoke(this, new OnFilePackaingUploadEventArgs(filename));
            // The event is raised before Dismiss, so handlers run while the dialog is still shown.
            Dismiss();
        }

        #region --- Public method ---
        /// <summary>
        /// Update the progress of the packaging task.
        /// </summary>
        /// <param name="st">The progress text to show</param>
        public void UpdateProgress(string st)
        {
            mMainActivity.RunOnUiThread(() =>
            {
                // E.g. st "3/10" shows the title string, a line break, then "3/10".
                mProgressText.Text = GetString(Resource.String.file_packaging_popup_title) + "\n" + st;
            });
        }

        /// <summary>
        /// Mark the packaging task as finished and enable the upload.
        /// </summary>
        public void FinishPackage()
        {
            mMainActivity.RunOnUiThread(() =>
            {
                mProgressText.Text = "Ready";
                mUploadButton.Enabled = true;

            });
        }
        #endregion

        private void MCancelSettingButton_Click(Object sender, EventArgs e)
        {
            // Handlers run before the dialog is dismissed and receive empty args.
            OnFilePackaingCancel?.Invoke(this, new OnFilePackaingCancelEventArgs());
            Dismiss();
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            // Requested before the base call, which sets the dialog's content; Android rejects a
            // feature request made after content is added.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);
        }
    }
}
