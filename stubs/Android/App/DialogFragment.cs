// Stand-in for android.app.DialogFragment (Mono.Android): Show adds the fragment through a transaction;
// its Dialog is made before OnCreateView, gets the fragment's view as content and opens when the
// fragment starts. Dismiss closes the dialog and removes the fragment (also one whose Show has not run yet).
using Android.Content;
using Android.OS;

namespace Android.App
{
    public class DialogFragment : Fragment
    {
        private readonly DialogHost _host;

        public DialogFragment()
        {
            _host = new DialogHost(this);
        }

        public Dialog Dialog => _host.Dialog;

        public bool Cancelable
        {
            get => _host.Cancelable;
            set => _host.Cancelable = value;
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public void Show(FragmentManager manager, string tag)
        {
            _host.ShownIn = manager;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public int Show(FragmentTransaction transaction, string tag)
        {
            _host.ShownIn = transaction.Manager;
            return transaction.Add(this, tag).Commit();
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

    // Shared by the framework and support DialogFragments.
    internal sealed class DialogHost
    {
        private readonly Fragment _fragment;
        private readonly System.Action<IDialogInterface> _onDismiss;
        private readonly System.Action<IDialogInterface> _onCancel;
        private bool _cancelable = true;
        private bool _dismissing;

        public DialogHost(DialogFragment fragment)
            : this(fragment, fragment.OnDismiss, fragment.OnCancel)
        {
        }

        public DialogHost(Fragment fragment, System.Action<IDialogInterface> onDismiss, System.Action<IDialogInterface> onCancel)
        {
            _fragment = fragment;
            _onDismiss = onDismiss;
            _onCancel = onCancel;
        }

        public Dialog Dialog { get; private set; }

        // The manager of the Show transaction: a Dismiss before that transaction has run removes
        // the fragment right after it, as on a device.
        public FragmentManager ShownIn { get; set; }

        public bool Cancelable
        {
            get => _cancelable;
            set
            {
                _cancelable = value;
                Dialog?.SetCancelable(value);
            }
        }

        public void Create(Dialog dialog)
        {
            _dismissing = false;
            Dialog = dialog;
            if (dialog == null)
            {
                return;
            }
            dialog.SetCancelable(_cancelable);
            dialog.DismissEvent += (s, e) => _onDismiss(dialog);
            dialog.CancelEvent += (s, e) => _onCancel(dialog);
        }

        public void SetContent(Android.Views.View view)
        {
            if (view != null && Dialog != null && Dialog.ContentView == null)
            {
                Dialog.SetContentView(view);
            }
        }

        public void Show() => Dialog?.Show();

        public void Close() => Dialog?.Dismiss();

        public void Dismiss()
        {
            if (_dismissing)
            {
                return;
            }
            _dismissing = true;
            Dialog?.Dismiss();
            FragmentManager manager = _fragment.FragmentManager ?? ShownIn;
            manager?.BeginTransaction().Remove(_fragment).Commit();
        }
    }
}
