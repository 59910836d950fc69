// Stand-in for Syncfusion's SfPicker for Xamarin.Android (Com.Syncfusion.SfPicker): holds its items (one
// collection per column when the items are collections), headers and selection. Setting SelectedItem, or
// a host's Select(column, index), raises OnSelectionChanged with the old and new selection.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Com.Syncfusion.SfPicker
{
    public class SfPicker : FrameLayout
    {
        private object _SelectedItem;

        public SfPicker(Context context) : base(context)
        {
        }

        public SfPicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public IEnumerable ItemsSource { get; set; }

        public object SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                object old = _SelectedItem;
                _SelectedItem = value;
                OnSelectionChanged?.Invoke(this, new SelectionChangedEventArgs(old, value));
            }
        }

        public string HeaderText { get; set; }

        public ObservableCollection<string> ColumnHeaderText { get; set; }

        public bool ShowHeader { get; set; } = true;

        public bool ShowFooter { get; set; }

        public bool ShowColumnHeader { get; set; }

        public double ColumnHeaderHeight { get; set; }

        public Color BackgroundColor { get; set; }

        public PickerMode PickerMode { get; set; }

        public event EventHandler<SelectionChangedEventArgs> OnSelectionChanged;

        /// <summary>Selects the index-th item of a column (column 0 when the items are not columns).</summary>
        public void Select(int column, int index)
        {
            var items = ItemsSource?.Cast<object>().ToList();
            if (items == null || items.Count == 0)
            {
                throw new InvalidOperationException("The picker has no items.");
            }
            if (!(items[0] is IEnumerable) || items[0] is string)
            {
                SelectedItem = items[index];
                return;
            }
            var selection = new ObservableCollection<object>();
            var current = (_SelectedItem as IEnumerable)?.Cast<object>().ToList();
            for (int i = 0; i < items.Count; i++)
            {
                var columnItems = ((IEnumerable)items[i]).Cast<object>().ToList();
                if (i == column)
                {
                    selection.Add(columnItems[index]);
                }
                else
                {
                    selection.Add(current != null && i < current.Count ? current[i] : columnItems.FirstOrDefault());
                }
            }
            SelectedItem = selection;
        }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }
    }

    public enum PickerMode
    {
        Default,
        Dialog
    }
}
