using Android.App;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Content;
using Android.Widget;
using Android.Util;
using System;
using System.Collections.Generic;
using DelsysAPI.Contracts;
using NorroVia.TrignoSensor;
using DelsysAPI.Components.TrignoBT;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.Contracts;
using System.Threading.Tasks;
using DelsysAPI.Pipelines;
using static DelsysAPI.Pipelines.Pipeline;
using System.Runtime.ExceptionServices;
using NorroVia.TrignoLayout;
using DelsysAPI.Components;
using Android.Support.V4.App;
using System.Text.RegularExpressions;
using Android.Support.V7.App;
using NorroVia.TrignoEvent;
using NorroVia.TrignoActivity;
using NorroVia.TrignoGlobal;

namespace NorroVia.TrignoAdapter
{
    /// <summary>
    /// Provides an adapter to show the list of sensors currently being tracked in the DataConfig.
    /// </summary>
    public class ExpandableTrignoBTListAdapter : BaseExpandableListAdapter
    {
        private Activity mMainActivty;
        private Android.Support.V4.App.Fragment mFragment;
        private List<SensorItem> mGroupItem = new List<SensorItem>();
        private Dictionary<int, View> mGroupViews = new Dictionary<int, View>();
        private ExpandableListView mExpandableListView;
        /// <summary>
        /// This is used as the log tag for row inflation messages.
        /// </summary>
        private string PositionTag = "Position";
        private ITrignoBtManager mComponentManager;
        private ImageView sensorLogo;



        /// <summary>
        /// The Initialization
        /// </summary>
        /// <param name="context">The activity context in DataConfigFragment.</param>
        /// <param name="parents">The mSensorItemList in DataConfigFragment.</param>
        public ExpandableTrignoBTListAdapter(Activity context, Android.Support.V4.App.Fragment fragment,
            List<SensorItem> parents, ITrignoBtManager manager)
        {

            this.mMainActivty = context;
            this.mFragment = fragment;
            this.mGroupItem = parents;
            this.mComponentManager = manager;
        }


        /// <summary>
        ///  The count of the parents number.
        /// </summary>
        public override int GroupCount
        {
            get { return mGroupItem.Count; }
        }

        /// <summary>
        /// No used id
        /// </summary>
        public override bool HasStableIds
        {
            // No stable IDs are reported, since group and child IDs are simply positions.
            get { return false; }
        }
        /// <summary>
        /// No used children object
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return null;
        }

        /// <summary>
        /// No used in this case.
        /// </summary>
        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        /// <summary>
        ///  The count of the children number.
        /// </summary>
        public override int GetChildrenCount(int groupPosition)
        {
            // Each sensor has exactly one child row, which holds the info and identify buttons.
            return 1;
        }

