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

        public virtual void SupportInvalidateOptionsMenu() => InvalidateOptionsMenu();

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

        public string Subtitle { get; set; }
        public bool IsShowing { get; private set; } = true;
        public bool DisplayHomeAsUpEnabled { get; private set; }
        public bool HomeButtonEnabled { get; private set; }
        public bool DisplayShowTitleEnabled { get; private set; } = true;

        public void SetTitle(int resId) => Title = _context.GetString(resId);
        public void SetTitle(string title) => Title = title;
        public void SetDisplayHomeAsUpEnabled(bool enabled) => DisplayHomeAsUpEnabled = enabled;
        public void SetHomeButtonEnabled(bool enabled) => HomeButtonEnabled = enabled;
        public void SetDisplayShowTitleEnabled(bool enabled) => DisplayShowTitleEnabled = enabled;
        public void Show() => IsShowing = true;
        public void Hide() => IsShowing = false;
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

            public Builder(Context context, int themeResId) : base(context, themeResId)
            {
            }

            protected override Android.App.AlertDialog NewDialog() => new AlertDialog(Context);

            public new AlertDialog Create() => (AlertDialog)base.Create();

            public new AlertDialog Show() => (AlertDialog)base.Show();
        }
    }

    // Opens and closes the drawer from the home button and follows it with the drawer callbacks.
    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        private readonly DrawerLayout _drawer;

        public ActionBarDrawerToggle(Android.App.Activity activity, DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            Activity = activity;
            _drawer = drawerLayout;
        }

        public ActionBarDrawerToggle(Android.App.Activity activity, DrawerLayout drawerLayout, Android.Support.V7.Widget.Toolbar toolbar,
            int openDrawerContentDescRes, int closeDrawerContentDescRes)
            : this(activity, drawerLayout, openDrawerContentDescRes, closeDrawerContentDescRes)
        {
        }

        protected Android.App.Activity Activity { get; }
        public bool DrawerIndicatorEnabled { get; set; } = true;
        public bool IsOpen { get; private set; }
        public float Position { get; private set; }

        public void SyncState()
        {
            IsOpen = _drawer.IsDrawerOpen((int)GravityFlags.Left);
            Position = IsOpen ? 1 : 0;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item == null || item.ItemId != Android.Resource.Id.Home || !DrawerIndicatorEnabled)
            {
                return false;
            }
            if (_drawer.IsDrawerVisible((int)GravityFlags.Left))
            {
                _drawer.CloseDrawer((int)GravityFlags.Left);
            }
            else
            {
                _drawer.OpenDrawer((int)GravityFlags.Left);
            }
            return true;
        }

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

        public virtual void OnDrawerStateChanged(int newState)
        {
        }
    }
}
