/*
 * Binds a list of sensor property records to list view rows, each showing a name, MAC address,
 * status, battery, sensor image and check image, and reports taps on the check image through an
 * event. GetView inflates a row only when Android passes no view to reuse. It then finds the child
 * views once and keeps them in a CustomListViewHolder stored in the row's Tag, and a reused row
 * gets its holder back from that Tag. Each call writes the item's values through the holder's
 * Update and stores the row position on the check image, which the click handler reads to pick the
 * item named in the event.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using NorroVia.TrignoEvent;
using NorroVia.TrignoFileBrowser;
using NorroVia.TrignoSensor;


namespace NorroVia.TrignoLayout
{

    public class CustomListAdapter : ArrayAdapter<ThirdPartySensorProperties> {
        List<ThirdPartySensorProperties> SensorPropertiesList;
        Context context;

        /// <summary>
        /// These fields, with viewHolder below, are overwritten on every GetView call; they carry
        /// views from the inflate step to the handler wiring later in the same call and otherwise
        /// hold the last row built or reused.
        /// </summary>
        View row;
        TextView Name;
        TextView MACaddress;
        TextView Status;
        TextView Battery;
        ImageView Photo;
        ImageView CheckButton;

        CustomListViewHolder viewHolder;

        public event EventHandler<CheckButtonClickEventArgs> CheckButtonClicked;

        /// <summary>
        /// The layout and text view id given to the base matter only to ArrayAdapter's own GetView,
        /// which this override never calls; the row layout used here is inflated again below.
        /// </summary>
        public CustomListAdapter(Context context, List<ThirdPartySensorProperties> sensorProperties): base(context, Resource.Layout.list_view_sensor, Android.Resource.Id.Text1, sensorProperties)
        {
            this.context = context;
            SensorPropertiesList = sensorProperties;
        }

        public override View GetView(int position, View convertView, ViewGroup parent) {
            View workingView = convertView;
               
            if (workingView == null) {
                row = Helpers.GetLayoutInflater(context).Inflate(Resource.Layout.list_view_sensor, parent, false);

                Name = row.FindViewById<TextView>(Resource.Id.Sensor_Name);
                MACaddress = row.FindViewById<TextView>(Resource.Id.MacAddress);
                Status = row.FindViewById<TextView>(Resource.Id.Status);
                Battery = row.FindViewById<TextView>(Resource.Id.Battery);
                Photo = row.FindViewById<ImageView>(Resource.Id.sensorPhoto);
                CheckButton = row.FindViewById<ImageView>(Resource.Id.CheckButton);

                viewHolder = new CustomListViewHolder(Name, MACaddress, Status, Battery, Photo, CheckButton);
                row.Tag = viewHolder;

            } else {
                row = convertView;
                viewHolder = (CustomListViewHolder)row.Tag;
            }

            // A missing name is shown as the title string and each other missing text as a single
            // space; e.g. an item with a null MAC address and status "Ready" shows " " and
            // "Ready".
            if(SensorPropertiesList.Count != 0) {
                viewHolder.Update(
                SensorPropertiesList[position].Name == null ? context.GetString(Resource.String.title_name) : SensorPropertiesList[position].Name,
                SensorPropertiesList[position].MACAddress == null ? " " : SensorPropertiesList[position].MACAddress,
                SensorPropertiesList[position].Status == null ? " " : SensorPropertiesList[position].Status,
                SensorPropertiesList[position].Battery == null ? " " : SensorPropertiesList[position].Battery,
                SensorPropertiesList[position].SensorImage, SensorPropertiesList[position].IsChecked);
            } else {
                viewHolder.Update(
                context.GetString(Resource.String.title_name), " ", " ", " ", SensorPropertiesList[position].SensorImage, false);
            }

            // The handler is added once, to the button of a newly inflated row; the button's tag
            // holds the position the row shows now, which changes when the row is recycled.
            viewHolder.CheckImage.Tag = position;
            if (workingView == null) {
                // The event carries the name and MAC address read from the list at click time, at
                // the index held in the tag, not the values shown when the row was bound.
                CheckButton.Click += (s, e) => {
                    int index = Convert.ToInt32(((View)s).Tag);
                    CheckButtonClicked?.Invoke(this, new CheckButtonClickEventArgs(SensorPropertiesList[index].Name, SensorPropertiesList[index].MACAddress));
                };
            }

            return row;
        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object so that an instance can be stored in View.Tag and read back
    /// when the row is reused.
    /// </summary>
    public class CustomListViewHolder : Java.Lang.Object {
        public TextView SensorName { get; private set; }
        public TextView SensorMacAddress { get; private set; }
        public TextView SensorStatus { get; private set; }
        public TextView BatteryLevel { get; private set; }
        public ImageView SensorImage { get; private set; }
        public ImageView CheckImage { get; private set; }

        public CustomListViewHolder(TextView name, TextView macaddress, TextView status, TextView battery, ImageView sensorImage, ImageView checkImage) {
            SensorName = name;
            SensorMacAddress = macaddress;
            SensorStatus = status;
            BatteryLevel = battery;
            SensorImage = sensorImage;
            CheckImage = checkImage;
        }

        public void Update(string sensorname, string macaddress, string status, string battery, int sensorImageResourceId, bool isChecked) {
            SensorName.Text = sensorname;
            SensorMacAddress.Text = macaddress;
            SensorStatus.Text = status;
            BatteryLevel.Text = battery;
            SensorImage.SetImageResource(sensorImageResourceId);
            CheckImage.SetImageResource(isChecked == true ? Resource.Drawable.Delete : Resource.Drawable.check);

        }
    }
}
