/*
 * Holds the fixed string keys that name the app's screens and a drawer toggle that keeps the host
 * activity's action bar title and drawer-open flag in step with the navigation drawer. The toggle
 * acts only for a drawer whose Tag holds the integer 0. For any other drawer, its open, close and
 * slide callbacks do nothing, and the base behaviour is skipped as well. Closing a tagged drawer
 * also asks the host activity to rebuild its sensor list.
 */
using Android.App;
using Android.Support.V4.App;
using NorroVia.TrignoActivity;
using NorroVia.TrignoFragment;
using NorroVia.TrignoLayout;
using NorroVia.TrignoSensor;

namespace NorroVia.TrignoGlobal
{
    public class FragmentTag
    {
        public FragmentTag() { }

        public static readonly string HomepageTag = "HOMEPAGE_TAG";
        public static readonly string BarPlotModeTag = "BARPLOT_TAG";
        public static readonly string UnstructuredBarPlotModeTag = "UNSTRUCTURED_TAG";
        public static readonly string FileBrowserTag = "FILEBROWSER_TAG";
        public static readonly string AppSettingTag = "APPSETTING_TAG";
        public static readonly string SensorPlacementTag = "SENSORPLACEMENTWORKFLOW_TAG";
        [System.Obsolete]
        public static readonly string ThirdPartyFragmentTag = "THIRDPARTY_TAG";
        [System.Obsolete]
        public static readonly string TestFragment = "TestLayout_Tag";

    }
    public class MyActionBarDrawerToggle : Android.Support.V7.App.ActionBarDrawerToggle
    {
        TopActivity mHostActivity;
        private int mOpenedResource;
        private int mClosedResource;
        /// <summary>
        /// openedResource and closedResource are string resource ids. They are kept here for the
        /// action bar title and also passed to the base toggle.
        /// </summary>
        public MyActionBarDrawerToggle(TopActivity host, Android.Support.V4.Widget.DrawerLayout drawerLayout, int openedResource, int closedResource)
            : base(host, drawerLayout, openedResource, closedResource)
        {
            mHostActivity = host;
            mOpenedResource = openedResource;
            mClosedResource = closedResource;
        }
        public override void OnDrawerOpened(Android.Views.View drawerView)
        {
            // The drawer's Tag is cast straight to int, so a drawer whose Tag is missing or holds
            // no integer makes this cast throw rather than being ignored.
            int actionBarType = (int)drawerView.Tag;
            if (actionBarType == 0)
            {
                base.OnDrawerOpened(drawerView);
                mHostActivity.SupportActionBar.SetTitle(mOpenedResource);
                // The host's flag is set only after the base call and the title change, so it is
                // true only once the tagged drawer has fully opened.
                mHostActivity.IsDrawerOpenFlag = true;
            }

        }

        public override void OnDrawerClosed(Android.Views.View drawerView)
        {
            int actionBarType = (int)drawerView.Tag;
            if (actionBarType == 0)
            {
                base.OnDrawerClosed(drawerView);
                mHostActivity.SupportActionBar.SetTitle(mClosedResource);
                mHostActivity.IsDrawerOpenFlag = false;
                // Only closing, not opening, triggers a sensor list refresh in the host, and it
                // comes after the title and flag have been reset.
                mHostActivity.UpdateSensorList();
            }
        }

        public override void OnDrawerSlide(Android.Views.View drawerView, float slideOffset)
        {
            int actionBarType = (int)drawerView.Tag;
            if (actionBarType == 0)
            {
                base.OnDrawerSlide(drawerView, slideOffset);
            }
        }
    }
}
