/*
 * Syncfusion picker set up as an hours/minutes/seconds selector. The constructor fills three
 * two-digit string columns and nests them in Time, which becomes the picker's ItemsSource. It then
 * sets the column headers and the given title and turns on the header, column header and footer.
 */
using System.Collections.ObjectModel;
using Android.Content;
using Com.Syncfusion.SfPicker;
using Java.Lang;

namespace NorroVia.Util
{
    public class SfTimePicker : SfPicker
    {
        public ObservableCollection<string> Headers { get; set; }

        /// <summary>
        /// A public field, not a property. The constructor sets it to three strings but does not
        /// hand it to the picker.
        /// </summary>
        public ObservableCollection<object> StartTime;

        public ObservableCollection<object> Time { get; set; }

        internal ObservableCollection<object> Hour { get; set; }

        internal ObservableCollection<object> Minute { get; set; }

        public ObservableCollection<object> Second { get; set; }

        public SfTimePicker(Context context, string title) : base(context)
        {
            this.StartTime = new ObservableCollection<object>() { "00", "00", "60" };
            this.Time = new ObservableCollection<object>();
            this.Hour = new ObservableCollection<object>();
            this.Minute = new ObservableCollection<object>();
            this.Second = new ObservableCollection<object>();
            // Fills Time before it is assigned as ItemsSource on the next line.
            this.PopulateDateCollection();
            this.ItemsSource = this.Time;

            this.Headers = new ObservableCollection<string>();
            this.Headers.Add("HOURS");
            this.Headers.Add("MINUTES");
            this.Headers.Add("SECONDS");
            base.HeaderText = title;
            // ColumnHeaderText takes one header per column, in the same order as the collections
            // in Time.
            this.ColumnHeaderText = this.Headers;
            base.ShowFooter = true;
            base.ShowHeader = true;
            base.ShowColumnHeader = true;
            this.OnSelectionChanged += SfTimePicker_OnSelectionChanged;
        }

        private void PopulateDateCollection()
        {     
            // Hours run from 00 to 24 inclusive, giving 25 entries; minutes and seconds run from
            // 00 to 59.
            for (int i = 0; i <= 24; i++)
            {
                // Values under 10 get a leading zero so every entry has two characters, e.g. 7
                // becomes "07".
                if (i < 10)
                    this.Hour.Add("0" + i.ToString());
                else
                    this.Hour.Add(i.ToString());
            }

            for (int i = 0; i < 60; i++)
            {
                if (i < 10)
                    this.Minute.Add("0" + i.ToString());
                else
                    this.Minute.Add(i.ToString());
            }

            for (int i = 0; i < 60; i++)
            {
                if (i < 10)
                    this.Second.Add("0" + i.ToString());
                else
                    this.Second.Add(i.ToString());
            }

            // Column order in Time matches the header order HOURS, MINUTES, SECONDS.
            this.Time.Add(this.Hour);
            this.Time.Add(this.Minute);
            this.Time.Add(this.Second);
        }

        private void SfTimePicker_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var oldValue = e.OldValue;
            var newValue = e.NewValue;
        }
    }
}
