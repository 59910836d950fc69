// Stand-in for android.view.Menu / MenuItem / MenuInflater (Mono.Android). HostMenu and HostMenuItem
// are this stand-in's concrete menu; menu resources are built by a host hook (MenuInflater.Builder).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.Views
{
    public interface IMenu
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        IMenuItem Add(string title);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        void RemoveItem(int id);
        void Clear();
        bool HasVisibleItems { get; }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        string TitleFormatted { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        bool IsChecked { get; }
        bool IsCheckable { get; }
        int IconResourceId { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetChecked(bool isChecked);
        IMenuItem SetCheckable(bool checkable);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetShowAsAction(ShowAsAction actionEnum);
    }

    [Flags]
    public enum ShowAsAction
    {
        Never = 0,
        IfRoom = 1,
        Always = 2,
        WithText = 4,
        CollapseActionView = 8
    }

    public class HostMenu : Java.Lang.Object, IMenu
    {
        private readonly List<HostMenuItem> _items = new List<HostMenuItem>();

        public IReadOnlyList<IMenuItem> Items => _items.ToArray();

        public int Size() => _items.Count;

        public IMenuItem GetItem(int index) => _items[index];

        public IMenuItem FindItem(int id) => _items.FirstOrDefault(i => i.ItemId == id);

        // First visible item whose title is `title` (case-insensitive).
        public IMenuItem FindByTitle(string title) =>
            _items.FirstOrDefault(i => i.IsVisible && string.Equals(i.TitleFormatted, title, StringComparison.OrdinalIgnoreCase));

        public IMenuItem Add(string title) => Add(0, 0, 0, title);

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new HostMenuItem(groupId, itemId, order, title);
            int at = _items.FindLastIndex(i => i.Order <= order);
            _items.Insert(at + 1, item);
            return item;
        }

        public void RemoveItem(int id) => _items.RemoveAll(i => i.ItemId == id);

        public void Clear() => _items.Clear();

        public bool HasVisibleItems => _items.Any(i => i.IsVisible);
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
        public bool IsChecked { get; private set; }
        public bool IsCheckable { get; private set; }
        public int IconResourceId { get; private set; }
        public ShowAsAction ShowAsAction { get; private set; }

        public IMenuItem SetTitle(string title) { TitleFormatted = title; return this; }
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        public IMenuItem SetChecked(bool isChecked) { IsChecked = isChecked; return this; }
        public IMenuItem SetCheckable(bool checkable) { IsCheckable = checkable; return this; }
        public IMenuItem SetIcon(int iconRes) { IconResourceId = iconRes; return this; }
        public IMenuItem SetShowAsAction(ShowAsAction actionEnum) { ShowAsAction = actionEnum; return this; }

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
            Builder?.Invoke(Context, menuRes, menu);
        }
    }
}
