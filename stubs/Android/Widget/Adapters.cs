// Stand-in for the android.widget adapters (Mono.Android): BaseAdapter(<T>), ArrayAdapter(<T>) and
// BaseExpandableListAdapter. Notify* raises the C# events an AdapterView listens to (instead of a
// DataSetObserver). ArrayAdapter copies the list it is given, as Xamarin's Java list conversion does.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        int GetItemViewType(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        event EventHandler DataSetChanged;
        event EventHandler DataSetInvalidated;
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        public static class InterfaceConsts
        {
            // A row of this type is never handed back as convertView.
            public const int IgnoreItemViewType = -1;
        }

        public abstract int Count { get; }
        public virtual int ViewTypeCount => 1;

        public event EventHandler DataSetChanged;
        public event EventHandler DataSetInvalidated;

        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual int GetItemViewType(int position) => 0;

        public virtual void NotifyDataSetChanged()
        {
            DataSetChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void NotifyDataSetInvalidated()
        {
            DataSetInvalidated?.Invoke(this, EventArgs.Empty);
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => JavaItem.Wrap(this[position]);
    }

    public class ArrayAdapter : BaseAdapter
    {
        private readonly List<object> _items = new List<object>();
        private readonly int _resource;
        private readonly int _fieldId;
        private int _dropDownResource;

        public ArrayAdapter(Context context, int resource, IList objects) : this(context, resource, 0, (IEnumerable)objects)
        {
        }

        private protected ArrayAdapter(Context context, int resource, int textViewResourceId, IEnumerable objects)
        {
            Context = context;
            _resource = _dropDownResource = resource;
            _fieldId = textViewResourceId;
            if (objects != null)
            {
                foreach (object o in objects)
                {
                    _items.Add(o);
                }
            }
        }

        public Context Context { get; }
        public bool NotifyOnChange { get; set; } = true;
        public override int Count => _items.Count;

        public override Java.Lang.Object GetItem(int position) => JavaItem.Wrap(_items[position]);

        public override long GetItemId(int position) => position;

        private protected object ItemAt(int position) => _items[position];

        private protected void AddItems(IEnumerable items)
        {
            foreach (object o in items)
            {
                _items.Add(o);
            }
            Changed();
        }

        public void Clear()
        {
            _items.Clear();
            Changed();
        }

        /// <summary>
        /// The resource is only stored: no GetDropDownView here reads it, while Android's
        /// ArrayAdapter builds its drop-down rows from it.
        /// </summary>
        public void SetDropDownViewResource(int resource)
        {
            _dropDownResource = resource;
        }

        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();
            NotifyOnChange = true;
        }

        private void Changed()
        {
            if (NotifyOnChange)
            {
                NotifyDataSetChanged();
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return CreateViewFromResource(position, convertView, parent, _resource);
        }

        // The row layout comes from the layout builder when it knows the resource, else it is a plain
        // TextView; the item's text goes into the text view with the field id (or the row itself).
        private View CreateViewFromResource(int position, View convertView, ViewGroup parent, int resource)
        {
            // Android always inflates the given resource, framework layouts included; here a
            // missing layout builder, or one that returns null, gives a bare TextView that carries
            // the field id.
            View view = convertView ?? LayoutInflater.Builder?.Invoke(Context, resource, parent) ?? new TextView(Context) { Id = _fieldId == 0 ? View.NoId : _fieldId };
            TextView text = _fieldId == 0 ? view as TextView : view.FindViewById(_fieldId) as TextView;
            if (text == null)
            {
                throw new InvalidOperationException(_fieldId == 0
                    ? "ArrayAdapter requires the resource ID to be a TextView"
                    : "Failed to find view with ID " + _fieldId + " in item layout");
            }
            object item = _items[position];
            text.Text = item?.ToString() ?? "null";
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int resource) : base(context, resource, 0, (IEnumerable)null)
        {
        }

        public ArrayAdapter(Context context, int resource, IList<T> objects) : base(context, resource, 0, objects)
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : base(context, resource, textViewResourceId, objects)
        {
        }

        public new T GetItem(int position) => (T)ItemAt(position);

        public void Add(T item) => AddItems(new object[] { item });

        public void AddAll(params T[] items) => AddItems(items);
    }

    public interface IExpandableListAdapter
    {
        int GroupCount { get; }
        Java.Lang.Object GetGroup(int groupPosition);
        long GetGroupId(int groupPosition);
        int GetChildrenCount(int groupPosition);
        Java.Lang.Object GetChild(int groupPosition, int childPosition);
        long GetChildId(int groupPosition, int childPosition);
        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        void OnGroupExpanded(int groupPosition);
        void OnGroupCollapsed(int groupPosition);
        event EventHandler DataSetChanged;
        event EventHandler DataSetInvalidated;
    }

    public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        public abstract int GroupCount { get; }
        public abstract bool HasStableIds { get; }
        public virtual int GroupTypeCount => 1;

        public event EventHandler DataSetChanged;
        /// <summary>
        /// Nothing here raises DataSetInvalidated: this class has no NotifyDataSetInvalidated,
        /// which Android's BaseExpandableListAdapter provides.
        /// </summary>
        public event EventHandler DataSetInvalidated;

        public abstract Java.Lang.Object GetGroup(int groupPosition);
        public abstract long GetGroupId(int groupPosition);
        public abstract int GetChildrenCount(int groupPosition);
        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
        public abstract long GetChildId(int groupPosition, int childPosition);
        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        public abstract bool IsChildSelectable(int groupPosition, int childPosition);

        public virtual int GetGroupType(int groupPosition) => 0;
        public virtual int GetChildType(int groupPosition, int childPosition) => 0;

        public virtual void OnGroupExpanded(int groupPosition)
        {
        }

        public virtual void OnGroupCollapsed(int groupPosition)
        {
        }

        public virtual void NotifyDataSetChanged()
        {
            DataSetChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    // A managed adapter item handed out as a Java object (Xamarin wraps such values the same way).
    internal sealed class JavaItem : Java.Lang.Object
    {
        private JavaItem(object value)
        {
            Value = value;
        }

        public object Value { get; }

        public static Java.Lang.Object Wrap(object value)
        {
            return value == null ? null : value as Java.Lang.Object ?? new JavaItem(value);
        }

        public override string ToString() => Value.ToString();

        public override bool Equals(object obj) => obj is JavaItem j ? Equals(Value, j.Value) : Equals(Value, obj);

        public override int GetHashCode() => Value.GetHashCode();
    }
}
