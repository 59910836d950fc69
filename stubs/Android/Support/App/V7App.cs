// Stand-in for the Android support library v7 appcompat classes (Xamarin.Android.Support.v7.AppCompat):
// AppCompatActivity with its ActionBar, the appcompat AlertDialog and ActionBarDrawerToggle.
using System;
using Android.Content;
using Android.Support.V4.Widget;
using Android.Views;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        private ActionBar _actionBar;

        public ActionBar SupportActionBar => _actionBar ?? (_actionBar = new ActionBar(this));

        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
            SupportActionBar.Toolbar = toolbar;
            SupportActionBar.Title = Title;
        }

        protected override void OnTitleChanged(string title)
        {
            base.OnTitleChanged(title);
            SupportActionBar.Title = title;
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        private readonly Context _context;
        private string _title;

        internal ActionBar(Context context)
        {
            _context = context;
        }

        internal Android.Support.V7.Widget.Toolbar Toolbar { get; set; }

        public string Title
        {
            get => _title ?? (_context as Android.App.Activity)?.Title;
            set
            {
                _title = value;
                if (Toolbar != null)
                {
                    Toolbar.Title = value;
                }
            }
        }

        public void SetTitle(int resId) => Title = _context.GetString(resId);
    }

    public class AlertDialog : Android.App.AlertDialog
    {
        protected internal AlertDialog(Context context) : base(context)
        {
        }

        public new class Builder : Android.App.AlertDialog.Builder
        {
            public Builder(Context context) : base(context)
            {
            }

            protected override Android.App.AlertDialog NewDialog() => new AlertDialog(Context);

            public new AlertDialog Create() => (AlertDialog)base.Create();
        }
    }

    // Opens and closes the drawer from the home button and follows it with the drawer callbacks.
    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        private readonly DrawerLayout _drawer;

        /// <summary>
        /// Both content-description resource ids are ignored here; the support toggle uses them as
        /// the home button's accessibility text for the open and closed drawer.
        /// </summary>
        public ActionBarDrawerToggle(Android.App.Activity activity, DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            Activity = activity;
            _drawer = drawerLayout;
        }

        protected Android.App.Activity Activity { get; }
        public bool IsOpen { get; private set; }
        public float Position { get; private set; }

        public virtual void OnDrawerOpened(View drawerView)
        {
            IsOpen = true;
            Position = 1;
        }

        public virtual void OnDrawerClosed(View drawerView)
        {
            IsOpen = false;
            Position = 0;
        }

        public virtual void OnDrawerSlide(View drawerView, float slideOffset)
        {
            Position = Math.Min(1f, Math.Max(0f, slideOffset));
        }
    }
}
