using System;
using System.ComponentModel;

namespace VelleRel.TrignoSummary {
	public class PieDataPoint : System.ComponentModel.INotifyPropertyChanged {

		private double yValue;

		// x value (category) of the data point
		public object XValue { get; set; }

		// sets Y value for when a change in the value occurs
		public double YValue {
			get { return yValue; }
			set {
				yValue = value;
				// Raised on every set, even when the value is unchanged.
				NotifyPropertyChanged ("YValue");
			}
		}

		public PieDataPoint (object xVal, double yval)
		{
			this.XValue = xVal;
			// Uses the setter, but no handler can be attached yet, so no event fires.
			this.YValue = yval;
		}

		// raised when a property changes
		public event PropertyChangedEventHandler PropertyChanged;

		// notifies when property changes
		private void NotifyPropertyChanged(String propertyName)
		{
			if(PropertyChanged != null)
			{
				PropertyChanged (this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