        /// <summary>
        /// This method inflates the child layout UI.
        /// </summary>        
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild,
            View convertView, ViewGroup parent)
        {
            ExpandableListChildViewHolder holder = null;
            View row = convertView;
            if (row != null)
            {
                // The holder is only reused if the tag really is a child holder; any other tag
                // leads to a fresh inflation.
                holder = convertView.Tag as ExpandableListChildViewHolder;
            }

            // holder is null, new view creation
            if (holder == null)
            {
                holder = new ExpandableListChildViewHolder();
                row = mMainActivty.LayoutInflater.Inflate(Resource.Layout.ExpandableListChildLayout, null);

                holder.InfoButton = row.FindViewById<ImageButton>(Resource.Id.expanded_info_btn);
                holder.IdentifyButton = row.FindViewById<ImageButton>(Resource.Id.expanded_identify_btn);

                // Handlers are attached only once per inflated row, so a recycled row does not
                // fire the same click twice.
                holder.IdentifyButton.Click += IdentifyButton_Click;
                holder.InfoButton.Click += InfoButton_Click;


                holder.IdentifyButton.Tag = mGroupItem[groupPosition].SensorID.ToString();
                holder.InfoButton.Tag = mGroupItem[groupPosition].SensorID.ToString();
                row.Tag = holder;
            }


            // All groups share one child type, so a child row may be recycled from another group.
            // The sensor ID tags are therefore rebound on every call, not only on creation.
            holder.IdentifyButton.Tag = mGroupItem[groupPosition].SensorID.ToString();
            holder.InfoButton.Tag = mGroupItem[groupPosition].SensorID.ToString();

            return row;
        }

        /// <summary>
        /// No used.
        /// </summary>
        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return null;
        }

        /// <summary>
        /// No used.
        /// </summary>
        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        /// <summary>
        /// This method inflates the group layout UI.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            View row = convertView;
            SensorItem s = mGroupItem[groupPosition];


            if (mExpandableListView == null)
            {
                mExpandableListView = parent as ExpandableListView;
            }

            // A new row is only built, with its click handlers, when none was passed in. The icon,
            // tags, name, mode, battery, signal and check image are set on every call, so a reused
            // row shows the sensor's current values.
            if (row == null)
            {
                Log.Info(this.PositionTag, "holder is null, groupPosition is " + groupPosition.ToString());

                row = mMainActivty.LayoutInflater.Inflate(Resource.Layout.ExpandableListGroupLayout, null);
                row.FindViewById<RelativeLayout>(Resource.Id.list_btn_layout).Click += this.ExpandArea_Click;
                row.FindViewById<ImageView>(Resource.Id.check_img).Click += this.CheckArea_Click;
            }

            //select the correct image and resource based off the sensor type
            sensorLogo = row.FindViewById<ImageView>(Resource.Id.trigmico);
            // Sensor types are matched as strings. Several types share one icon, and any
            // unlisted type falls back to the same icon as "14".
            switch (s.SensorType)
            {
                case "14":
                    sensorLogo.SetImageResource(Resource.Drawable.datalogo);
                    break;

                case "16":
                    sensorLogo.SetImageResource(Resource.Drawable.myologo);
                    break;

                case "17":
                    sensorLogo.SetImageResource(Resource.Drawable.EmgLogo);
                    break;

                case "18":
                    sensorLogo.SetImageResource(Resource.Drawable.q7logo);
                    break;

                case "19":
                    sensorLogo.SetImageResource(Resource.Drawable.syncdiglogo);
                    break;

                case "20":
                    sensorLogo.SetImageResource(Resource.Drawable.trignologo);
                    break;

                case "24":
                    sensorLogo.SetImageResource(Resource.Drawable.icoem);
                    break;

                case "27":
                    sensorLogo.SetImageResource(Resource.Drawable.icoem);
                    break;

                case "28":
                    sensorLogo.SetImageResource(Resource.Drawable.q7logo);
                    break;

                default:
                    sensorLogo.SetImageResource(Resource.Drawable.datalogo);
                    break;
            }
            RelativeLayout tempExpandLayout = row.FindViewById<RelativeLayout>(Resource.Id.list_btn_layout);
            // The tag carries the group position into ExpandArea_Click.
            tempExpandLayout.Tag = groupPosition;

            ImageView tempSensorImageView = row.FindViewById<ImageView>(Resource.Id.check_img);
            // As above, CheckArea_Click reads the group position back from this tag.
            tempSensorImageView.Tag = groupPosition;

            TextView tempSensorTextView = row.FindViewById<TextView>(Resource.Id.sensor_name_text);

            TextView tempModeTextView = row.FindViewById<TextView>(Resource.Id.sensor_mode_text);

            // Only the part before the first comma is shown. Colons and spaces become
            // non-breaking spaces so the text view does not wrap inside the mode. For example,
            // "A B:C, D" shows as "A B C" with no break points.
            tempModeTextView.Text = Regex.Split(s.SensorMode, ",")[0].Replace(':', '\u00A0').Replace(' ', '\u00A0');

            // The alias takes precedence; the sensor name is used only when no alias is set.
            if (s.AliasName != null)
            {
                tempSensorTextView.Text = s.AliasName;
            }
            else
            {
                tempSensorTextView.Text = s.SensorName;
            }



            // battery image setting            
            row.FindViewById<ImageView>(Resource.Id.level_img).SetImageResource(s.BatteryImageResourceId);

            // signal image settings
            row.FindViewById<ImageView>(Resource.Id.signalstrength_img).SetImageResource(s.SignalImageResourceId);

            // The selection state is read from the global SensorList by the same position as
            // mGroupItem, so both lists must hold the sensors in the same order.
            if (TrignoGlobal.Singleton.Instance.SensorList[groupPosition].IsSelected)
            {
                row.FindViewById<ImageView>(Resource.Id.check_img).SetImageResource(Resource.Drawable.ch);
               
            }
            else
            {
                row.FindViewById<ImageView>(Resource.Id.check_img).SetImageResource(Resource.Drawable.graych);
            }
            // ExpandArea_Click, CheckArea_Click and Dialog_OnSaveIdentify look rows up by group
            // position, so the row is kept under the position it shows now.
            mGroupViews[groupPosition] = row;

            return row;
        }

        /// <summary>
        /// Indicates whether the child specified in childPosition of the group specified in
        /// groupPosition is selectable.
        /// </summary>
        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        /// <summary>
        /// Returns the number of group types that will be returned by the GetGroupType method.
        /// This method will typically always return the same value, because the possible group types should be set at construction time.
        /// </summary>
        public override int GroupTypeCount
        {
            // Every group gets its own view type, so Android only hands back the row that was
            // built for that same position.
            get { return GroupCount; }
        }

        /// <summary>
        /// Returns the type of the view for a child at the specified position.
        /// If the binding for convertView is not of the returned type then convertView will be null in GetChildView(Int32, Int32, Boolean, View, ViewGroup).
        /// </summary>
        /// <seealso cref="GetGroupType(int)"/>
        public override int GetGroupType(int groupPosition)
        {
            // The type equals the position. This must stay in step with GroupTypeCount: a type at
            // or above the count is out of range for the list view.
            return groupPosition;
        }

        private void InfoButton_Click(object sender, EventArgs e)
        {
            ImageButton tempSender = sender as ImageButton;
            // The button tag holds the sensor GUID as a string, set in GetChildView. The sensor is
            // looked up by ID rather than by position.
            Guid sensorId = Guid.Parse(tempSender.Tag.ToString());
            SensorItem si = mGroupItem[mGroupItem.FindIndex(x => x.SensorID == sensorId)];

            try
            {
                Android.Support.V7.App.AlertDialog.Builder alertbuilder = new Android.Support.V7.App.AlertDialog.Builder(mMainActivty);
                alertbuilder.SetIcon(Resource.Drawable.info);
                alertbuilder.SetTitle(Resource.String.Sensor_Information);

                // The serial number is stored as hex and shown in decimal, for example "1A" shows
                // as 26. A null or non-hex value throws and ends up in the catch below.
                int tempIdentity = int.Parse(si.SerialNumber, System.Globalization.NumberStyles.HexNumber);
                string serialNumber = mMainActivty.GetString(Resource.String.Serial_Number) + 
                    ": " + tempIdentity;


                string sensorTypeString = mMainActivty.GetString(Resource.String.Sensor_Type) +
                    ": " + si.SensorType;

                // This takes six characters starting at index 4, for example "abcd123456xy" gives
                // "123456". A version shorter than ten characters throws, which the catch turns
                // into the "info not available" toast.
                string firmwareString = si.FirmwareVersion.Substring(4, 6);
                string firmware = mMainActivty.GetString(Resource.String.Firmware) +
                    ": " + firmwareString;
                
                ArrayAdapter<string> sensorDetails = new ArrayAdapter<string>
                    (
                    this.mMainActivty,
                    Android.Resource.Layout.SimpleListItem1
                    );

                sensorDetails.Add(serialNumber);
                sensorDetails.Add(sensorTypeString);
                sensorDetails.Add(firmware);


                ListView list = new ListView(this.mMainActivty);
                list.Adapter = sensorDetails;


                alertbuilder.SetView(list);
                alertbuilder.SetCancelable(true)
                    .SetPositiveButton(mMainActivty.GetString(Resource.String.Ok),
                    delegate {
                        // The builder is disposed when OK is pressed; the dialog itself is shown
                        // from the instance created below.
                        alertbuilder.Dispose();
                    });
                Android.Support.V7.App.AlertDialog alert = alertbuilder.Create();
                alert.Show();
            }
            catch
            {
                Toast.MakeText(mMainActivty, mMainActivty.GetString(Resource.String.Info_Not_Avalible), ToastLength.Short).Show();
            }
            
            
        }

        //identify the selected sensor
        private async void IdentifyButton_Click(object sender, EventArgs e)
        {
            TopActivity topActivity = this.mMainActivty as TopActivity;
            // Identify is refused while another task runs, so it does not overlap a running
            // operation.
            if (topActivity.IsTaskRunning)
            {
                Android.Widget.Toast.MakeText(global::Android.App.Application.Context, 
                    mMainActivty.GetString(Resource.String.Task_Is_Running), 
                    ToastLength.Long).Show();
                return;
            }
            ImageButton tempSender = sender as ImageButton;
            Guid sensorId = Guid.Parse(tempSender.Tag.ToString());
            SensorItem si = mGroupItem[mGroupItem.FindIndex(x => x.SensorID == sensorId)];

            int tempIndex = mGroupItem.FindIndex(x => x.SensorID == sensorId);
            // The first pipeline is disarmed only when it is ARMED or RUNNING; in any other state
            // it is left as is before the sensor is identified.
            if (PipelineController.Instance.PipelineIds[0].CurrentState == ProcessState.ARMED || 
                PipelineController.Instance.PipelineIds[0].CurrentState == ProcessState.RUNNING)
            {
                await PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }

            // Identify is awaited before the dialog opens, so the dialog appears after the blink
            // and vibration request has returned.
            await IdentifyComponent(mGroupItem[tempIndex]);

            Android.App.FragmentManager fm = this.mMainActivty.FragmentManager;
            Android.App.FragmentTransaction ft = fm.BeginTransaction();

            TrignoBTSensorIdentifyDialog dialog = new TrignoBTSensorIdentifyDialog(this.mMainActivty, mGroupItem[tempIndex], tempIndex);
            dialog.Cancelable = false;
            dialog.Show(ft, "TrignoBT Identify");
            // The save handler is attached after Show. Saving ends identify mode and may rename
            // the row.
            dialog.OnSaveIdentify += Dialog_OnSaveIdentify;
        }

        private async void Dialog_OnSaveIdentify(object sender, OnIdentifySaveEventArgs e)
        {
            if (e.AliasName != null)
            {
                // Only the cached group row is updated here, using the index the dialog was
                // created with.
                mGroupViews[e.Index].FindViewById<TextView>(Resource.Id.sensor_name_text).Text = e.AliasName;
            }
            else
            {
                mGroupViews[e.Index].FindViewById<TextView>(Resource.Id.sensor_name_text).Text = mGroupItem[e.Index].SensorName;
            }

            // The sensor is returned to idle after the dialog saves, ending the blink and
            // vibration started by IdentifyComponent.
            await mComponentManager.IdleComponentAsync(mGroupItem[e.Index].Sensor);
        }

        /// <summary>
        /// Turns on the LED's and vibration mode for the sensor
        /// </summary>
        /// <param name="si">The SensorItem to be identified</param>
        /// <returns></returns>
        public async Task<bool> IdentifyComponent(SensorItem si)
        {
            return await this.mComponentManager.IdentifyComponentAsync(si.Sensor);
        }

        private async void SettingButton_Click(object sender, EventArgs e)
        {
           
        }


        /// <summary>
        /// Makes the sensor at index the only selected one. Each sensor's IsPreviousSelected is
        /// recorded before it changes.
        /// </summary>
        private async Task DeselectOtherComponents(int index)
        {
            for (int i = 0; i < TrignoGlobal.Singleton.Instance.SensorList.Count; ++i)
            {
                if (i == index)
                {
                    TrignoGlobal.Singleton.Instance.SensorList[i].IsPreviousSelected = TrignoGlobal.Singleton.Instance.SensorList[i].IsSelected;
                    if (!TrignoGlobal.Singleton.Instance.SensorList[i].IsSelected)
                    {
                        // Select is called only when the sensor is not already selected, so a
                        // selected sensor is left alone.
                        bool selectResult = await SelectComponent(TrignoGlobal.Singleton.Instance.SensorList[i]);
                        TrignoGlobal.Singleton.Instance.SensorList[i].IsSelected = selectResult;
                        if (!selectResult)
                        {
                            // On failure the loop stops here, leaving the sensors after this one
                            // unchanged.
                            throw new Exception("crazy exception");
                        }
                    }
                }
                else
                {
                    TrignoGlobal.Singleton.Instance.SensorList[i].IsPreviousSelected = TrignoGlobal.Singleton.Instance.SensorList[i].IsSelected;
                    if (TrignoGlobal.Singleton.Instance.SensorList[i].IsSelected)
                    {
                        // IsSelected stays true if the deselect fails, and the loop then stops
                        // with an exception.
                        bool deselectResult = await DeselectComponent(TrignoGlobal.Singleton.Instance.SensorList[i]);
                        TrignoGlobal.Singleton.Instance.SensorList[i].IsSelected = !deselectResult;
                        if (!deselectResult)
                        {
                            throw new Exception("crazy exception");
                        }

                    }
                }
            }
        }


        /// <summary>
        /// Deselects a specified sensor
        /// </summary>
        /// <param name="si">The selected sensor</param>
        /// <returns>A bool depicting of the method successfully deselected the sensor</returns>
        public async Task<bool> DeselectComponent(SensorItem si)
        {
            return await this.mComponentManager.DeselectComponentAsync(si.Sensor);
        }

        /// <summary>
        /// Selects a specified sensor
        /// </summary>
        /// <param name="si">The sensor to be selected</param>
        /// <returns>A bool depicting of the method successfully selected the sensor</returns>
        public async Task<bool> SelectComponent(SensorItem si)
        {
            return await this.mComponentManager.SelectComponentAsync(si.Sensor);
        }

        /// <summary>
        /// Handles clicking on the arrow expand/contract
        /// </summary>
        /// <param name="sender">The arrow image</param>
        /// <param name="e">The click event</param>
        private void ExpandArea_Click(object sender, EventArgs e)
        {
            // A one-second fade from 30 % to full opacity gives click feedback before the group
            // toggles.
            View tempSender = sender as View;
            Animation tempAnimation = new AlphaAnimation(0.3f, 1.0f);
            tempAnimation.Duration = 1000;
            tempSender.StartAnimation(tempAnimation);
            int tempIndex = Convert.ToInt32(tempSender.Tag);
            View row = mGroupViews[tempIndex];
            // The group's current expanded state decides the action, so repeated clicks alternate
            // between expanding and collapsing.
            if (mExpandableListView.IsGroupExpanded(tempIndex))
            {
                mExpandableListView.CollapseGroup(tempIndex);
            }
            else
            {
                mExpandableListView.ExpandGroup(tempIndex);
            }
        }

        /// <summary>
        /// Handles whether or not to select or deselect a sensor when its image is clicked on
        /// </summary>
        /// <param name="sender">the sensor image</param>
        /// <param name="e">the click event</param>
        private async void CheckArea_Click(object sender, EventArgs e)
        {
            ImageView tempSensorImageView = sender as ImageView;
            int tempIndex = Convert.ToInt32(tempSensorImageView.Tag);
            View row = mGroupViews[tempIndex];
            bool result = false;
            SensorTrignoBt tmpSensor = TrignoGlobal.Singleton.Instance.SensorList[tempIndex].Sensor;

            TopActivity topActivity = this.mMainActivty as TopActivity;
            // Selection changes are blocked while a task runs or while settings may not be
            // changed; each case shows its own long toast.
            if (topActivity.IsTaskRunning)
            {
                Android.Widget.Toast.MakeText(global::Android.App.Application.Context, 
                    mMainActivty.GetString(Resource.String.Task_Is_Running), ToastLength.Long).Show();
                return;
            }
            else if (!topActivity.IsChangeSettingAllowed)
            {
                Android.Widget.Toast.MakeText(global::Android.App.Application.Context, 
                    mMainActivty.GetString(Resource.String.Is_Change_Setting_Allowed_Tips), ToastLength.Long).Show();
                return;
            }

            // As in identify, the pipeline is disarmed only when it is ARMED or RUNNING before the
            // selection changes.
            if (PipelineController.Instance.PipelineIds[0].CurrentState == ProcessState.ARMED || 
                PipelineController.Instance.PipelineIds[0].CurrentState == ProcessState.RUNNING)
            {
                await PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }

            if (TrignoGlobal.Singleton.Instance.SensorList[tempIndex].IsSelected)
            {
                result = await mComponentManager.DeselectComponentAsync(tmpSensor);
                // The check image and IsSelected flip only when the manager reports success; on
                // failure both keep their old state.
                if (result)
                {
                    tempSensorImageView.SetImageResource(Resource.Drawable.graych);
                    TrignoGlobal.Singleton.Instance.SensorList[tempIndex].IsSelected =
                        !TrignoGlobal.Singleton.Instance.SensorList[tempIndex].IsSelected;
                }
            }
            else
            {
                result = await mComponentManager.SelectComponentAsync(tmpSensor);
                if (result)
                {
                    tempSensorImageView.SetImageResource(Resource.Drawable.ch);
                    TrignoGlobal.Singleton.Instance.SensorList[tempIndex].IsSelected =
                         !TrignoGlobal.Singleton.Instance.SensorList[tempIndex].IsSelected;
                }
            }
        }

        /// <summary>
        /// Reads the name of a third-party Bluetooth device.
        /// </summary>
        /// <param name="device">The Bluetooth Interface for the device</param>
        public void RemoveThirdPartyBLE(IDevice device)
        {
            // A null device is ignored.
            if (device == null) return;
            string deviceName = device.Name;
        }

    }
}
