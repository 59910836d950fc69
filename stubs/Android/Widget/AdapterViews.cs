// Stand-in for android.widget AdapterView, ListView, Spinner and ExpandableListView (Mono.Android).
// The rows are the adapter's views, built at the first read of the children after the adapter is set
// or notifies; on a notify the previous row of the same view type (unless ignored) comes back as convertView. A host clicks a
// row with PerformItemClick (a group row of an ExpandableListView expands or collapses) and selects with
// Spinner.SetSelection; as on Android the spinner reports ItemSelected at its next layout (RunLayout).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        private bool _dirty;
        private List<(int Type, View Row)> _rows = new List<(int, View)>();

        protected AdapterView(Context context) : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        internal abstract IAdapter RawAdapter { get; }

        public virtual int Count => RawAdapter?.Count ?? 0;
        // Every row is laid out, so the first child is always position 0.
        public int FirstVisiblePosition => 0;
        public int SelectedItemPosition { get; private protected set; } = InvalidPosition;
        public Java.Lang.Object SelectedItem => GetItemAtPosition(SelectedItemPosition);

        public virtual Java.Lang.Object GetItemAtPosition(int position)
        {
            IAdapter a = RawAdapter;
            return a == null || position < 0 || position >= a.Count ? null : a.GetItem(position);
        }

        public virtual long GetItemIdAtPosition(int position)
        {
            IAdapter a = RawAdapter;
            return a == null || position < 0 || position >= a.Count ? long.MinValue : a.GetItemId(position);
        }

        // The position of the row that holds `view` (the row or any view inside it).
        public virtual int GetPositionForView(View view)
        {
            EnsureChildren();
            for (View v = view; v != null; v = v.Parent as View)
            {
                if (v.Parent == this)
                {
                    return RowPosition(IndexOfChild(v));
                }
            }
            return InvalidPosition;
        }

        private protected virtual int RowPosition(int childIndex) => childIndex;

        public virtual bool PerformItemClick(View view, int position, long id)
        {
            EventHandler<ItemClickEventArgs> handler = ItemClick;
            if (handler == null)
            {
                return false;
            }
            handler(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        public bool PerformItemLongClick(int position)
        {
            EventHandler<ItemLongClickEventArgs> handler = ItemLongClick;
            if (handler == null)
            {
                return false;
            }
            var e = new ItemLongClickEventArgs(true, this, RowView(position), position, GetItemIdAtPosition(position));
            handler(this, e);
            return e.Handled;
        }

        private protected virtual View RowView(int position) => GetChildAt(position);

        private protected void RaiseItemSelected(int position)
        {
            // A negative position raises nothing here. Android reports it to the listener's
            // onNothingSelected instead.
            if (position >= 0)
            {
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, RowView(position), position, GetItemIdAtPosition(position)));
            }
        }

        // Android: "addView(View) is not supported in AdapterView"; rows come from the adapter.
        public override void AddView(View child, int index, LayoutParams @params)
        {
            throw new NotSupportedException("addView(View, int, LayoutParams) is not supported in AdapterView");
        }

        public override void RemoveView(View child)
        {
            throw new NotSupportedException("removeView(View) is not supported in AdapterView");
        }

        public override void RemoveViewAt(int index)
        {
            throw new NotSupportedException("removeViewAt(int) is not supported in AdapterView");
        }

        public override void RemoveAllViews()
        {
            throw new NotSupportedException("removeAllViews() is not supported in AdapterView");
        }

        private protected void Subscribe(object oldAdapter, object newAdapter)
        {
            if (oldAdapter is IAdapter oa)
            {
                oa.DataSetChanged -= OnDataChanged;
                oa.DataSetInvalidated -= OnDataChanged;
            }
            if (oldAdapter is IExpandableListAdapter oe)
            {
                oe.DataSetChanged -= OnDataChanged;
                oe.DataSetInvalidated -= OnDataChanged;
            }
            if (newAdapter is IAdapter na)
            {
                na.DataSetChanged += OnDataChanged;
                na.DataSetInvalidated += OnDataChanged;
            }
            if (newAdapter is IExpandableListAdapter ne)
            {
                ne.DataSetChanged += OnDataChanged;
                ne.DataSetInvalidated += OnDataChanged;
            }
            // A new adapter never gets the old adapter's rows as convertView.
            _rows.Clear();
            MarkDirty();
        }

        private void OnDataChanged(object sender, EventArgs e)
        {
            OnDataSetChanged();
            MarkDirty();
        }

        private protected virtual void OnDataSetChanged()
        {
        }

        private protected void MarkDirty()
        {
            _dirty = true;
        }

        protected override void EnsureChildren()
        {
            if (!_dirty)
            {
                return;
            }
            _dirty = false;
            var pool = new Dictionary<int, Queue<View>>();
            foreach (var r in _rows)
            {
                if (!pool.TryGetValue(r.Type, out Queue<View> q))
                {
                    pool[r.Type] = q = new Queue<View>();
                }
                q.Enqueue(r.Row);
            }
            while (ChildCountRaw > 0)
            {
                base.RemoveViewAt(ChildCountRaw - 1);
            }
            var rows = new List<(int, View)>();
            _rows = rows;
            BuildRows((type, make) =>
            {
                View convert = type >= 0 && pool.TryGetValue(type, out Queue<View> q) && q.Count > 0 ? q.Dequeue() : null;
                View row = make(convert);
                if (row != null)
                {
                    rows.Add((type, row));
                    AddViewInternal(row, -1, row.LayoutParameters ?? GenerateDefaultLayoutParams());
                }
            });
        }

        // Calls add(viewType, convertView => row) for each row in order.
        private protected abstract void BuildRows(Action<int, Func<View, View>> add);

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id)
            {
                Handled = handled;
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public bool Handled { get; set; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        private T _adapter;

        protected AdapterView(Context context) : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public virtual T Adapter
        {
            get => _adapter;
            set
            {
                T old = _adapter;
                _adapter = value;
                Subscribe(old, value);
                OnAdapterSet();
            }
        }

        internal override IAdapter RawAdapter => _adapter;

        private protected virtual void OnAdapterSet()
        {
        }
    }

    /// <summary>
    /// Rows are placed by ViewGroup's OnLayout, so each one sits at the padding corner on top of
    /// the others. Android's ListView stacks its rows downward.
    /// </summary>
    public class ListView : AdapterView<IListAdapter>
    {
        public ListView(Context context) : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// These divider settings are only stored, and no divider is ever drawn between rows here.
        /// The defaults are fixed values, not taken from a theme as on Android.
        /// </summary>
        public Drawable Divider { get; set; } = new ColorDrawable(Color.LightGray);
        public int DividerHeight { get; set; } = 1;

        private protected override void BuildRows(Action<int, Func<View, View>> add)
        {
            IListAdapter a = Adapter;
            int count = a?.Count ?? 0;
            for (int i = 0; i < count; i++)
            {
                int position = i;
                add(a.GetItemViewType(position), convert => a.GetView(position, convert, this));
            }
        }
    }

    public class Spinner : AdapterView<ISpinnerAdapter>
    {
        private int _reported = InvalidPosition;

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string Prompt { get; set; }

        // The selected item's view, as the closed spinner shows it.
        public View SelectedView => GetChildAt(0);

        public void SetSelection(int position)
        {
            int count = Count;
            if (position < 0 || position >= count)
            {
                return;
            }
            if (position != SelectedItemPosition)
            {
                SelectedItemPosition = position;
                MarkDirty();
            }
        }

        private protected override void OnAdapterSet()
        {
            _reported = InvalidPosition;
            SelectedItemPosition = Count > 0 ? 0 : InvalidPosition;
        }

        private protected override void OnDataSetChanged()
        {
            int count = Count;
            if (SelectedItemPosition >= count)
            {
                SelectedItemPosition = count - 1;
            }
            else if (SelectedItemPosition < 0 && count > 0)
            {
                SelectedItemPosition = 0;
            }
        }

        private protected override View RowView(int position) => position == SelectedItemPosition ? SelectedView : null;

        private protected override int RowPosition(int childIndex) => childIndex == 0 ? SelectedItemPosition : InvalidPosition;

        private protected override void BuildRows(Action<int, Func<View, View>> add)
        {
            ISpinnerAdapter a = Adapter;
            int position = SelectedItemPosition;
            if (a != null && position >= 0 && position < a.Count)
            {
                add(a.GetItemViewType(position), convert => a.GetView(position, convert, this));
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            if (SelectedItemPosition != _reported)
            {
                _reported = SelectedItemPosition;
                RaiseItemSelected(_reported);
            }
        }
    }

    public class ExpandableListView : ListView
    {
        private IExpandableListAdapter _expandable;
        private readonly HashSet<int> _expanded = new HashSet<int>();
        private readonly List<(int Group, int Child)> _flat = new List<(int, int)>();

        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public IExpandableListAdapter ExpandableListAdapter => _expandable;

        public override int Count
        {
            get
            {
                EnsureChildren();
                return _flat.Count;
            }
        }

        public void SetAdapter(IExpandableListAdapter adapter)
        {
            IExpandableListAdapter old = _expandable;
            _expandable = adapter;
            _expanded.Clear();
            Subscribe(old, adapter);
        }

        public bool IsGroupExpanded(int groupPosition) => _expanded.Contains(groupPosition);

        public bool ExpandGroup(int groupPosition)
        {
            if (_expandable == null || groupPosition < 0 || groupPosition >= _expandable.GroupCount || !_expanded.Add(groupPosition))
            {
                return false;
            }
            MarkDirty();
            _expandable.OnGroupExpanded(groupPosition);
            return true;
        }

        public bool CollapseGroup(int groupPosition)
        {
            if (!_expanded.Remove(groupPosition))
            {
                return false;
            }
            MarkDirty();
            _expandable?.OnGroupCollapsed(groupPosition);
            return true;
        }

        // Group and child of a flat (row) position; Child is -1 for a group row.
        public (int Group, int Child) GetExpandablePosition(int flatPosition)
        {
            EnsureChildren();
            return flatPosition >= 0 && flatPosition < _flat.Count ? _flat[flatPosition] : (-1, -1);
        }

        public override Java.Lang.Object GetItemAtPosition(int position)
        {
            var (g, c) = GetExpandablePosition(position);
            if (g < 0)
            {
                return null;
            }
            return c < 0 ? _expandable.GetGroup(g) : _expandable.GetChild(g, c);
        }

        public override long GetItemIdAtPosition(int position)
        {
            var (g, c) = GetExpandablePosition(position);
            if (g < 0)
            {
                return long.MinValue;
            }
            return c < 0 ? _expandable.GetGroupId(g) : _expandable.GetChildId(g, c);
        }

        // Android's handleItemClick: a group row expands or collapses; a child row is not handled.
        public override bool PerformItemClick(View view, int position, long id)
        {
            // No group or child click listener is consulted here. Android's handleItemClick lets
            // an OnGroupClickListener take a group click before toggling the group, and it passes
            // child clicks to an OnChildClickListener.
            var (g, c) = GetExpandablePosition(position);
            if (g < 0 || c >= 0)
            {
                return false;
            }
            if (IsGroupExpanded(g))
            {
                CollapseGroup(g);
            }
            else
            {
                ExpandGroup(g);
            }
            return true;
        }

        private protected override void BuildRows(Action<int, Func<View, View>> add)
        {
            _flat.Clear();
            IExpandableListAdapter a = _expandable;
            if (a == null)
            {
                return;
            }
            var typed = a as BaseExpandableListAdapter;
            int groupTypes = typed?.GroupTypeCount ?? 1;
            for (int g = 0; g < a.GroupCount; g++)
            {
                int group = g;
                bool expanded = _expanded.Contains(g);
                _flat.Add((g, -1));
                add(typed?.GetGroupType(g) ?? 0, convert => a.GetGroupView(group, expanded, convert, this));
                if (!expanded)
                {
                    continue;
                }
                int children = a.GetChildrenCount(g);
                for (int c = 0; c < children; c++)
                {
                    int child = c;
                    _flat.Add((g, c));
                    add(groupTypes + (typed?.GetChildType(g, c) ?? 0), convert => a.GetChildView(group, child, child == children - 1, convert, this));
                }
            }
        }
    }
}
