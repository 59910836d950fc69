/*
 * Shows a borderless, untitled dialog while sensors are searched for, combining a demonstration
 * video from the app's raw resources with a busy indicator and a status title. OnCreateView
 * inflates the layout and finds the video view and the indicator container. It then builds the
 * indicator and starts the video. The indicator animates from creation because IsBusy is set
 * straight away. CustomMediaPlayer is attached as the video's prepared listener only to turn on
 * looping.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;
using Android.Views;
using Android.Net;
using Com.Syncfusion.Sfbusyindicator;
using Com.Syncfusion.Sfbusyindicator.Enums;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Media;

namespace NorroVia.TrignoLayout
{
    public class SensorScanningDialog : DialogFragment
    {
        VideoView videoView;
        LinearLayout busyIndicatorContainer;
        SfBusyIndicator mbusyIndicator;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // The transparent window background lets the layout's own shape show. The title
            // feature is requested here because it must come before the dialog's content is set.
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            var view = inflater.Inflate(Resource.Layout.searching_sensor_dialog_layout, container, false);
            videoView = view.FindViewById<VideoView>(Resource.Id.sensor_identify_video_view);
            busyIndicatorContainer = view.FindViewById<LinearLayout>(Resource.Id.busy_indecator_container);

            InitializeBusyIndicator();
            SetVideoURI();

            return view;
        }
        void InitializeBusyIndicator()
        {
            // The indicator is built in code with the hosting activity as its context and then
            // added to the container, so the container must exist in the inflated layout.
            this.mbusyIndicator = new SfBusyIndicator(Activity);
            this.mbusyIndicator.AnimationType = AnimationTypes.Cupertino;
            this.mbusyIndicator.TextColor = new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.primaryColorDark));
            this.mbusyIndicator.Duration = 800;
            this.mbusyIndicator.Title = GetString(Resource.String.sensor_detecting_process);
            this.mbusyIndicator.FontFace = Typeface.Create("Arial", TypefaceStyle.Bold);
            this.mbusyIndicator.TextSize = 25;
            this.mbusyIndicator.ViewBoxHeight = 80;
            this.mbusyIndicator.ViewBoxWidth = 100;
            this.mbusyIndicator.IsBusy = true;
            busyIndicatorContainer.AddView(mbusyIndicator);
        }

        void SetVideoURI()
        {
            CustomMediaPlayer player = new CustomMediaPlayer();
            // An android.resource URI of the form package/id lets VideoView play a raw resource by
            // its numeric id.
            string path = "android.resource://" + Activity.PackageName + "/" + Resource.Raw.emg_sensor_onoff_demo;
            videoView.SetVideoURI(Android.Net.Uri.Parse(path));
            videoView.SetOnPreparedListener(player);
            // Start is called right away; playback begins once the video is prepared, and the
            // listener then makes it repeat.
            videoView.Start();
        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object so it can be handed to the Android listener setter.
    /// </summary>
    public class CustomMediaPlayer : Java.Lang.Object, MediaPlayer.IOnPreparedListener
    {
        public void OnPrepared(MediaPlayer mp)
        {
            mp.Looping = true;
        }
    }
}
