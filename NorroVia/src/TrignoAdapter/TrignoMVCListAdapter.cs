/*
 * Binds the shared Singleton.Instance.SensorList to a ListView, one row per sensor, so the user
 * can edit each sensor's target MVC value and MVC ratio, flip its target switch and toggle its
 * audio output. GetView inflates a row, tags each control with the row position, fills the
 * controls from the SensorItem and attaches handlers. Each handler reads that tag back as an index
 * and writes straight into the same shared SensorItem. Audio toggles are passed on through the
 * AudioButtonPressed event rather than acted on here. Selecting and deselecting sensors goes
 * through the ITrignoBtManager given to the constructor.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using DelsysAPI.Components;
using DelsysAPI.Contracts;
using DelsysAPI.Events;
using DelsysAPI.Pipelines;
using NorroVia.TrignoActivity;
using NorroVia.TrignoEvent;
using NorroVia.TrignoGlobal;
using NorroVia.TrignoSensor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NorroVia.TrignoAdapter
{
    internal class TrignoMVCListAdapter : BaseAdapter<SensorItem>
    {
        private TopActivity mActivity = null;
        private ViewGroup mViewGroup = null;

        /// <summary>
        /// Used only by SelectComponent and DeselectComponent to select or deselect a sensor.
        /// </summary>
        private ITrignoBtManager mComponentManager = null;
        private Android.App.Fragment mFragment = null;
        /// <summary>
        /// The two speaker-button fields are overwritten by each inflation, so they hold the
        /// buttons of the most recently inflated row. UpdateAudioStatus relies on this and is
        /// called right after they are assigned.
        /// </summary>
        private ImageButton audioOffButton = null;
        private ImageButton audioOnButton = null;
        /// <summary>
        /// Every inflated row, in inflation order; UpdateView finds a row by matching its Tag to a
        /// position.
        /// </summary>
        private List<View> mViewList = new List<View>();

        public TrignoMVCListAdapter(TopActivity context, Android.App.Fragment fragment, ITrignoBtManager manager)
        {
            this.mActivity = context;
            this.mComponentManager = manager;
            this.mFragment = fragment;
        }

        /// <summary>
        /// Rows map one-to-one onto the shared sensor list, read on each call, so a position is
        /// also the index every handler uses into Singleton.Instance.SensorList.
        /// </summary>
        public override SensorItem this[int position]
        {
            get { return Singleton.Instance.SensorList[position]; }
        }
        public override int Count
        {
            get { return Singleton.Instance.SensorList.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// One view type, and every row's type is ignored, so ListView never hands a row back as
        /// convertView, whatever the number of sensors, and the Tag set at inflation stays correct
        /// for every handler.
        /// </summary>
        public override int ViewTypeCount
        {
            get
            {
                return 1;
            }
        }

        public override int GetItemViewType(int position)
        {
            return InterfaceConsts.IgnoreItemViewType;
        }

        /// <summary>
        /// A row is filled and wired when it is inflated; since no row is recycled, every row
        /// ListView asks for is built from the sensor's current values.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            SensorItem si = Singleton.Instance.SensorList[position];
            View view = convertView;

            if (mViewGroup == null)
            {
                mViewGroup = parent;
            }

            if (view == null)
            {
                // Inflated with no parent; the row's Tag, and each control's Tag below, hold the
                // position that handlers cast back to int.
                view = this.mActivity.LayoutInflater.Inflate(Resource.Layout.MVC, null);
                view.Tag = position;

                TextView sensorName = view.FindViewById<TextView>(Resource.Id.textview_sensorname);

                ImageButton btnSensorDetail = view.FindViewById<ImageButton>(Resource.Id.btn_sensordetail);
                EditText mvcValueTextView = view.FindViewById<EditText>(Resource.Id.mvcValueEditText);
                audioOffButton = view.FindViewById<ImageButton>(Resource.Id.btn_speakeroff);
                audioOnButton = view.FindViewById<ImageButton>(Resource.Id.btn_speakeron);
                Switch mvcSwitch = view.FindViewById<Switch>(Resource.Id.swtVisibility);
                ImageView imagecheck = view.FindViewById<ImageView>(Resource.Id.imageView_check);

                EditText mvcRatioTextView = view.FindViewById<EditText>(Resource.Id.mvcRatioEditText);

                btnSensorDetail.Tag = position;
                audioOffButton.Tag = position;
                audioOnButton.Tag = position;
                mvcSwitch.Tag = position;
                imagecheck.Tag = position;
                mvcValueTextView.Tag = position;
                mvcRatioTextView.Tag = position;

                // AliasName takes precedence, and SensorName is shown only when AliasName is null.
                sensorName.Text = (si.AliasName == null) ? si.SensorName : si.AliasName;

                audioOffButton.Click += SpeakerButton_Click;
                audioOnButton.Click += SpeakerButton_Click;

                // Must follow the assignment of the two speaker-button fields, which it reads to
                // show one button and hide the other.
                UpdateAudioStatus(position);

                // Rounded to one decimal for display, for example 12.46 shows as 12.5. Text is set
                // before TextChanged is attached, so filling the row does not write back into the
                // sensor.
                mvcValueTextView.Text = Math.Round(si.TargetMVC, 1).ToString();
                mvcValueTextView.TextChanged += MvcValue_TextChanged;

                // Set before CheckedChange is attached, so the initial state does not run
                // MvcSwitch_CheckedChange.
                mvcSwitch.Checked = si.IsTarget;

                // Stored as a fraction and shown as a whole percentage, for example 0.4 shows as
                // 40.
                mvcRatioTextView.Text = Math.Round(si.MVCRatio * 100F).ToString();
                mvcSwitch.CheckedChange += MvcSwitch_CheckedChange;

                btnSensorDetail.Click += MvcButton_Click;

                mvcRatioTextView.TextChanged += MvcRatio_TextChanged;

                if (si.IsSelected)
                {
                    imagecheck.SetImageResource(Resource.Drawable.ticked24);
                }

                mViewList.Add(view);
            }

            return view;
        }

        /// <summary>
        /// Parses the typed target MVC into TargetMVC. A negative value or empty text stores 0, for
        /// example "-3" gives 0 and "12.5" gives 12.5. Text that fails to parse throws, the catch
        /// swallows it, and TargetMVC keeps its old value. MVCRatioMilliVolts is not refreshed
        /// here; only the ratio and switch handlers refresh it.
        /// </summary>
        private void MvcValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            EditText valueEditBox = sender as EditText;
            int index = (int)valueEditBox.Tag;

            try
            {
                if (!string.IsNullOrEmpty(valueEditBox.Text))
                {
                    double value = double.Parse(valueEditBox.Text);

                    if (value < 0)
                    {
                        Singleton.Instance.SensorList[index].TargetMVC = 0;
                    }
                    else
                    {
                        Singleton.Instance.SensorList[index].TargetMVC = value;
                    }
                }
                else
                {
                    Singleton.Instance.SensorList[index].TargetMVC = 0;
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Reads the ratio as a whole percentage and stores it as a fraction, then refreshes
        /// MVCRatioMilliVolts. For example, "40" with TargetMVC 2.5 gives MVCRatio 0.4 and
        /// MVCRatioMilliVolts 1.0. A negative value only turns the text red and stores nothing.
        /// Empty text changes nothing, and text such as "40.5" fails int.Parse and is swallowed.
        /// </summary>
        private void MvcRatio_TextChanged(object sender, TextChangedEventArgs e)
        {
            EditText valueEditBox = sender as EditText;
            int index = (int)valueEditBox.Tag;

            try
            {
                if (!string.IsNullOrEmpty(valueEditBox.Text.ToString()))
                {
                    int value = int.Parse(valueEditBox.Text.ToString());
                    if (value < 0)
                    {
                        valueEditBox.SetTextColor(Color.Red);
                    }
                    else
                    {
                        valueEditBox.SetTextColor(Color.Black);
                        Singleton.Instance.SensorList[index].MVCRatio = value / 100.0F;

                        Singleton.Instance.SensorList[index].MVCRatioMilliVolts = Singleton.Instance.SensorList[index].MVCRatio * Singleton.Instance.SensorList[index].TargetMVC;
                    }
                }

            }

            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Flips IsAudioOutputOn and reports the new state through AudioButtonPressed; the button
        /// visibility in the row is not changed here.
        /// </summary>
        private void SpeakerButton_Click(object sender, EventArgs e)
        {
            ImageButton btnSpeaker = sender as ImageButton;
            int index = (int)btnSpeaker.Tag;

            if (Singleton.Instance.SensorList[index].IsAudioOutputOn)
            {
                Singleton.Instance.SensorList[index].IsAudioOutputOn = false;
                UpdateView(index, false);
            }
            else
            {
                Singleton.Instance.SensorList[index].IsAudioOutputOn = true;
                UpdateView(index, true);
            }
        }

        /// <summary>
        /// Raises AudioButtonPressed only when a row with this position has been inflated. The
        /// index sent is the row's Tag, which equals position.
        /// </summary>
        private void UpdateView(int position, bool IsAudioOn)
        {
            View view = this.mViewList.Where(x => (int)x.Tag == position).FirstOrDefault();

            if (view != null)
            {
                int index = (int)view.Tag;
                this.AudioButtonPressed?.Invoke(this, new OnAudioButtonPressedEventArgs(index, IsAudioOn));
            }
        }

        /// <summary>
        /// Shows exactly one of the two speaker buttons, matching the sensor's IsAudioOutputOn.
        /// </summary>
        private void UpdateAudioStatus(int index)
        {
            if (Singleton.Instance.SensorList[index].IsAudioOutputOn)
            {
                this.audioOffButton.Visibility = ViewStates.Gone;
                this.audioOnButton.Visibility = ViewStates.Visible;
            }
            else
            {
                this.audioOffButton.Visibility = ViewStates.Visible;
                this.audioOnButton.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Both branches recompute MVCRatioMilliVolts as MVCRatio × TargetMVC before IsTarget is
        /// set, so a target sensor carries the product current at the moment the switch changed,
        /// for example 0.4 × 2.5 = 1.0.
        /// </summary>
        private void MvcSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            Switch mvcSwitch = sender as Switch;
            int index = (int)mvcSwitch.Tag;

            if (e.IsChecked)
            {
                Singleton.Instance.SensorList[index].MVCRatioMilliVolts = Singleton.Instance.SensorList[index].MVCRatio * Singleton.Instance.SensorList[index].TargetMVC;

                Singleton.Instance.SensorList[index].IsTarget = true;
            }
            else
            {
                Singleton.Instance.SensorList[index].MVCRatioMilliVolts = Singleton.Instance.SensorList[index].MVCRatio * Singleton.Instance.SensorList[index].TargetMVC;

                Singleton.Instance.SensorList[index].IsTarget = false;
            }

        }

        private async void MvcButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Raised with the row index and the new audio state each time a speaker button is pressed.
        /// </summary>
        public event EventHandler<OnAudioButtonPressedEventArgs> AudioButtonPressed;

        private void SensorImageView_Click(object sender, EventArgs e)
        {
            ImageView imageview = (ImageView)sender;
            Console.WriteLine("Sensor ImageView in the list view now, index is {0}", imageview.Tag);
            string toastMessage = string.Format("index is {0}", imageview.Tag);
            Toast.MakeText(this.mActivity, toastMessage, ToastLength.Long).Show();
        }

        private void ButtonSensorDetail_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            var index = Convert.ToInt32(button.Tag);
            var view = this.mViewList[index];

            if (Singleton.Instance.SensorList[index].IsSelected == true)
            {
                var clr = Android.Support.V4.Content.ContextCompat.GetColor(this.mActivity, Resource.Color.highlight_uncheck);
                Android.Graphics.Color color = new Android.Graphics.Color(clr);
                view.SetBackgroundColor(color);
                Singleton.Instance.SensorList[index].IsSelected = (!Singleton.Instance.SensorList[index].IsSelected);
            }

            else
            {
                var clr = Android.Support.V4.Content.ContextCompat.GetColor(this.mActivity, Resource.Color.highlight_check);
                Android.Graphics.Color color = new Android.Graphics.Color(clr);
                view.SetBackgroundColor(color);

                Singleton.Instance.SensorList[index].IsSelected = (!Singleton.Instance.SensorList[index].IsSelected);
            }

            Console.WriteLine("click button in the list view now, index is {0}", button.Tag);
        }

        /// <summary>
        /// Makes the sensor at index the only selected one. Each sensor's IsPreviousSelected is
        /// recorded before any change. The target sensor is selected through the manager if it is
        /// not already selected; every other selected sensor is deselected. A failed manager call
        /// throws, which stops the loop and leaves later sensors as they were.
        /// </summary>
        private async Task DeselectOtherComponents(int index)
        {
            for (int i = 0; i < Singleton.Instance.SensorList.Count; i++)
            {
                if (i == index)
                {
                    Singleton.Instance.SensorList[i].IsPreviousSelected = Singleton.Instance.SensorList[i].IsSelected;

                    if (!Singleton.Instance.SensorList[i].IsSelected)
                    {
                        Singleton.Instance.SensorList[i].IsSelected = await SelectComponent(Singleton.Instance.SensorList[i]);

                        if (!Singleton.Instance.SensorList[i].IsSelected)
                        {
                            throw new Exception("crazy exception");
                        }
                    }
                }
                else
                {
                    Singleton.Instance.SensorList[i].IsPreviousSelected = Singleton.Instance.SensorList[i].IsSelected;

                    if (Singleton.Instance.SensorList[i].IsSelected)
                    {
                        bool result = await DeselectComponent(Singleton.Instance.SensorList[i]);

                        // A successful deselect clears IsSelected, and a failed one leaves it set
                        // before the throw.
                        Singleton.Instance.SensorList[i].IsSelected = !result;

                        if (!result)
                        {
                            throw new Exception("crazy exception");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Awaits the manager's DeselectComponentAsync for the sensor's Sensor and returns its
        /// result; DeselectOtherComponents reads true as success.
        /// </summary>
        public async Task<bool> DeselectComponent(SensorItem si)
        {
            return await this.mComponentManager.DeselectComponentAsync(si.Sensor);
        }

        /// <summary>
        /// Awaits the manager's SelectComponentAsync for the sensor's Sensor; the result becomes
        /// the SensorItem's IsSelected in DeselectOtherComponents.
        /// </summary>
        public async Task<bool> SelectComponent(SensorItem si)
        {
            return await this.mComponentManager.SelectComponentAsync(si.Sensor);
        }
    }
}
