// Stand-in for android.app.Dialog, AlertDialog, ProgressDialog and TimePickerDialog (Mono.Android).
// A shown dialog is an open window above its activity: Dialog.OpenDialogs lists them (oldest first) for a
// host; Dismiss takes one away. AlertDialog keeps title, message, custom view and buttons; Press runs a
// button's handler and closes the dialog as Android does.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private static readonly List<Dialog> Open = new List<Dialog>();
        private Window _window;
        private bool _created;

        public Dialog(Context context)
        {
            Context = context;
        }

        public static IReadOnlyList<Dialog> OpenDialogs
        {
            get { lock (Open) { return Open.ToArray(); } }
        }

        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;

        public Context Context { get; }
        public Window Window => _window ?? (_window = new Window(Context));
        public View ContentView { get; private set; }
        public string Title { get; set; }
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;

        public void SetTitle(string title) => Title = title;
        public void SetCancelable(bool flag) => Cancelable = flag;

        public void SetContentView(View view) => ContentView = view;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnStop()
        {
        }

        public virtual void Show()
        {
            if (!_created)
            {
                _created = true;
                OnCreate(null);
            }
            lock (Open)
            {
                if (IsShowing)
                {
                    return;
                }
                IsShowing = true;
                Open.Add(this);
            }
            OnStart();
        }

        public virtual void Dismiss()
        {
            lock (Open)
            {
                if (!IsShowing)
                {
                    return;
                }
                IsShowing = false;
                Open.Remove(this);
            }
            OnStop();
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        // Back key while this dialog is on top.
        public virtual void OnBackPressed()
        {
            if (Cancelable)
            {
                Cancel();
            }
        }
    }

    public class AlertDialog : Dialog
    {
        private readonly Dictionary<DialogButtonType, (string Text, EventHandler<DialogClickEventArgs> Handler)> _buttons =
            new Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)>();

        protected internal AlertDialog(Context context) : base(context)
        {
        }

        public string Message { get; private set; }
        public int IconId { get; private set; }

        // Buttons left to right: neutral, negative, positive.
        public IReadOnlyList<KeyValuePair<DialogButtonType, string>> Buttons =>
            _buttons.OrderBy(b => b.Key).Select(b => new KeyValuePair<DialogButtonType, string>(b.Key, b.Value.Text)).ToList();

        public void SetMessage(string message) => Message = message;
        public void SetIcon(int iconId) => IconId = iconId;
        public void SetView(View view) => SetContentView(view);

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            _buttons[(DialogButtonType)whichButton] = (text, handler);
        }

        public void SetButton(DialogButtonType whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            SetButton((int)whichButton, text, handler);
        }

        // Host: press a button; its handler runs, then the dialog closes.
        public void Press(DialogButtonType which)
        {
            if (!_buttons.TryGetValue(which, out var button))
            {
                throw new InvalidOperationException("no " + which + " button");
            }
            button.Handler?.Invoke(this, new DialogClickEventArgs((int)which));
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            private readonly List<Action<AlertDialog>> _steps = new List<Action<AlertDialog>>();
            private bool _cancelable = true;

            public Builder(Context context)
            {
                Context = context;
            }

            public Context Context { get; }

            private Builder Step(Action<AlertDialog> step)
            {
                _steps.Add(step);
                return this;
            }

            private string Text(int resId) => Context.GetString(resId);

            public Builder SetTitle(string title) => Step(d => d.SetTitle(title));
            public Builder SetTitle(int titleId) => SetTitle(Text(titleId));
            public Builder SetMessage(string message) => Step(d => d.SetMessage(message));
            public Builder SetIcon(int iconId) => Step(d => d.SetIcon(iconId));
            public Builder SetView(View view) => Step(d => d.SetView(view));

            public Builder SetCancelable(bool cancelable)
            {
                _cancelable = cancelable;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, text, handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, text, handler);

            private Builder Button(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                return Step(d => d.SetButton(which, text, handler));
            }

            protected virtual AlertDialog NewDialog() => new AlertDialog(Context);

            public AlertDialog Create()
            {
                AlertDialog dialog = NewDialog();
                dialog.SetCancelable(_cancelable);
                foreach (Action<AlertDialog> step in _steps)
                {
                    step(dialog);
                }
                return dialog;
            }
        }
    }

    /// <summary>
    /// This is an empty subclass: it has no spinner, progress bar or progress setters, unlike
    /// Android's ProgressDialog.
    /// </summary>
    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context)
        {
        }
    }

    public class TimePickerDialog : AlertDialog
    {
        /// <summary>
        /// themeResId is ignored and no picker is shown, so OK always reports the hour and minute
        /// passed in here. Android's dialog applies the theme and reports the time the user picks.
        /// </summary>
        public TimePickerDialog(Context context, int themeResId, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView)
            : base(context)
        {
            Hour = hourOfDay;
            Minute = minute;
            Is24HourView = is24HourView;
            // The button labels are fixed English text here, whereas Android takes them from its
            // localized resources.
            SetButton(DialogButtonType.Positive, "OK", (s, e) => callBack?.Invoke(this, new TimeSetEventArgs(Hour, Minute)));
            SetButton(DialogButtonType.Negative, "Cancel", null);
        }

        public int Hour { get; private set; }
        public int Minute { get; private set; }
        public bool Is24HourView { get; }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(int hourOfDay, int minute)
            {
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public int HourOfDay { get; }
            public int Minute { get; }
        }
    }
}
