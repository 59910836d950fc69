// Stand-in for android.app.Fragment (Mono.Android). A fragment's lifecycle is run by its FragmentManager:
// attach, create, create view (added into the container found by id in the activity), activity created,
// start and resume as far as the activity has got; hide/show raise OnHiddenChanged; remove runs it back.
using System;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Fragment : Java.Lang.Object
    {
        internal int State;               // Activity.Initial .. Activity.Resumed
        internal ViewGroup ContainerView;

        public Activity Activity { get; internal set; }
        public Context Context => Activity;
        public FragmentManager FragmentManager { get; internal set; }
        public View View { get; private set; }
        public string Tag { get; internal set; }
        public int Id { get; internal set; }
        public bool IsHidden { get; internal set; }
        /// <summary>
        /// Without an activity this falls back to the application context, and StartActivity below
        /// does the same. Android's Fragment throws IllegalStateException for both when it is not
        /// attached.
        /// </summary>
        public Resources Resources => (Activity ?? Application.Context).Resources;

        public string GetString(int resId) => Resources.GetString(resId);

        public void StartActivity(Intent intent) => (Activity ?? Application.Context).StartActivity(intent);

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            if (Activity == null)
            {
                throw new InvalidOperationException("Fragment " + this + " not attached to Activity");
            }
            Activity.StartActivityForResult(intent, requestCode);
        }

        public virtual void OnAttach(Context context)
        {
            if (context is Activity activity)
            {
                OnAttach(activity);
            }
        }

        public virtual void OnAttach(Activity activity)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnHiddenChanged(bool hidden)
        {
        }

        public override string ToString() => GetType().Name + (Tag == null ? "" : " " + Tag);

        // Hooks for DialogFragment: before the view is created, once the activity is created, at start
        // and when torn down.
        internal virtual void BeforeCreateView()
        {
        }

        internal virtual void AfterActivityCreated()
        {
        }

        internal virtual void AfterStart()
        {
        }

        internal virtual void BeforeDestroyView()
        {
        }

        // Moves this fragment up or down to the target state (Activity.Initial .. Activity.Resumed).
        internal void MoveTo(int target)
        {
            if (State == Activity.Initial && target > Activity.Initial)
            {
                OnAttach((Context)Activity);
                // Saved state is always null in these lifecycle calls, whereas Android passes the
                // saved Bundle when it recreates a fragment.
                OnCreate(null);
                BeforeCreateView();
                if (Id != 0)
                {
                    ContainerView = Activity.FindViewById(Id) as ViewGroup;
                }
                View = OnCreateView(LayoutInflater.From(Activity), ContainerView, null);
                if (View != null)
                {
                    ContainerView?.AddView(View);
                    if (IsHidden)
                    {
                        View.Visibility = ViewStates.Gone;
                    }
                    OnViewCreated(View, null);
                }
                OnActivityCreated(null);
                State = Activity.Created;
                AfterActivityCreated();
            }
            if (State == Activity.Created && target >= Activity.Started)
            {
                OnStart();
                State = Activity.Started;
                AfterStart();
            }
            if (State == Activity.Started && target == Activity.Resumed)
            {
                OnResume();
                State = Activity.Resumed;
            }
            if (State == Activity.Resumed && target < Activity.Resumed)
            {
                OnPause();
                State = Activity.Started;
            }
            if (State == Activity.Started && target < Activity.Started)
            {
                OnStop();
                State = Activity.Created;
            }
            if (State == Activity.Created && target < Activity.Created)
            {
                BeforeDestroyView();
                OnDestroyView();
                if (View != null)
                {
                    ContainerView?.RemoveView(View);
                }
                View = null;
                ContainerView = null;
                OnDestroy();
                OnDetach();
                State = Activity.Initial;
            }
        }

        internal void SetHidden(bool hidden)
        {
            if (IsHidden == hidden)
            {
                return;
            }
            IsHidden = hidden;
            if (View != null)
            {
                View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            }
            if (State > Activity.Initial)
            {
                OnHiddenChanged(hidden);
            }
        }
    }
}
