// Stand-in for the Android support library v4 app classes (Xamarin.Android.Support.Fragment / Core.Utils):
// support Fragment, DialogFragment, FragmentManager, FragmentTransaction and FragmentActivity. They share
// the framework classes' lifecycle engine (Android.App.Fragment).
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.Support.V4.App
{
    public class Fragment : Android.App.Fragment
    {
        public new FragmentActivity Activity => base.Activity as FragmentActivity;
    }

    public class DialogFragment : Fragment
    {
        private readonly Android.App.DialogHost _host;

        public DialogFragment()
        {
            _host = new Android.App.DialogHost(this, OnDismiss, OnCancel);
        }

        public Android.App.Dialog Dialog => _host.Dialog;

        public bool Cancelable
        {
            get => _host.Cancelable;
            set => _host.Cancelable = value;
        }

        public virtual Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) => new Android.App.Dialog(Activity);

        public void Show(FragmentManager manager, string tag)
        {
            _host.ShownIn = manager;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public virtual void Dismiss() => _host.Dismiss();

        public virtual void OnDismiss(IDialogInterface dialog) => _host.Dismiss();

        public virtual void OnCancel(IDialogInterface dialog)
        {
        }

        internal override void BeforeCreateView() => _host.Create(OnCreateDialog(null));
        internal override void AfterActivityCreated() => _host.SetContent(View);
        internal override void AfterStart() => _host.Show();
        internal override void BeforeDestroyView() => _host.Close();
    }

    public class FragmentManager : Android.App.FragmentManager
    {
        internal FragmentManager(FragmentActivity host) : base(host)
        {
        }

        public new FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
    }

    public class FragmentTransaction : Android.App.FragmentTransaction
    {
        internal FragmentTransaction(FragmentManager manager) : base(manager)
        {
        }

        public FragmentTransaction Add(Fragment fragment, string tag) => Self(base.Add(fragment, tag));
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Self(base.Add(containerViewId, fragment));

        private FragmentTransaction Self(Android.App.FragmentTransaction done) => this;
    }

    public class FragmentActivity : Android.App.Activity
    {
        private FragmentManager _supportFragmentManager;

        public FragmentManager SupportFragmentManager => _supportFragmentManager ?? (_supportFragmentManager = new FragmentManager(this));
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id);
    }

    // content://AUTHORITY/external/<path under external storage>, or /root/<absolute path> elsewhere.
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            string path = file.AbsolutePath;
            string external = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
            // The path comes from a fixed rule here, not from the provider's XML paths resource,
            // so no file is refused; the support FileProvider throws IllegalArgumentException for
            // a file outside its configured roots.
            string tail = path.StartsWith(external + "/") ? "/external" + path.Substring(external.Length) : "/root" + path;
            return Android.Net.Uri.Parse("content://" + authority + string.Join("/", tail.Split('/').Select(System.Uri.EscapeDataString)));
        }
    }
}

namespace Android.Support.V4.Util
{
    public class Pair : Java.Lang.Object
    {
    }
}
