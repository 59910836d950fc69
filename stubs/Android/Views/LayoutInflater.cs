// Stand-in for android.view.LayoutInflater (Mono.Android). Layout resources are built by a host hook
// (Builder: the lead's XML layout builder); without one a layout inflates to an empty FrameLayout.
using System;
using Android.Content;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        // Builds the view tree of layout `resource`; `root` is the would-be parent (for its layout
        // params) and is not attached by the builder. Returning `root` itself means the builder has
        // already added the layout's children to it (a <merge> layout).
        public static Func<Context, int, ViewGroup, View> Builder { get; set; }

        public LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            View view = Builder?.Invoke(Context, resource, root) ?? new FrameLayout(Context);
            if (ReferenceEquals(view, root))
            {
                return root;
            }
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }
    }
}
