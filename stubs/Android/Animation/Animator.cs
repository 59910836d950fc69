// Stand-in for android.animation (Mono.Android): the app imports the namespace but calls nothing in it.
namespace Android.Animation
{
    public abstract class Animator : Java.Lang.Object
    {
    }
}
