/*
 * Holds one bar's category value and numeric height, and raises PropertyChanged only when the
 * height is set.
 */
using System.ComponentModel;

namespace NorroVia.ViewModel
{
    public class BarPlotDataPoint : INotifyPropertyChanged
    {
        public BarPlotDataPoint(object xVal, double yval)
        {
            this.XValue = xVal;
            this.YValue = yval;
        }

        /// <summary>
        /// Setting this raises no notification, so a bound view keeps showing the old value.
        /// </summary>
        public object XValue { get; set; }

        double yValue;
        public double YValue
        {
            get { return this.yValue; }
            set
            {
                this.yValue = value;
                // Fires on every assignment, even when the value is unchanged.
                this.NotifyPropertyChanged("YValue");
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
