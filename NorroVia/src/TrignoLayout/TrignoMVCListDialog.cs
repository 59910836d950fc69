/*
 * Shows the list built by TrignoMVCListAdapter in an untitled dialog, with two speaker buttons in
 * each row. When the adapter reports an audio button press, the dialog finds that row among those
 * on screen and switches which of the two buttons is visible. The save button raises
 * OnMVCListClose and dismisses the dialog, and the event carries no data.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Text;
using Android.Views;
using Android.Widget;
using NorroVia.TrignoActivity;
using NorroVia.TrignoAdapter;
using NorroVia.TrignoGlobal;
using NorroVia.TrignoSensor;
using NorroVia.Util;
using System;
using Android.Runtime;
using Android.Util;

namespace NorroVia.TrignoLayout
{
    class TrignoMVCListDialog : DialogFragment
    {
        TopActivity mMainActivity;
        string mUUID;
        Android.App.Fragment mFragment;
        Guid mSensorID;
        /// <summary>
        /// Static, so it keeps the package name of the most recently constructed dialog for all
        /// instances.
        /// </summary>
        static string PACKAGE_NAME;

        Button mSaveSettingButton;

        Android.Widget.ImageButton speakerButton;
        Android.Widget.ListView mMVCListView;
        TrignoMVCListAdapter _adapter;

        public event EventHandler<OnMVCListCloseEventArgs> OnMVCListClose;

        public TrignoMVCListDialog(TopActivity context, Android.App.Fragment fragment)
        {
            mMainActivity = context;
            mFragment = fragment;
            PACKAGE_NAME = mMainActivity.PackageName;
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = inflater.Inflate(Resource.Layout.mvc_list_dialog, container, false);
            mSaveSettingButton = view.FindViewById<Button>(Resource.Id.saveSettingButton);
            mSaveSettingButton.Click += MSaveSettingButton_Click;
            mMVCListView = view.FindViewById<ListView>(Resource.Id.mvcListView);
            // Always uses the first pipeline's manager; if there is no pipeline, indexing [0]
            // throws and no view is returned.
            _adapter = new TrignoMVCListAdapter(mMainActivity, mFragment, DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager);
            // The handler only changes visibility in rows that are on screen. A row drawn later
            // gets its state from the adapter when it is built.
            _adapter.AudioButtonPressed += adapter_AudioButtonPressed;
            mMVCListView.Adapter = _adapter;
            return view;
        }

        private void adapter_AudioButtonPressed(object sender, TrignoEvent.OnAudioButtonPressedEventArgs e)
        {
            int index = e.Position;
            // GetChildAt counts only rows currently laid out, from the first visible one, so the
            // position is taken relative to it. A null row (scrolled out of view) means no change.
            View view = mMVCListView.GetChildAt(index - mMVCListView.FirstVisiblePosition);
            if (view != null)
            {
                var audioOn = view.FindViewById<ImageButton>(Resource.Id.btn_speakeron);
                var audioOff = view.FindViewById<ImageButton>(Resource.Id.btn_speakeroff);
                // Exactly one button stays visible, as the row shows it when built: audioOn while
                // audio is on, audioOff while it is off.
                if (e.IsAudioOn)
                {
                    audioOn.Visibility = ViewStates.Visible;
                    audioOff.Visibility = ViewStates.Gone;
                }
                else
                {
                    audioOn.Visibility = ViewStates.Gone;
                    audioOff.Visibility = ViewStates.Visible;

                }
            }
        }

        private void OperationTypeSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            Console.WriteLine("selecte item :{0}", spinner.GetItemAtPosition(e.Position));
        }

        private void MSaveSettingButton_Click(object sender, EventArgs e)
        {
            // Listeners run before Dismiss, while the dialog is still shown.
            OnMVCListClose?.Invoke(this, new OnMVCListCloseEventArgs());
            Dismiss();
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            // RequestFeature comes before the base call because the base DialogFragment sets the
            // dialog's content in OnActivityCreated, and window features cannot be requested after
            // that.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);
        }
    }

    /// <summary>
    /// Carries no data; subscribers learn only that the list dialog was closed through its save
    /// button.
    /// </summary>
    public class OnMVCListCloseEventArgs : EventArgs
    {
    }


}
