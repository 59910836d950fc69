// Stand-in for Syncfusion's SfPicker for Xamarin.Android (Com.Syncfusion.SfPicker): holds its items (one
// collection per column when the items are collections), headers and selection. Setting SelectedItem
// raises OnSelectionChanged with the old and new selection.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using Android.Content;
using Android.Graphics;
using Android.Widget;

namespace Com.Syncfusion.SfPicker
{
    public class SfPicker : FrameLayout
    {
        private object _SelectedItem;

        public SfPicker(Context context) : base(context)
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

    /// <summary>
    /// Only Default exists here; SfPicker's PickerMode also has Dialog.
    /// </summary>
    public enum PickerMode
    {
        Default
    }
}
