// Stand-in for android.media.MediaPlayer (Mono.Android): no audio or video is played; the player holds
// its looping flag and playing state.
namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        public bool Looping { get; set; }
        public bool IsPlaying { get; private set; }

        public void Start()
        {
            IsPlaying = true;
        }

        public interface IOnPreparedListener
        {
            void OnPrepared(MediaPlayer mp);
        }
    }
}
