// Stand-in for android.app.Activity (Mono.Android). The lifecycle callbacks are the usual protected
// virtuals; a host drives them through the public Perform* methods, which also move the activity's
// fragments. SetContentView inflates through LayoutInflater; StartActivity goes to Context.ActivityStarting.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        internal const int Initial = 0, Created = 1, Started = 2, Resumed = 3, Destroyed = -1;

        private FragmentManager _fragmentManager;
        private Window _window;
        private string _title;

        internal int State { get; private set; } = Initial;
        internal readonly List<FragmentManager> Managers = new List<FragmentManager>();

        // Host hook: raised when an activity finishes (Finish or PerformDestroy after Finish).
        public static event Action<Activity> Finished;

        public Intent Intent { get; set; } = new Intent();

        public View ContentView { get; private set; }

        public bool IsFinishing { get; private set; }

        public virtual string Title
        {
            get => _title ?? GetType().Name;
            set
            {
                _title = value;
                OnTitleChanged(value);
            }
        }

        public void SetTitle(int titleId) => Title = GetString(titleId);

        protected virtual void OnTitleChanged(string title)
        {
        }

        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        public virtual MenuInflater MenuInflater => new MenuInflater(this);

        public Window Window => _window ?? (_window = new Window(this));

        public FragmentManager FragmentManager => _fragmentManager ?? (_fragmentManager = new FragmentManager(this));

        public virtual void SetContentView(int layoutResID)
        {
            SetContentView(LayoutInflater.Inflate(layoutResID, null));
        }

        public virtual void SetContentView(View view)
        {
            ContentView = view;
        }

        public View FindViewById(int id) => ContentView?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);

        public void RunOnUiThread(Action action) => UiLoop.Run(action);

        public override void StartActivity(Intent intent)
        {
            base.StartActivity(intent);
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            // The request code is dropped here and the activity is simply started, so no result
            // ever comes back. Android delivers the started activity's result to OnActivityResult
            // with this code.
            StartActivity(intent);
        }

        /// <summary>
        /// This only flags the activity and raises Finished. No OnPause, OnStop or OnDestroy
        /// follows in this stub, whereas Android goes on to destroy a finished activity.
        /// </summary>
        public virtual void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            Finished?.Invoke(this);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPostResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        // Host entry points: each runs the callback, then brings the fragments to the same state.
        public void PerformCreate(Bundle savedInstanceState = null)
        {
            OnCreate(savedInstanceState);
            State = Created;
            OnPostCreate(savedInstanceState);
        }

        public void PerformStart()
        {
            if (State > Started || State == Destroyed)
            {
                return;
            }
            OnStart();
            State = Started;
            SyncFragments();
        }

        public void PerformResume()
        {
            if (State < Started)
            {
                PerformStart();
            }
            if (State != Started)
            {
                return;
            }
            OnResume();
            State = Resumed;
            SyncFragments();
            OnPostResume();
        }

        public void PerformPause()
        {
            if (State != Resumed)
            {
                return;
            }
            State = Started;
            SyncFragments();
            OnPause();
        }

        public void PerformStop()
        {
            PerformPause();
            if (State != Started)
            {
                return;
            }
            State = Created;
            SyncFragments();
            OnStop();
        }

        public void PerformDestroy()
        {
            PerformStop();
            if (State == Destroyed)
            {
                return;
            }
            State = Destroyed;
            SyncFragments();
            OnDestroy();
        }

        private void SyncFragments()
        {
            foreach (FragmentManager manager in Managers.ToArray())
            {
                manager.ExecutePendingTransactions();
                manager.MoveAll();
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }
}
