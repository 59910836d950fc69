// Stand-in for android.widget ImageView, ImageButton, ProgressBar and VideoView (Mono.Android): they
// hold their image (resource id or drawable), progress and playing state; nothing is shown or played.
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Drawable Drawable { get; private set; }
        public int ImageResourceId => Drawable?.ResourceId ?? 0;

        public void SetImageResource(int resId)
        {
            Drawable = resId == 0 ? null : new BitmapDrawable { ResourceId = resId };
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Clickable = true;
            Focusable = true;
        }
    }

    public class ProgressBar : View
    {
        private int _progress;
        private int _max = 100;

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool Indeterminate { get; set; }

        public int Max
        {
            get => _max;
            set
            {
                _max = Math.Max(0, value);
                _progress = Math.Min(_progress, _max);
            }
        }

        public int Progress
        {
            get => Indeterminate ? 0 : _progress;
            set => _progress = Math.Max(0, Math.Min(_max, value));
        }
    }

    public class VideoView : View
    {
        private MediaPlayer.IOnPreparedListener _preparedListener;

        public VideoView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Android.Net.Uri VideoUri { get; private set; }
        public MediaPlayer Player { get; private set; }

        public void SetVideoURI(Android.Net.Uri uri)
        {
            VideoUri = uri;
            Player = new MediaPlayer();
        }

        public void SetOnPreparedListener(MediaPlayer.IOnPreparedListener l)
        {
            _preparedListener = l;
        }

        // Preparation is immediate: the prepared listener runs, then playback counts as started.
        public void Start()
        {
            if (Player == null)
            {
                return;
            }
            // The prepared listener runs synchronously on every Start; Android's VideoView calls
            // it once, after the asynchronous preparation that begins when the URI is set.
            _preparedListener?.OnPrepared(Player);
            Player.Start();
        }
    }
}
