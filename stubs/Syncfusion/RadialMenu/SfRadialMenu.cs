// Stand-in for Syncfusion's SfRadialMenu for Xamarin.Android (Syncfusion.SfRadialMenu.Android); the app only
// declares a field of it.
using Android.Content;
using Android.Widget;

namespace Syncfusion.SfRadialMenu.Android
{
    public class SfRadialMenu : FrameLayout
    {
        public SfRadialMenu(Context context) : base(context)
        {
        }
    }
}
