/*
 * Lets the user pair each channel of the selected Trigno sensors with a forearm muscle, and hands
 * the result to a bar-plot fragment. Construction first pushes a data-collection configuration
 * into the first pipeline and reads each selected, available component's channel names into a
 * dictionary keyed by sensor Guid. OnCreateView then builds four views: sensor columns, channel
 * columns, a muscle list and anterior/posterior body maps. The customized constructor makes the
 * user click a sensor, then one of its channels, then a muscle, with each step enabling the next
 * list. The other constructor pre-pairs the first two channels with two given muscles. Pairings,
 * channel aliases and the global sagittal plane live in shared fields, which the floating button
 * copies into the global singleton before asking to switch fragments.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using DelsysAPI.Components;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Pipelines;
using DelsysPlot.AndroidPlot.Bodymap2;
using DelsysPlot.AndroidPlot.Muscles;
using NorroVia.TrignoEvent;
using NorroVia.TrignoGlobal;
using NorroVia.TrignoLayout;
using NorroVia.TrignoSensor;
using NorroVia.Util;
using Java.Lang;
using Orientation = Android.Widget.Orientation;
using Android.Support.Design.Widget;
using DelsysAPI.Utils;
using DelsysAPI.Configurations.Component;
using DelsysAPI.Configurations.EmgDc;
using DelsysAPI.Utils.TrignoBt;
using System;
using Android.Animation;
using System.Collections.Generic;
using System.Linq;
using Android.Views.Animations;
using DelsysAPI.Configurations.DataSource;

namespace NorroVia.TrignoFragment
{

    /// <summary>
    /// The constructor used sets isCustomized, and isCustomized decides whether clicks are wired or
    /// the first two channels are paired in advance.
    /// </summary>
    public class SensorPlacementCustomizedWorkflow : Fragment
    {
        /// <summary>
        /// This tag is sent as the source fragment in the switch request raised by FabOnClick.
        /// </summary>
        public string getTag() { return FragmentTag.SensorPlacementTag; }

        /// <summary>
        /// Raised only from FabOnClick. It is invoked with the null-conditional operator, so with
        /// no subscriber the button does nothing beyond storing the selections globally.
        /// </summary>
        public event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;

        private Activity activity;
        private LinearLayout mSensorChannelContainerLayout;
        private LinearLayout sensorGridContainer;
        private LinearLayout channelGridContainer;
        private LinearLayout mAnteriorBodyMapContainer;
        private LinearLayout mPosteriorBodyMapContainer;
        private LinearLayout mMuscleGridContainer;
        private Spinner mRightLeftSpinner;

        private FloatingActionButton fab;

        private ForearmMuscles forearmMuscles;
        private List<SensorItem> SensorList;
        /// <summary>
        /// Maps a sensor Guid to its channel names as built by GetChannelList. A selected sensor
        /// with no entry gets an empty channel column and a sensor column with no padding rows.
        /// </summary>
        private Dictionary<Guid, List<string>> SensorChannelDict;

        //<string, string>: Channel, selectedMusclename+planeAcronym+colorName
        // Channel.A.EMG, Fcu_Anterior_yellow
        private Dictionary<string, string> ChannelMusclePairDict;
        /// <summary>
        /// A field initializer runs before either constructor body, so the first pipeline must
        /// already exist when this fragment is created. GetChannelList reads components through
        /// this field, while LockSensor and ArmSensor index PipelineIds[0] again directly.
        /// </summary>
        Pipeline BTpipeline = PipelineController.Instance.PipelineIds[0];


        private GridLayout sensorChannelGridLayout;
        private BodyMapContainerLayout anteriorBodyMap;
        private BodyMapContainerLayout posteriorBodyMap;
        private Dictionary<System.Enum, string> musclesFullNameDict;
        private Dictionary<System.Enum, string> musclesAcronymDict;

        private List<SensorObjectView> sensorViewList;
        private List<SensorObjectView> channelViewList;
        private List<SensorObjectView> muscleViewList;

        /// <summary>
        /// Set by setFocus and cleared when the spinner rebuilds the customized views. The next
        /// click uses it to know which view to un-highlight.
        /// </summary>
        private SensorObjectView currentSensorFocusView;
        /// <summary>
        /// MuscleListItem_Click takes its color from this view and uses its tag as the pairing key,
        /// so it must be set before a muscle can be clicked.
        /// </summary>
        private SensorObjectView currentChannelFocusView;

        /// <summary>
        /// Alpha for items that are disabled because an earlier step has not been chosen yet.
        /// Enabled items go back to 1.
        /// </summary>
        private float alphaValue = 0.5f;

        /// <summary>
        /// Keys are Guid strings split from view tags, not Guid values. Each list holds entries of
        /// the form "acronym channel".
        /// </summary>
        private Dictionary<string, List<string>> mchannelAliasName = new Dictionary<string, List<string>>();

        //<sensorguid, list<aliasname>>

        private bool isCustomized = true;
        /// <summary>
        /// A Spinner raises ItemSelected for its initial selection, so the first event is counted
        /// and ignored. Without this, the freshly built views would be rebuilt and the preset
        /// aliases cleared at once.
        /// </summary>
        private int spinnerSelectionCount = 0;

        /// <summary>
        /// Muscle1 and Muscle2 are matched against muscle view tags, which are full names. The
        /// acronyms get the sagittal-plane letter prefixed before they become aliases.
        /// </summary>
        private string Muscle1, Muscle2, MuscleAcronym1, MuscleAcronym2;

        /// <summary>
        /// Entries read "channelTag;muscleFullName". The list is null when fewer than two channel
        /// views exist, and PreHighlightViews then does nothing.
        /// </summary>
        private List<string> HighlightedViewList;




        /// <summary>
        /// Calling GetChannelList here means that constructing the fragment already disarms the
        /// pipeline and applies a new input configuration.
        /// </summary>
        public SensorPlacementCustomizedWorkflow(Activity act, List<SensorItem> sensorlist)
        {
            activity = act;
            this.SensorList = sensorlist;
            GetChannelList();
            isCustomized = true;


        }

        /// <summary>
        /// Preset mode: the first two channel views are paired with muscle1 and muscle2. No click
        /// handlers are attached and nothing is dimmed.
        /// </summary>
        public SensorPlacementCustomizedWorkflow(Activity act, List<SensorItem> sensorlist, string muscle1, string muscle2,
            string musAcr1, string musAcr2)
        {
            activity = act;
            SensorList = sensorlist;
            GetChannelList();
            Muscle1 = muscle1;
            Muscle2 = muscle2;
            MuscleAcronym1 = musAcr1;
            MuscleAcronym2 = musAcr2;
            isCustomized = false;

        }

        public override void OnHiddenChanged(bool hidden)
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflates with the stored activity's inflater and a null root. The inflater and
            // container arguments are not used.
            View fragment = activity.LayoutInflater.Inflate(Resource.Layout.sensorplacementcustomized_workflow_layout, null);

            this.sensorGridContainer = fragment.FindViewById<LinearLayout>(Resource.Id.sensorgrid_container);
            this.channelGridContainer = fragment.FindViewById<LinearLayout>(Resource.Id.channel_container);
            this.mAnteriorBodyMapContainer = fragment.FindViewById<LinearLayout>(Resource.Id.anterior_body_map_container);
            this.mPosteriorBodyMapContainer = fragment.FindViewById<LinearLayout>(Resource.Id.posterior_body_map_container);
            this.mMuscleGridContainer = fragment.FindViewById<LinearLayout>(Resource.Id.muscle_grid_container);
            this.mRightLeftSpinner = fragment.FindViewById<Spinner>(Resource.Id.right_left_spinner);

            this.fab = fragment.FindViewById<FloatingActionButton>(Resource.Id.fab);
            this.fab.Click += FabOnClick;

            this.forearmMuscles = new ForearmMuscles();
            this.musclesFullNameDict = forearmMuscles.MusclesFullName;
            this.musclesAcronymDict = forearmMuscles.MusclesAcronym;

            // Spinner entries are the SagittalPlane enum names. No selection is set, so the
            // spinner starts on the first name whatever the global plane currently is.
            var items = System.Enum.GetValues(typeof(SagittalPlane)).Cast<SagittalPlane>().Select(c => c.ToString()).ToList();
            ArrayAdapter adapter = new ArrayAdapter(this.activity, Android.Resource.Layout.SimpleSpinnerItem, items);
            this.mRightLeftSpinner.Adapter = adapter;
            this.mRightLeftSpinner.ItemSelected += MRightLeftSpinner_ItemSelected;


            // The order matters. InitializeChannelContainer creates ChannelMusclePairDict and
            // channelViewList, and the preset block below needs every list and both body maps to
            // exist before it runs.
            InitializeSensorContainer();
            InitializeChannelContainer();
            InitializeMuscleContainer();
            InitializeBodyMapContainer();

            if (!isCustomized)
            {
                HighlightedViewList = GenerateHighlightedViewsTagList();
                PreHighlightViews(HighlightedViewList);

                try
                {
                    // The alias prefix is the lowercased first letter of the plane name; for
                    // example, Right with acronym "ECR" gives "rECR". With fewer than two channel
                    // views, the indexing throws and the empty catch leaves these aliases unset.
                    UpdateSensorChannelName(channelViewList[0].ViewTag, TrignoGlobal.Singleton.Instance.sagittalPlane.ToString().ToLower()[0].ToString() + MuscleAcronym1);
                    UpdateSensorChannelName(channelViewList[1].ViewTag, TrignoGlobal.Singleton.Instance.sagittalPlane.ToString().ToLower()[0].ToString() + MuscleAcronym2);

                }
                catch
                {

                }

            }


            return fragment;
        }

        private void FabOnClick(object sender, EventArgs eventArgs)
        {
            // Both dictionaries are assigned by reference, so the singleton holds the same
            // instances this fragment keeps.
            TrignoGlobal.Singleton.Instance.channelAliasNames = mchannelAliasName;
            TrignoGlobal.Singleton.Instance.SelectedMuscleNames = ChannelMusclePairDict;

            this.SwitchFragment?.Invoke(this, new OnSwitchFragmentEventArgs(getTag(), FragmentTag.BarPlotModeTag));
        }

        /// <summary>
        /// Builds one single-column grid per selected sensor, in SensorList order. Blank rows are
        /// added so each sensor column is as tall as that sensor's channel column. Both containers
        /// add a separator after each sensor, so their rows line up side by side.
        /// </summary>
        private void InitializeSensorContainer()
        {
            this.sensorViewList = new List<SensorObjectView>();

            var marginLayoutParams = new ViewGroup.MarginLayoutParams(
                ViewGroup.LayoutParams.WrapContent,
                ViewGroup.LayoutParams.WrapContent);
            // This one params object is shared by every sensor column built in this call.
            marginLayoutParams.SetMargins(0, 0, 0, 5);
            sensorGridContainer.RemoveAllViews();

            foreach (var sensor in SensorList)
            {
                if (sensor.IsSelected)
                {
                    var sensorGuid = sensor.SensorID;
                    var sensorChannels = 0;
                    if (SensorChannelDict.ContainsKey(sensorGuid))
                    {
                        sensorChannels = SensorChannelDict[sensorGuid].Count;
                    }
                    var sensorType = this.getSensorType(sensor.SensorType);
                    // A null alias falls back to the sensor name; an empty alias is used as it is.
                    var info = new SensorInfoViewDetails(sensor.AliasName == null ? sensor.SensorName : sensor.AliasName,
                        sensor.SensorMode, sensorType);

                    var sensorView = new SensorObjectView(activity, info);
                    sensorView.ViewTag = sensor.SensorID.ToString();
                    this.sensorViewList.Add(sensorView);

                    // Only customized mode reacts to sensor clicks. In preset mode the sensor
                    // views just show highlight state.
                    if (isCustomized)
                    {
                        sensorView.Click += SensorListItem_Click;
                    }

                    var sensorViewCol = new GridLayout(activity);
                    // This is zero when the sensor has no channel entry. In that case no padding
                    // is added, because the check below needs more than one channel.
                    sensorViewCol.RowCount = sensorChannels;
                    sensorViewCol.ColumnCount = 1;
                    sensorViewCol.AddView(sensorView, 0);
                    sensorViewCol.LayoutParameters = marginLayoutParams;

                    // The sensor view fills row 0. For example, with 4 channels AddDummyViews
                    // fills rows 1 to 3.
                    if (sensorChannels > 1)
                    {
                        AddDummyViews(sensorViewCol, sensorChannels, 1);
                    }

                    sensorGridContainer.AddView(sensorViewCol);
                    sensorGridContainer.AddView(this.getLineSeparator());
                }
            }
        }

        /// <summary>
        /// Builds each selected sensor's channel views in dictionary order and tags each one
        /// "{guid}_{channel}". Later code splits this tag on "_", taking part 0 as the Guid and
        /// part 1 as the channel.
        /// </summary>
        private void InitializeChannelContainer()
        {
            this.channelViewList = new List<SensorObjectView>();
            // The pairing dictionary is recreated here, so every rebuild, including the one after
            // a spinner change in customized mode, discards earlier pairings.
            this.ChannelMusclePairDict = new Dictionary<string, string>();
            var marginLayoutParams = new ViewGroup.MarginLayoutParams(
                ViewGroup.LayoutParams.WrapContent,
                ViewGroup.LayoutParams.WrapContent);
            marginLayoutParams.SetMargins(0, 0, 0, 5);
            channelGridContainer.RemoveAllViews();

            foreach (var sensor in SensorList)
            {
                if (sensor.IsSelected)
                {
                    var sensorViewCol = new GridLayout(activity);
                    sensorViewCol.ColumnCount = 1;
                    sensorViewCol.LayoutParameters = marginLayoutParams;

                    var sensorGuid = sensor.SensorID;
                    if (SensorChannelDict.ContainsKey(sensorGuid))
                    {
                        var channellist = SensorChannelDict[sensorGuid];
                        sensorViewCol.RowCount = channellist.Count;
                        for (int i = 0; i < channellist.Count; i++)
                        {
                            var channelStr = channellist[i];
                            var channelColor = this.getChannelColor(channelStr);
                            SensorObjectView view = new SensorObjectView(activity, channelStr, null, channelColor);
                            view.ViewTag = $"{sensorGuid}_{channelStr}";

                            if (isCustomized)
                            {
                                view.Click += ChannelListItem_Click;
                                // A channel stays disabled until its sensor is clicked;
                                // EnableChannelView turns it on.
                                view.Enabled = false;
                                view.Alpha = alphaValue;
                            }


                            channelViewList.Add(view);
                            sensorViewCol.AddView(view, i);
                        }

                    }

                    channelGridContainer.AddView(sensorViewCol);
                    channelGridContainer.AddView(this.getLineSeparator());
                }
            }

        }

        /// <summary>
        /// Adds one view per entry in musclesFullNameDict. The tag is the full name and the
        /// secondary text is the plane letter plus the acronym, so this must be rebuilt after the
        /// plane changes to refresh the prefix.
        /// </summary>
        private void InitializeMuscleContainer()
        {

            this.muscleViewList = new List<SensorObjectView>();
            var marginLayoutParams = new ViewGroup.MarginLayoutParams(
                ViewGroup.LayoutParams.WrapContent,
                ViewGroup.LayoutParams.WrapContent);
            marginLayoutParams.SetMargins(0, 0, 0, 5);
            mMuscleGridContainer.RemoveAllViews();

            foreach (var muscle in this.musclesFullNameDict)
            {
                var muscleFullName = muscle.Value;
                var muscleAcronym = TrignoGlobal.Singleton.Instance.sagittalPlane.ToString().ToLower()[0].ToString() +
                                    musclesAcronymDict[muscle.Key];
                // The enum member name, not the display name, is what GetBodyPlane receives here
                // and in the reverse lookups later.
                string bodyPlane = this.forearmMuscles.GetBodyPlane(muscle.Key.ToString());

                SensorObjectView view = new SensorObjectView(activity, muscleFullName, muscleAcronym, bodyPlane);
                view.ViewTag = muscleFullName;

                if (isCustomized)
                {
                    // Muscles stay disabled until a channel is focused, which guarantees
                    // currentChannelFocusView is set when MuscleListItem_Click runs.
                    view.Click += MuscleListItem_Click;
                    view.Enabled = false;
                    view.Alpha = alphaValue;
                }


                muscleViewList.Add(view);
                mMuscleGridContainer.AddView(view);

            }
        }



        /// <summary>
        /// EnableChannelView also enables the muscle list, so the call that disables it must come
        /// afterwards. This leaves muscles unusable until a channel of the new sensor is picked.
        /// </summary>
        private void SensorListItem_Click(object sender, EventArgs e)
        {
            var sensorViewItem = sender as SensorObjectView;
            var guid = Guid.Parse(sensorViewItem.ViewTag);
            setFocus(currentSensorFocusView, sensorViewItem);

            EnableChannelView(sensorViewItem.ViewTag);
            EnableMuscleListView(false);
        }

        private void ChannelListItem_Click(object sender, EventArgs e)
        {
            var channelListItemView = sender as SensorObjectView;
            var channel = channelListItemView.ViewTag;
            // The previous channel loses its color before this one takes on its sensor's head
            // color.
            setFocus(currentChannelFocusView, channelListItemView);
            EnableMuscleListView(true);
        }


        /// <summary>
        /// Colors the muscle with the focused channel's color and sets the channel's alias. It then
        /// records "fullName_plane_color" under the channel tag and redraws both body maps from
        /// every pairing.
        /// </summary>
        private void MuscleListItem_Click(object sender, EventArgs e)
        {
            var muscleListItemView = sender as SensorObjectView;
            muscleListItemView.changeBackgroundColor(currentChannelFocusView.SensorHeadColor);
            UpdateCurrentChannelListItem(muscleListItemView.SecondaryName);

            var notation = muscleListItemView.ViewTag;
            // This is a reverse lookup from the display name to its enum key. Key.ToString() gives
            // the member name that GetBodyPlane expects, as in InitializeMuscleContainer.
            var muscleFullName = this.musclesFullNameDict.FirstOrDefault(x => x.Value.Equals(notation)).Key.ToString();
            var musclePlane = this.forearmMuscles.GetBodyPlane(muscleFullName);
            var colorName = currentChannelFocusView.SensorHeadColor.ToString();
            // reDrawBitmaps splits this value on "_" and expects the plane at index 1 and the
            // color at index 2.
            this.AddToChannelMusclePairDict(currentChannelFocusView.ViewTag,
                $"{notation}_{musclePlane}_{colorName}");

            reDrawBitmaps();
        }

        /// <summary>
        /// With resetContainer true, new body maps replace the old ones first, so a channel moved
        /// to another muscle does not leave the old muscle colored. Each pairing is then painted on
        /// the map named by its plane.
        /// </summary>
        private void reDrawBitmaps(bool resetContainer = true)
        {
            if (resetContainer)
            {
                this.InitializeBodyMapContainer();
            }

            if (this.ChannelMusclePairDict != null)
            {
                foreach (var item in this.ChannelMusclePairDict)
                {
                    var channel = item.Key;
                    var muscleAcronymfullname_Color = item.Value;
                    // Values without "_" are skipped. A plane other than exactly "Anterior" or
                    // "Posterior" paints nothing.
                    if (muscleAcronymfullname_Color.Contains("_"))
                    {
                        var info = muscleAcronymfullname_Color.Split("_");
                        var muscle = info[0];
                        var muscleplane = info[1];
                        var colorname = info[2];
                        if (muscleplane.Equals("Anterior"))
                        {
                            this.anteriorBodyMap.UpdateBitmap(muscle,
                                NorroVia.TrignoGlobal.Singleton.Instance.sagittalPlane, colorname);
                        }
                        else if (muscleplane.Equals("Posterior"))
                        {
                            this.posteriorBodyMap.UpdateBitmap(muscle,
                                NorroVia.TrignoGlobal.Singleton.Instance.sagittalPlane, colorname);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Resets the previously focused view, then highlights the new one by its holder type. A
        /// view that is neither a sensor nor a channel holder changes no focus field. Clicking the
        /// already focused view resets it and then highlights it again.
        /// </summary>
        private void setFocus(SensorObjectView viewUnfocus, SensorObjectView viewFocus)
        {
            if (viewUnfocus != null)
            {
                viewUnfocus.resetBackgroundColor();
            }

            switch (viewFocus.ViewHolderType)
            {

                case SensorType.ViewHolder.Sensor:
                    viewFocus.highlightView();
                    currentSensorFocusView = viewFocus;
                    break;
                case SensorType.ViewHolder.Channel:
                    viewFocus.matchSensorHeadColor();
                    currentChannelFocusView = viewFocus;
                    break;
            }
        }

        /// <summary>
        /// Overwrites an existing pairing for the channel. When the muscle differs, the old
        /// muscle's highlight is cleared first. Any exception is caught and reported as false.
        /// </summary>
        private bool AddToChannelMusclePairDict(string key, string value)
        {
            try
            {
                if (this.ChannelMusclePairDict.ContainsKey(key))
                {
                    if (!ChannelMusclePairDict[key].Equals(value))
                    {
                        //reset the Previous selected muscle list item
                        ResetCurrentMuscleListItemBackground(ChannelMusclePairDict[key]);
                    }

                    this.ChannelMusclePairDict[key] = value;
                }
                else
                {
                    this.ChannelMusclePairDict.Add(key, value);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Part 0 of the stored value is the muscle's full name, which is the tag of its muscle
        /// view.
        /// </summary>
        private void ResetCurrentMuscleListItemBackground(string value)
        {
            var channel_muscle = value.Split("_");
            var muscleKey = channel_muscle[0];
            var muscleItemView = this.muscleViewList
                .Where(item => item.ViewTag.Equals(muscleKey))
                .FirstOrDefault();
            if (muscleItemView != null)
            {
                muscleItemView.resetBackgroundColor();
            }

        }

        /// <summary>
        /// This is a substring match on the channel tag, so only channels whose tag starts with
        /// this sensor's Guid become enabled. All others are dimmed.
        /// </summary>
        private void EnableChannelView(string sensorGUID)
        {
            if (this.channelViewList != null)
            {
                foreach (var item in this.channelViewList)
                {
                    var channelKey = item.ViewTag;
                    if (channelKey.Contains(sensorGUID))
                    {
                        item.Enabled = true;
                        item.Alpha = 1f;
                    }
                    else
                    {
                        item.Enabled = false;
                        item.Alpha = alphaValue;
                    }
                }

                EnableMuscleListView();

            }
        }

        /// <summary>
        /// With no argument it enables every muscle view; with false it disables and dims all of
        /// them. It does nothing before the muscle list is built.
        /// </summary>
        private void EnableMuscleListView(bool enable = true)
        {
            if (this.muscleViewList != null)
            {
                if (enable)
                {
                    foreach (var item in this.muscleViewList)
                    {
                        item.Enabled = true;
                        item.Alpha = 1f;
                    }
                }
                else
                {
                    foreach (var item in this.muscleViewList)
                    {
                        item.Enabled = false;
                        item.Alpha = alphaValue;
                    }
                }

            }
        }

        /// <summary>
        /// Shows the muscle acronym on the focused channel view and records the channel alias.
        /// Nothing happens when no channel has focus.
        /// </summary>
        private void UpdateCurrentChannelListItem(string muscleAcronym)
        {
            if (this.currentChannelFocusView != null)
            {
                currentChannelFocusView.updateSecondaryInfo(muscleAcronym);
                UpdateSensorChannelName(currentChannelFocusView.ViewTag, muscleAcronym);
            }
        }

        /// <summary>
        /// Discarding and recreating both body maps is how earlier coloring is cleared. The maps
        /// themselves are not reset anywhere else.
        /// </summary>
        private void InitializeBodyMapContainer()
        {
            this.mAnteriorBodyMapContainer.RemoveAllViews();
            this.mPosteriorBodyMapContainer.RemoveAllViews();
            this.anteriorBodyMap = new BodyMapContainerLayout(activity, BodyMapType.Muscles, AnteroposteriorPlane.Anterior);
            this.anteriorBodyMap.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            this.mAnteriorBodyMapContainer.AddView(this.anteriorBodyMap);

            this.posteriorBodyMap = new BodyMapContainerLayout(activity, BodyMapType.Muscles, AnteroposteriorPlane.Posterior);
            this.posteriorBodyMap.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            this.mPosteriorBodyMapContainer.AddView(this.posteriorBodyMap);
        }


        /// <summary>
        /// Updates the global sagittal plane and hand position from the chosen entry, then rebuilds
        /// in the way the current mode needs.
        /// </summary>
        private void MRightLeftSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (spinnerSelectionCount == 0)
            {
                spinnerSelectionCount++;
                return;
            }
            else
            {
                Spinner spinner = (Spinner)sender;
                var item = spinner.GetItemAtPosition(e.Position).ToString();
                // Only "Left" in any letter case selects left; every other entry is treated as
                // Right.
                if (item.Equals("Left", StringComparison.OrdinalIgnoreCase))
                {
                    TrignoGlobal.Singleton.Instance.sagittalPlane = SagittalPlane.Left;
                    TrignoGlobal.Singleton.Instance.HandPosition = EvrorexHandPosition.Position.Left;
                }
                else
                {
                    TrignoGlobal.Singleton.Instance.sagittalPlane = SagittalPlane.Right;
                    TrignoGlobal.Singleton.Instance.HandPosition = EvrorexHandPosition.Position.Right;
                }

                // Customized mode starts over after clearing focus: fresh views, an empty pairing
                // dictionary, blank body maps and no aliases.
                if (isCustomized)
                {
                    if (currentSensorFocusView != null)
                    {
                        currentSensorFocusView.resetBackgroundColor();
                        currentSensorFocusView = null;
                    }

                    if (currentChannelFocusView != null)
                    {
                        currentChannelFocusView.resetBackgroundColor();
                        currentChannelFocusView = null;
                    }

                    InitializeSensorContainer();
                    InitializeChannelContainer();
                    InitializeMuscleContainer();
                    InitializeBodyMapContainer();
                    mchannelAliasName.Clear();
                }
                else
                {
                    // Preset mode keeps the sensor and channel views. It rebuilds the muscle list
                    // for the new prefix, re-applies the same two pairings, and redraws on new
                    // body maps so the new plane is used. It then sets the aliases again with the
                    // new prefix.
                    mchannelAliasName.Clear();
                    InitializeMuscleContainer();
                    PreHighlightViews(HighlightedViewList);
                    reDrawBitmaps();
                    try
                    {
                        UpdateSensorChannelName(channelViewList[0].ViewTag, TrignoGlobal.Singleton.Instance.sagittalPlane.ToString().ToLower()[0].ToString() + MuscleAcronym1);
                        UpdateSensorChannelName(channelViewList[1].ViewTag, TrignoGlobal.Singleton.Instance.sagittalPlane.ToString().ToLower()[0].ToString() + MuscleAcronym2);

                    }
                    catch
                    {

                    }

                }
            }

        }

        /// <summary>
        /// Pairs channelViewList[0] with Muscle1 and channelViewList[1] with Muscle2. These follow
        /// SensorList order and then each sensor's channel order, so both may belong to the same
        /// sensor.
        /// </summary>
        private List<string> GenerateHighlightedViewsTagList()
        {
            List<string> TagList = new List<string>();

            if (channelViewList.Count >= 2)
            {
                var strViewTag1 = channelViewList[0].ViewTag + ";" + this.Muscle1;
                var strViewTag2 = channelViewList[1].ViewTag + ";" + this.Muscle2;
                TagList.Add(strViewTag1);
                TagList.Add(strViewTag2);
                return TagList;
            }

            return null;

        }

        /// <summary>
        /// For each "channelTag;muscle" entry it highlights the sensor, gives the channel its head
        /// color, gives the muscle that same color and records the pairing. All entries are drawn
        /// at the end onto the current body maps, without recreating them.
        /// </summary>
        private void PreHighlightViews(List<string> tagsList)
        {
            if (tagsList != null)
            {
                foreach (var item in tagsList)
                {
                    var info = item.Split(";");
                    var channelListItemTag = info[0];
                    var muscleListItemTag = info[1];

                    // A Guid string uses hyphens, not underscores, so the text before the first
                    // "_" is the whole sensor Guid.
                    var sensorListItemTag = (channelListItemTag.Split("_"))[0];
                    var sensorItemView = this.sensorViewList
                        .Where(item => item.ViewTag.Equals(sensorListItemTag))
                        .FirstOrDefault();
                    if (sensorItemView != null)
                    {
                        sensorItemView.highlightView();
                    }


                    var channelItemView = this.channelViewList
                        .Where(item => item.ViewTag.Equals(channelListItemTag))
                        .FirstOrDefault();
                    if (channelItemView != null)
                    {
                        channelItemView.matchSensorHeadColor();
                    }


                    var muscleItemView = this.muscleViewList
                        .Where(item => item.ViewTag.Equals(muscleListItemTag))
                        .FirstOrDefault();

                    if (channelItemView != null && muscleItemView != null)
                    {
                        muscleItemView.changeBackgroundColor(channelItemView.SensorHeadColor);
                    }

                    // This runs even when no matching muscle view was found, because the value is
                    // built from the tag string alone.
                    PreFillMuscleDict(channelItemView, channelListItemTag, muscleListItemTag);

                }

                reDrawBitmaps(resetContainer: false);

            }
        }


        /// <summary>
        /// Builds the same "fullName_plane_color" value as MuscleListItem_Click. Unlike
        /// AddToChannelMusclePairDict, it does not reset a muscle highlight when it overwrites a
        /// pairing.
        /// </summary>
        private void PreFillMuscleDict(SensorObjectView channelItemView, string channelListItemTag, string muscleListItemTag)
        {
            var muscleFullName = this.musclesFullNameDict.FirstOrDefault(x => x.Value.Equals(muscleListItemTag)).Key.ToString();
            var musclePlane = this.forearmMuscles.GetBodyPlane(muscleFullName);
            var colorName = channelItemView.SensorHeadColor.ToString();

            var value = $"{muscleListItemTag}_{musclePlane}_{colorName}";
            // Keyed by the channel tag, as AddToChannelMusclePairDict keys it.
            if (this.ChannelMusclePairDict.ContainsKey(channelListItemTag))
            {
                ChannelMusclePairDict[channelListItemTag] = value;
            }
            else
            {
                this.ChannelMusclePairDict.Add(channelListItemTag, value);
            }
        }

        /// <summary>
        /// Appends an alias such as "lFCU Channel.A.EMG" to the sensor's list. Remapping a channel
        /// replaces its earlier entry.
        /// </summary>
        private void UpdateSensorChannelName(string viewTag, string muscleAcronym)
        {
            // Part 0 is the sensor Guid string and part 1 is the channel name, from the
            // "{guid}_{channel}" tag format.
            var info = viewTag.Split("_");
            var sensorGuid = info[0];
            var channelStr = info[1];
            var sensor = TrignoGlobal.Singleton.Instance.SensorList
                .Where(item => item.SensorID.ToString().Equals(sensorGuid))
               .FirstOrDefault();

            if (mchannelAliasName.ContainsKey(sensorGuid))
            {
                var aliasList = mchannelAliasName[sensorGuid];

                // Matching on a space followed by the channel name drops that channel's alias
                // whatever acronym it held, so each channel keeps one alias.
                aliasList.RemoveAll(a => a.EndsWith($" {channelStr}"));
                aliasList.Add($"{muscleAcronym} {channelStr}");
                mchannelAliasName[sensorGuid] = aliasList;
            }
            else
            {
                var aliasList = new List<string>();
                aliasList.Add($"{muscleAcronym} {channelStr}");
                mchannelAliasName.Add(sensorGuid, aliasList);
            }

        }


        /// <summary>
        /// Applies the configuration from LockSensor before it reads channels. For each selected
        /// component whose configuration reports available and that has at least one channel, it
        /// stores the names from AppUtils.GetEMGChannelNames. If an ID appears again, its later
        /// list replaces the earlier one.
        /// </summary>
        private void GetChannelList()
        {
            ArmSensor(LockSensor());
            SensorChannelDict = new Dictionary<Guid, List<string>>();

            for (int i = 0; i < BTpipeline.TrignoBtManager.Components.Count; i++)
            {
                if (BTpipeline.TrignoBtManager.Components[i].State == SelectionState.Selected)
                {
                    Guid ID = BTpipeline.TrignoBtManager.Components[i].Id;
                    // First throws if a selected component has no matching entry in the global
                    // SensorList.
                    SensorItem sensoritem = NorroVia.TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(ID));
                    // Check if Comp is Available  
                    BTCompConfig bt = BTpipeline.TrignoBtManager.Components[i].SensorConfiguration;
                    if (bt.IsComponentAvailable())
                    {
                        int channelCount = DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[i].BtChannels.Count;
                        // Components with no channels get no dictionary entry, so later views show
                        // them with empty channel columns.
                        if (channelCount == 0)
                            continue;

                        string[] muscleChannelArray = AppUtils.GetEMGChannelNames(bt, sensoritem.Sensor.Name, sensoritem.SensorIndex, channelCount);
                        if (SensorChannelDict.ContainsKey(ID))
                        {
                            SensorChannelDict[ID] = muscleChannelArray.ToList<string>();

                        }
                        else
                        {
                            SensorChannelDict.Add(ID, muscleChannelArray.ToList<string>());
                        }


                    }
                }
            }
        }

        /// <summary>
        /// Sets the manager's EOS to data collection. It builds a BTDsConfig whose sensor count
        /// covers all components, not only the selected ones. Each selected component gets its mode
        /// and GPIO from the global SensorList. If any selected component's channel 0 is not EMG,
        /// null is returned instead of the configuration.
        /// </summary>
        protected BTDsConfig LockSensor()
        {
            System.Console.WriteLine("Lock Sensor");
            PipelineController.Instance.PipelineIds[0].TrignoBtManager.Configuration = new TrignoBTConfig
            {
                EOS = EmgOrSimulate.DataCollection
            };

            // Create some empty DS Configuration
            BTDsConfig config = new BTDsConfig();
            config.NumberOfSensors = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count;
            // Loop through all selected comps
            IEnumerable<SensorTrignoBt> somecomps = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected);
            foreach (SensorTrignoBt somecomp in somecomps)
            {
                SensorItem sensoritem = TrignoGlobal.Singleton.Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(somecomp.Id));
                somecomp.SensorConfiguration.SelectSampleMode(sensoritem.SensorMode);
                somecomp.SensorConfiguration.SetGPIO(sensoritem.SensorGPIO);


                if (somecomp.SensorConfiguration == null)
                {
                    return null;
                }
                var somecomp_emgChan = somecomp.SensorConfiguration.GetChanOperationTypeEnum(0);
                if (somecomp_emgChan != BTCompConfig.OperationType.EMG)
                {
                    return null;
                }
            }
            return config;
        }

        /// <summary>
        /// Disarms first when the pipeline is Armed or Running, then applies the given
        /// configuration. Nothing here moves the pipeline into the Armed state.
        /// </summary>
        protected void ArmSensor(DelsysAPI.Configurations.DataSource.BTDsConfig config)
        {
            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Armed || PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Running)
            {
                PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }
            Pipeline.ProcessState currentState = PipelineController.Instance.PipelineIds[0].CurrentState;
            PipelineController.Instance.PipelineIds[0].ApplyInputConfigurations(config);
        }


        /// <summary>
        /// Compares type codes as strings. Any code not listed, including null-free unknown text,
        /// falls back to Avanti, the same as "14".
        /// </summary>
        private SensorType.Priority getSensorType(string sensorType)
        {
            if (sensorType.Equals("14")) //Avanti is 14
            {
                return SensorType.Priority.Avanti;
            }
            else if (sensorType.Equals("27")) //Duo is 27
            {
                return SensorType.Priority.Duo;
            }
            else if (sensorType.Equals("24")) //Mini is 24
            {
                return SensorType.Priority.SingleMini;
            }
            else if (sensorType.Equals("18")) //Snap is 18
            {
                return SensorType.Priority.SingleSnap;
            }
            else if (sensorType.Equals("19")) //Spring Contacts are 19
            {
                return SensorType.Priority.SpringContact;
            }
            else if (sensorType.Equals("28")) //Dual-Snap is 28
            {
                return SensorType.Priority.DoubleSnap;
            }
            else if (sensorType.Equals("16")) //Quattro is 16
            {
                return SensorType.Priority.Quattro;
            }
            else
            {
                return SensorType.Priority.Avanti;
            }

        }


        /// <summary>
        /// Chooses a color from the channel name's final suffix; for example, a name ending ".C"
        /// gets Green. A name ending in none of the four suffixes falls back to Blue, the same as
        /// ".A".
        /// </summary>
        private SensorType.ChPriority getChannelColor(string channel)
        {

            if (channel.EndsWith(".A"))
            {
                return SensorType.ChPriority.Blue;
            }
            else if (channel.EndsWith(".B"))
            {
                return SensorType.ChPriority.Yellow;
            }
            else if (channel.EndsWith(".C"))
            {
                return SensorType.ChPriority.Green;
            }
            else if (channel.EndsWith(".D"))
            {
                return SensorType.ChPriority.Black;
            }
            else
            {
                return SensorType.ChPriority.Blue;
            }

        }


        /// <summary>
        /// Fills rows nextPosition to rowcount - 1 with blank views. For example, rowcount 3 and
        /// nextPosition 1 adds rows 1 and 2, and nothing is added when rowcount is not above
        /// nextPosition.
        /// </summary>
        private void AddDummyViews(GridLayout gl, int rowcount, int nextPosition)
        {
            for (int i = nextPosition; i < rowcount; i++)
            {
                var view = new SensorObjectView(activity);
                gl.AddView(view, i);

            }


        }
        /// <summary>
        /// Returns a new 4-pixel black bar that fills the width, with 5-pixel margins above and
        /// below. A new instance is needed each time because a view can have only one parent.
        /// </summary>
        private LinearLayout getLineSeparator()
        {
            var layoutParams = new ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.MatchParent, 4);
            layoutParams.SetMargins(0, 5, 0, 5);
            var layout = new LinearLayout(activity);
            layout.Orientation = Orientation.Horizontal;
            layout.LayoutParameters = layoutParams;
            layout.SetBackgroundColor(Color.Black);
            return layout;
        }


        /// <summary>
        /// Fades the view in from 0.3 to full opacity over 1000 ms.
        /// </summary>
        private void AnimateView(SensorObjectView view)
        {
            var animation = new AlphaAnimation(0.3f, 1.0f);
            animation.Duration = 1000;
            view.StartAnimation(animation);

        }

        /// <summary>
        /// Creates a TextView with empty text, tied to the stored activity.
        /// </summary>
        private TextView GenerateTextView()
        {
            var tv = new TextView(activity);
            tv.SetText("", TextView.BufferType.Normal);
            return tv;
        }




    }
}
