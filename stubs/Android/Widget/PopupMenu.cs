// Stand-in for android.widget.PopupMenu (Mono.Android): holds its menu; Show() reports it to the static
// Showing event (the host's open windows); the host picks an item with PerformItemClick and the popup
// raises MenuItemClick and closes (DismissEvent), as on Android.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class PopupMenu : Java.Lang.Object
    {
        public static event Action<PopupMenu> Showing;

        // Named as Android's private field, for code that reaches it by (Java) reflection.
        private readonly MenuPopupHelper mPopup = new MenuPopupHelper();

        public PopupMenu(Context context, View anchor)
        {
            Context = context;
            Anchor = anchor;
        }

        public Context Context { get; }
        public View Anchor { get; }
        public IMenu Menu { get; } = new HostMenu();
        public MenuInflater MenuInflater => new MenuInflater(Context);
        public bool IsShowing { get; private set; }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        public event EventHandler<DismissEventArgs> DismissEvent;

        public void Inflate(int menuRes)
        {
            MenuInflater.Inflate(menuRes, Menu);
        }

        public void Show()
        {
            IsShowing = true;
            Showing?.Invoke(this);
        }

        public void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }
            IsShowing = false;
            DismissEvent?.Invoke(this, new DismissEventArgs(Menu));
        }

        public bool PerformItemClick(IMenuItem item)
        {
            bool handled = false;
            if (item != null && item.IsEnabled)
            {
                var e = new MenuItemClickEventArgs(true, item);
                EventHandler<MenuItemClickEventArgs> handler = MenuItemClick;
                if (handler != null)
                {
                    handler(this, e);
                    handled = e.Handled;
                }
            }
            Dismiss();
            return handled;
        }

        private sealed class MenuPopupHelper : Java.Lang.Object
        {
            public bool ForceShowIcon { get; private set; }

            // Java's method name, as reflection looks it up.
            public void setForceShowIcon(bool forceShow) => ForceShowIcon = forceShow;
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }

        public class DismissEventArgs : EventArgs
        {
            public DismissEventArgs(IMenu menu)
            {
                Menu = menu;
            }

            public IMenu Menu { get; }
        }
    }
}
