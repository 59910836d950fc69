/*
 * Builds one tile for a list row from an inflated layout holding an icon and up to three lines of
 * text. Each constructor stores its strings and its colour or sensor kind, records which
 * ViewHolder kind it is, and then calls Initialize. Initialize inflates the layout, finds the
 * child views and picks the matching UpdateUI method to fill or hide them. After that, callers
 * change text through the update methods, which also re-show a hidden line. The background methods
 * switch the look between default, highlighted and coloured, and they also flip the text and, for
 * channel tiles, the icon between two drawable sets. SensorInfoViewDetails carries the values for
 * the sensor-kind constructor.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Views;
using Android.Views.Animations;
using Android.Graphics;

namespace NorroVia.TrignoLayout
{
    /// <summary>
    /// Carries a start and an end date, which callers can read but not change after construction.
    /// </summary>
    public class OnRangeViewerSaveEventArgs : EventArgs
    {
        public OnRangeViewerSaveEventArgs(Java.Util.Date start, Java.Util.Date end)
        {
            StartDate = start;
            EndDate = end;
        }
        public Java.Util.Date StartDate { get; private set; }
        public Java.Util.Date EndDate { get; private set; }
    }
    public class SensorObjectView : LinearLayout
    {
        public string Name { get; private set; }
        public string SecondaryName { get; private set; }
        public string ExtraInfo { get; private set; }
        /// <summary>
        /// Only the channel constructor sets this. It is read only when ViewHolderType is Channel,
        /// so other kinds never depend on its default.
        /// </summary>
        public SensorType.ChPriority SensorHeadColor { get; private set; }
        public string ViewTag { get; set; }
        /// <summary>
        /// Read later by matchSensorHeadColor and the two contrast methods so that colour and icon
        /// swaps apply only to channel tiles.
        /// </summary>
        public SensorType.ViewHolder ViewHolderType { get; private set; }

        /// <summary>
        /// This field has the same name as the SensorType type, so in expressions inside this class
        /// the type has to be reached through its full namespace path, as the constructors do.
        /// </summary>
        SensorType.Priority SensorType;
        Context context;

        RelativeLayout rootLayer;
        ImageView iconView;
        TextView nameView;
        TextView secondaryNameView;
        TextView extraInfoView;

        /// <summary>
        /// Empty placeholder: Initialize makes all four child views invisible, which keeps their
        /// space so the tile keeps its size.
        /// </summary>
        public SensorObjectView(Context con) : base(con)
        {
            context = con;
            ViewHolderType = NorroVia.TrignoLayout.SensorType.ViewHolder.Empty;
            Initialize(NorroVia.TrignoLayout.SensorType.ViewHolder.Empty);
        }

        public SensorObjectView(Context con, SensorInfoViewDetails sensorInfoViewDetails):base(con)
        {
            context = con;
            Name = sensorInfoViewDetails.Name;
            SecondaryName = sensorInfoViewDetails.SecondaryName;
            ExtraInfo = sensorInfoViewDetails.ExtraInfo;
            this.SensorType = sensorInfoViewDetails.SensorType;
            ViewHolderType = NorroVia.TrignoLayout.SensorType.ViewHolder.Sensor;
            Initialize(NorroVia.TrignoLayout.SensorType.ViewHolder.Sensor);
        }

        /// <summary>
        /// Channel tile. The priority picks the icon colour and defaults to Blue when the caller
        /// leaves it out.
        /// </summary>
        public SensorObjectView(Context con, string channelName, string muscleName = "", SensorType.ChPriority priority = NorroVia.TrignoLayout.SensorType.ChPriority.Blue):base(con)
        {
            context = con;
            Name = channelName;
            SecondaryName = muscleName;
            SensorHeadColor = priority;
            ViewHolderType = NorroVia.TrignoLayout.SensorType.ViewHolder.Channel;
            Initialize(NorroVia.TrignoLayout.SensorType.ViewHolder.Channel);
        }

        /// <summary>
        /// Muscle tile: the body plane goes on the third line and the icon is removed.
        /// </summary>
        public SensorObjectView(Context con, string muscleFullname, string muscleAcronym, string bodyPlane) : base(con)
        {
            context = con;
            Name = muscleFullname;
            SecondaryName = muscleAcronym;
            ExtraInfo = bodyPlane;
            ViewHolderType = NorroVia.TrignoLayout.SensorType.ViewHolder.Muscle;
            Initialize(NorroVia.TrignoLayout.SensorType.ViewHolder.Muscle);
        }

        /// <summary>
        /// Two-line tile. ViewHolderType is not assigned here, so the later channel-only colour and
        /// icon behaviour does not apply.
        /// </summary>
        public SensorObjectView(Context con, string primaryName, string secondaryName) : base(con)
        {
            context = con;
            Name = primaryName;
            SecondaryName = secondaryName;
            
            Initialize(NorroVia.TrignoLayout.SensorType.ViewHolder.UnintendedUse);
        }

        /// <summary>
        /// Must run exactly once, from a constructor, before any other member: every later method
        /// uses the child views found here, and the UpdateUI method chosen below reads the
        /// properties the constructor set just before the call.
        /// </summary>
        void Initialize(SensorType.ViewHolder view)
        {
            // Passing this as the root attaches the layout under the tile, which is why the
            // lookups below can search this view directly. The returned root is not used
            // afterwards.
            var root = (LinearLayout)Inflate(context, Resource.Layout.sensor_channel_object_layout, this);

            rootLayer = FindViewById<RelativeLayout>(Resource.Id.rootObjectLayout);
            iconView = FindViewById<ImageView>(Resource.Id.sensorIcon);
            nameView = FindViewById<TextView>(Resource.Id.primaryInformation);
            secondaryNameView = FindViewById<TextView>(Resource.Id.secondaryInformation);
            extraInfoView = FindViewById<TextView>(Resource.Id.extraInformation);

            // Any ViewHolder value not listed below, including the one left unassigned by the
            // two-string constructor, falls through to UpdateUIforUnintendedUse.
            if (view == NorroVia.TrignoLayout.SensorType.ViewHolder.Empty)
            {
                UpdateUIEmpty();
            }
            else if (view == NorroVia.TrignoLayout.SensorType.ViewHolder.Sensor)
            {
                UpdateUISensor();
            }
            else if (view == NorroVia.TrignoLayout.SensorType.ViewHolder.Muscle)
            {
                UpdateUIMuscle();
            }
            else if (view == NorroVia.TrignoLayout.SensorType.ViewHolder.Channel)
            {
                UpdateUIChannel();
            }else
            {
                UpdateUIforUnintendedUse();
            }
        }

        private void UpdateUIEmpty()
        {
            this.nameView.Visibility = ViewStates.Invisible;
            this.secondaryNameView.Visibility = ViewStates.Invisible;
            this.extraInfoView.Visibility = ViewStates.Invisible;
            this.iconView.Visibility = ViewStates.Invisible;
        }
        /// <summary>
        /// A null secondary or extra string hides that line but keeps its space, while an empty
        /// string still shows an empty line.
        /// </summary>
        private void UpdateUISensor()
        {
            this.nameView.Text = Name;
            if(this.SecondaryName != null)
            {
                this.secondaryNameView.Text = SecondaryName;
            }
            else
            {
                this.secondaryNameView.Visibility = ViewStates.Invisible;
            }

            if (this.ExtraInfo != null)
            {
                this.extraInfoView.Text = ExtraInfo;
            }
            else
            {
                this.extraInfoView.Visibility = ViewStates.Invisible;

            }

            SetIcon(this.SensorType);
        }
        private void UpdateUIChannel()
        {
            this.nameView.Text = Name;
            if (this.SecondaryName != null)
            {
                this.secondaryNameView.Text = SecondaryName;
            }
            else
            {
                this.secondaryNameView.Visibility = ViewStates.Invisible;
            }
            // The third line is never used for channel tiles.
            this.extraInfoView.Visibility = ViewStates.Invisible;

            SetIcon(SensorHeadColor);
        }
        /// <summary>
        /// Unlike the sensor case, null lines stay visible with whatever text the layout gave them.
        /// The icon is set to Gone, so the text takes over its space.
        /// </summary>
        private void UpdateUIMuscle()
        {
            this.nameView.Text = Name;
            if (this.SecondaryName != null)
            {
                this.secondaryNameView.Text = SecondaryName;
            }
            if (this.ExtraInfo != null)
            {
                this.extraInfoView.Text = ExtraInfo;
            }
            this.iconView.Visibility = ViewStates.Gone;
        }
        /// <summary>
        /// Both lines are set even when null, and the icon is left exactly as the layout made it.
        /// </summary>
        private void UpdateUIforUnintendedUse()
        {
            this.nameView.Text = Name;
            this.secondaryNameView.Text = SecondaryName;
            this.extraInfoView.Visibility = ViewStates.Invisible;
        }
        /// <summary>
        /// Any failure while setting the colour is turned into a false return instead of an
        /// exception.
        /// </summary>
        public bool changeBackgroundColor(Android.Graphics.Color color)
        {
            try
            {
                this.rootLayer.SetBackgroundColor(color);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Several kinds share a drawable: Duo and SingleMini share one, SpringContact and
        /// DoubleSnap share another, and Avanti uses the same drawable as any unlisted kind.
        /// </summary>
        private void SetIcon(SensorType.Priority sensorType)
        {
            switch (sensorType)
            {
                case NorroVia.TrignoLayout.SensorType.Priority.Duo:
                    iconView.SetImageResource(Resource.Drawable.sensorX2_filled_512);
                    break;
                case NorroVia.TrignoLayout.SensorType.Priority.Avanti:
                    iconView.SetImageResource(Resource.Drawable.sensorX1_outline_512);
                    break;
                case NorroVia.TrignoLayout.SensorType.Priority.SingleMini:
                    iconView.SetImageResource(Resource.Drawable.sensorX2_filled_512);
                    break;
                case NorroVia.TrignoLayout.SensorType.Priority.SingleSnap:
                    iconView.SetImageResource(Resource.Drawable.sensorX4_filled_512);
                    break;
                case NorroVia.TrignoLayout.SensorType.Priority.SpringContact:
                    iconView.SetImageResource(Resource.Drawable.sensorX8_filled_512);
                    break;
                case NorroVia.TrignoLayout.SensorType.Priority.DoubleSnap:
                    iconView.SetImageResource(Resource.Drawable.sensorX8_filled_512);
                    break;
                case NorroVia.TrignoLayout.SensorType.Priority.Quattro:
                    iconView.SetImageResource(Resource.Drawable.sensorX16_filled_512);
                    break;  
                default:
                    iconView.SetImageResource(Resource.Drawable.sensorX1_outline_512);
                    break;
            }
        }
        /// <summary>
        /// Any ChPriority other than Blue, Yellow or Green gets the neutral icon.
        /// resetContrastContentColor restores exactly these drawables, and contrastContentColor
        /// replaces them with a second set.
        /// </summary>
        private void SetIcon(SensorType.ChPriority color)
        {
            if (color == NorroVia.TrignoLayout.SensorType.ChPriority.Blue)
            {
                iconView.SetImageResource(Resource.Drawable.emg_icon_blue_64px);
            }else if (color == NorroVia.TrignoLayout.SensorType.ChPriority.Yellow)
            {
                iconView.SetImageResource(Resource.Drawable.emg_icon_yellow_64px);                
            }else if (color == NorroVia.TrignoLayout.SensorType.ChPriority.Green)
            {
                iconView.SetImageResource(Resource.Drawable.emg_icon_green_64px);
            }
            else
            {
                iconView.SetImageResource(Resource.Drawable.emg_icon_64px);
            }
        }
        /// <summary>
        /// Replaces the icon with any drawable id. On a channel tile, a later contrast or reset
        /// call overwrites it again.
        /// </summary>
        public void setIcon(int resId)
        {
            iconView.SetImageResource(resId);
        }

        /// <summary>
        /// Gone frees the icon's space. hideExtraInfo and hideSecondaryName use Invisible, which
        /// keeps the space, while collapseSecondaryName uses Gone.
        /// </summary>
        public void hideIcon()
        {
            iconView.Visibility = ViewStates.Gone;
        }
        public void hideExtraInfo()
        {
            extraInfoView.Visibility = ViewStates.Invisible;
        }
        public void hideSecondaryName()
        {
            secondaryNameView.Visibility = ViewStates.Invisible;
        }

        public void collapseSecondaryName()
        {
            secondaryNameView.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Returns the tile to its default background and black text, and for channel tiles it also
        /// restores the coloured icon, undoing both background methods and contrastContentColor.
        /// </summary>
        public void resetBackgroundColor()
        {
            this.rootLayer.SetBackgroundColor(Color.ParseColor("#dbdbdb"));
            resetContrastContentColor();
        }

        /// <summary>
        /// Changes only the background, so text colours left by an earlier contrast call stay as
        /// they were.
        /// </summary>
        public void highlightView()
        {
            this.rootLayer.SetBackgroundColor(Color.SkyBlue);
        }
        /// <summary>
        /// Re-shows a line hidden by a constructor or a hide method before setting its text, so a
        /// successful update always leaves the line visible. updateSecondaryInfo and
        /// updateExtraInfo follow the same steps.
        /// </summary>
        public bool updateName(string newName)
        {
            try
            {
                if (nameView.Visibility == ViewStates.Invisible || nameView.Visibility == ViewStates.Gone)
                {
                    nameView.Visibility = ViewStates.Visible;
                }
                nameView.Text = newName;
                return true;
            }
            catch
            {
                return false;
            }
        }
        public bool updateSecondaryInfo(string info)
        {
            try
            {
                if (secondaryNameView.Visibility == ViewStates.Invisible || secondaryNameView.Visibility == ViewStates.Gone)
                {
                    secondaryNameView.Visibility = ViewStates.Visible;
                }
                secondaryNameView.Text = info;
                return true;
            }
            catch
            {
                return false;
            }
        }
        public bool updateExtraInfo(string info)
        {
            try
            {
                if (extraInfoView.Visibility == ViewStates.Invisible || extraInfoView.Visibility == ViewStates.Gone)
                {
                    extraInfoView.Visibility = ViewStates.Visible;
                }
                extraInfoView.Text = info;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Colours a channel tile by its own SensorHeadColor: Blue gives DodgerBlue, Yellow gives
        /// Yellow, Green gives DarkGreen and anything else DarkGray. Any other tile kind returns
        /// false and is left unchanged.
        /// </summary>
        public bool matchSensorHeadColor()
        {
            try
            {
                bool contrast = true;
                if( this.ViewHolderType != NorroVia.TrignoLayout.SensorType.ViewHolder.Channel)
                {
                    return false;
                }
                Android.Graphics.Color colorToUpdate = Android.Graphics.Color.SkyBlue;
                if (SensorHeadColor == NorroVia.TrignoLayout.SensorType.ChPriority.Blue)
                {
                    colorToUpdate = Android.Graphics.Color.DodgerBlue;
                }
                else if (SensorHeadColor == NorroVia.TrignoLayout.SensorType.ChPriority.Yellow)
                {
                    colorToUpdate = Android.Graphics.Color.Yellow;
                    // Yellow is the only case that keeps the current text colours instead of
                    // switching them to white.
                    contrast = false;
                }
                else if (SensorHeadColor == NorroVia.TrignoLayout.SensorType.ChPriority.Green)
                {
                    colorToUpdate = Android.Graphics.Color.DarkGreen;
                }
                else
                {
                    colorToUpdate = Android.Graphics.Color.DarkGray;
                }

                // Contrast runs before the background change, so if it throws part way the
                // background stays as it was and false is returned.
                if (contrast)
                {
                    contrastContentColor();
                }

                this.rootLayer.SetBackgroundColor(colorToUpdate);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the same colour mapping as matchSensorHeadColor, but takes it from the argument and
        /// works for any tile kind. The icon swap inside contrastContentColor still follows the
        /// tile's own SensorHeadColor, not this argument; for example, a Green channel tile
        /// coloured Blue here gets the icon variant for Green.
        /// </summary>
        public bool changeBackgroundColor(SensorType.ChPriority backgroundColor)
        {
            try
            {
                bool contrast = true;
                Android.Graphics.Color colorToChange = Android.Graphics.Color.SkyBlue;
                if (backgroundColor == NorroVia.TrignoLayout.SensorType.ChPriority.Blue)
                {
                    colorToChange = Android.Graphics.Color.DodgerBlue;
                }
                else if (backgroundColor == NorroVia.TrignoLayout.SensorType.ChPriority.Yellow)
                {
                    colorToChange = Android.Graphics.Color.Yellow;
                    contrast = false;
                }
                else if (backgroundColor == NorroVia.TrignoLayout.SensorType.ChPriority.Green)
                {
                    colorToChange = Android.Graphics.Color.DarkGreen;
                }
                else
                {
                    colorToChange = Android.Graphics.Color.DarkGray;
                }

                if (contrast)
                {
                    contrastContentColor();
                }

                this.rootLayer.SetBackgroundColor(colorToChange);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Makes all three lines white and, on channel tiles, picks the icon variant that matches
        /// SensorHeadColor. Only resetBackgroundColor undoes this.
        /// </summary>
        public void contrastContentColor()
        {
            nameView.SetTextColor(Android.Graphics.Color.White);
            secondaryNameView.SetTextColor(Android.Graphics.Color.White);
            extraInfoView.SetTextColor(Android.Graphics.Color.White);
            if (ViewHolderType == NorroVia.TrignoLayout.SensorType.ViewHolder.Channel)
            {
                if (SensorHeadColor == NorroVia.TrignoLayout.SensorType.ChPriority.Blue)
                {
                    iconView.SetImageResource(Resource.Drawable.emg_icon_white_64px);
                }
                else if (SensorHeadColor == NorroVia.TrignoLayout.SensorType.ChPriority.Yellow)
                {
                    iconView.SetImageResource(Resource.Drawable.emg_icon_brown_64px);
                }
                else if (SensorHeadColor == NorroVia.TrignoLayout.SensorType.ChPriority.Green)
                {
                    iconView.SetImageResource(Resource.Drawable.emg_icon_lighgreen_64px);
                }
                else
                {
                    iconView.SetImageResource(Resource.Drawable.emg_icon_lightgray_64px);
                }
            }
        }
        /// <summary>
        /// Mirror of contrastContentColor: black text and, for channel tiles, the same icons
        /// SetIcon(ChPriority) picks.
        /// </summary>
        private void resetContrastContentColor()
        {
            nameView.SetTextColor(Android.Graphics.Color.Black);
            secondaryNameView.SetTextColor(Android.Graphics.Color.Black);
            extraInfoView.SetTextColor(Android.Graphics.Color.Black);
            if(ViewHolderType == NorroVia.TrignoLayout.SensorType.ViewHolder.Channel)
            {
                if (SensorHeadColor == NorroVia.TrignoLayout.SensorType.ChPriority.Blue)
                {
                    iconView.SetImageResource(Resource.Drawable.emg_icon_blue_64px);
                }
                else if (SensorHeadColor == NorroVia.TrignoLayout.SensorType.ChPriority.Yellow)
                {
                    iconView.SetImageResource(Resource.Drawable.emg_icon_yellow_64px);
                }
                else if (SensorHeadColor == NorroVia.TrignoLayout.SensorType.ChPriority.Green)
                {
                    iconView.SetImageResource(Resource.Drawable.emg_icon_green_64px);
                }
                else
                {
                    iconView.SetImageResource(Resource.Drawable.emg_icon_64px);
                }
            }

        }
    }
    /// <summary>
    /// Values for the sensor-kind SensorObjectView constructor, where a null SecondaryName or
    /// ExtraInfo hides that line.
    /// </summary>
    public class SensorInfoViewDetails
    {
        public string Name { get; set; }
        public string SecondaryName { get; set; }
        public string ExtraInfo { get; set; }
        public SensorType.Priority SensorType { get; set; }

        public SensorInfoViewDetails(string name, string secName, string extraInfo, SensorType.Priority sensorType)
        {
            Name = name;
            SecondaryName = secName;
            ExtraInfo = extraInfo;
            this.SensorType = sensorType;
        }

        /// <summary>
        /// ExtraInfo stays null with this constructor, so the resulting tile hides its third line.
        /// </summary>
        public SensorInfoViewDetails(string name, string secName, SensorType.Priority sensorType)
        {
            Name = name;
            SecondaryName = secName;
            this.SensorType = sensorType;
        }
    }
}
