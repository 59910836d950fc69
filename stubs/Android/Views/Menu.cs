// Stand-in for android.view.Menu / MenuItem / MenuInflater (Mono.Android). HostMenu and HostMenuItem
// are this stand-in's concrete menu; menu resources are built by a host hook (MenuInflater.Builder).
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public interface IMenu
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        string TitleFormatted { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        IMenuItem SetVisible(bool visible);
    }

    public class HostMenu : Java.Lang.Object, IMenu
    {
        private readonly List<HostMenuItem> _items = new List<HostMenuItem>();

        public int Size() => _items.Count;

        public IMenuItem GetItem(int index) => _items[index];

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new HostMenuItem(groupId, itemId, order, title);
            int at = _items.FindLastIndex(i => i.Order <= order);
            _items.Insert(at + 1, item);
            return item;
        }
    }

    public class HostMenuItem : Java.Lang.Object, IMenuItem
    {
        public HostMenuItem(int groupId, int itemId, int order, string title)
        {
            GroupId = groupId;
            ItemId = itemId;
            Order = order;
            TitleFormatted = title;
        }

        public int ItemId { get; }
        public int GroupId { get; }
        public int Order { get; }
        public string TitleFormatted { get; private set; }
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }

        public override string ToString() => TitleFormatted;
    }

    public class MenuInflater : Java.Lang.Object
    {
        // Adds the items of menu resource `menuRes` to the menu (the lead's XML menu builder).
        public static Action<Context, int, IMenu> Builder { get; set; }

        public MenuInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public void Inflate(int menuRes, IMenu menu)
        {
            // When no Builder is set, Inflate adds nothing and raises no error, unlike Android's
            // inflater, which reads the menu resource itself and throws for one it cannot find.
            Builder?.Invoke(Context, menuRes, menu);
        }
    }
}
