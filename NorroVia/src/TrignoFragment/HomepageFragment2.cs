/*
 * Builds the home page as a row of four selection cards and turns a card tap into a
 * ShowMuslePlacementScreen event that carries the chosen muscle pair. OnCreateView inflates the
 * layout and fills the container with the cards, then loads the full-name and acronym dictionaries
 * from ForearmMuscles. The click handler reads those dictionaries, so it depends on OnCreateView
 * having run. On each tap the handler first counts EMG channels over the selected sensors in the
 * shared global sensor list and warns when the count is not two. It then looks up the pair's names
 * and raises the event. Hide and show changes are passed on as events too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using DelsysPlot.AndroidPlot.Muscles;
using NorroVia.TrignoActivity;
using NorroVia.TrignoEvent;
using NorroVia.TrignoInterface;
using NorroVia.TrignoLayout;
using NorroVia.Util;

namespace NorroVia.TrignoFragment
{
    public class HomepageFragment2 : Fragment, IMajorFragment
    {
        TopActivity mActivity;
        string PACKAGE_NAME;
        public int CurrentTrialNumber { get; set; }
        
        public string MajorFragmentTag => Tag;

        public event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        public event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public event EventHandler<OnHideFragmentEventArgs> HideFragment;
        public event EventHandler<MusclePairEventArgs> ShowMuslePlacementScreen;


        LinearLayout selectionContainer;
        ForearmMuscles forearmMuscles;
        /// <summary>
        /// Both dictionaries are keyed by muscle enum values from ForearmMuscles.Anterior and
        /// ForearmMuscles.Posterior, and they stay null until OnCreateView runs.
        /// </summary>
        Dictionary<Enum, string> musclesFullNameDict;
        Dictionary<Enum, string> musclesAcrDict;

        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);
            if (hidden)
            {
                HideFragment?.Invoke(this, new OnHideFragmentEventArgs(this));
            }
            else
            {
                ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
            }
        }
        /// <summary>
        /// The host must be a TopActivity, because the cards are created with mActivity as their
        /// context and the toasts are shown on it.
        /// </summary>
        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            mActivity = (TopActivity)context;
            PACKAGE_NAME = mActivity.PackageName;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_home_page2, container, false);
            selectionContainer = view.FindViewById<LinearLayout>(Resource.Id.selection_root_container);
            // Building the cards before the dictionaries are loaded works because card creation
            // reads no dictionary; only a later tap does.
            InitializeMusclePairView();
            forearmMuscles = new ForearmMuscles();
            musclesFullNameDict = forearmMuscles.MusclesFullName;
            musclesAcrDict = forearmMuscles.MusclesAcronym;
            return view;
        }

        /// <summary>
        /// Clearing the container first means a second call replaces the cards rather than adding
        /// another set.
        /// </summary>
        private void InitializeMusclePairView()
        {
            selectionContainer.RemoveAllViews();
            // Each card is a third of the display width, for example 360 px on a 1080 px wide
            // display, with a 30 px bottom margin; this one params object is shared by all four
            // AddView calls below.
            ViewGroup.MarginLayoutParams layoutParam = new ViewGroup.MarginLayoutParams(TrignoGlobal.Singleton.Instance.DisplayWidth / 3, ViewGroup.LayoutParams.WrapContent);
            layoutParam.SetMargins(0, 0, 0, 30);

            SensorObjectView gripSynergyCard = new SensorObjectView(mActivity, "GRIP SYNERGY", "(APB + FDS)");
            gripSynergyCard.changeBackgroundColor(Color.Transparent);
            gripSynergyCard.contrastContentColor();
            gripSynergyCard.SetBackgroundResource(Resource.Drawable.homepage_card_border);
            gripSynergyCard.setIcon(Resource.Drawable.grip_synergy_icon);
            // The click handler identifies the pair by comparing this ViewTag with the MusclePair
            // name, so the tag and those comparisons must use the same ToString form.
            gripSynergyCard.ViewTag = AppUtils.MusclePair.GripSynergy.ToString();
            gripSynergyCard.Click += MusclePairClicked;

            SensorObjectView handBalanceCard = new SensorObjectView(mActivity, "HAND BALANCE", "(FDI + ADM)");
            handBalanceCard.changeBackgroundColor(Color.Transparent);
            handBalanceCard.contrastContentColor();
            handBalanceCard.SetBackgroundResource(Resource.Drawable.homepage_card_border);
            handBalanceCard.setIcon(Resource.Drawable.hand_balance_icon);
            handBalanceCard.ViewTag = AppUtils.MusclePair.HandBalance.ToString();
            handBalanceCard.Click += MusclePairClicked;

            SensorObjectView coActivationCard = new SensorObjectView(mActivity, "COACTIVATION", "(ED + FDS)");
            coActivationCard.changeBackgroundColor(Color.Transparent);
            coActivationCard.contrastContentColor();
            coActivationCard.SetBackgroundResource(Resource.Drawable.homepage_card_border);
            coActivationCard.setIcon(Resource.Drawable.coactivation_icon);
            coActivationCard.ViewTag = AppUtils.MusclePair.CoActivation.ToString();
            coActivationCard.Click += MusclePairClicked;

            SensorObjectView customizedCard = new SensorObjectView(mActivity, "CUSTOMIZED", "");
            customizedCard.changeBackgroundColor(Color.Transparent);
            // The customized card has no secondary text, so its second line is collapsed.
            customizedCard.collapseSecondaryName();
            customizedCard.contrastContentColor();
            customizedCard.SetBackgroundResource(Resource.Drawable.homepage_card_border);
            customizedCard.setIcon(Resource.Drawable.customize_icon);
            customizedCard.ViewTag = AppUtils.MusclePair.Customized.ToString();
            customizedCard.Click += MusclePairClicked;

            selectionContainer.AddView(gripSynergyCard, layoutParam);
            selectionContainer.AddView(handBalanceCard, layoutParam);
            selectionContainer.AddView(coActivationCard, layoutParam);
            selectionContainer.AddView(customizedCard, layoutParam);
        }

        /// <summary>
        /// The cast assumes the sender is a SensorObjectView, which holds for the four cards
        /// subscribed in InitializeMusclePairView.
        /// </summary>
        private void MusclePairClicked(object sender, EventArgs e)
        {
            SensorObjectView card = (SensorObjectView)sender;
            string pairTag = card.ViewTag;

            //checks for the number of channels of EMG data
            int numOfEMGchannels = 0;
            // This counts the channels of the selected sensors rather than sensors: one sensor with
            // two BT channels makes 2, and no selected sensor makes 0.
            foreach(NorroVia.TrignoSensor.SensorItem i in NorroVia.TrignoGlobal.Singleton.Instance.SensorList.Where(s => s.IsSelected))
            {
                numOfEMGchannels += i.Sensor.BtChannels.Count;
            }
            
            // The warnings only inform, and the code goes on to raise the event whatever the
            // count. With exactly 2 channels, for example two one-channel sensors, no toast
            // appears, and the Customized card never gets a warning.
            if(numOfEMGchannels < 2)
            {
                if (!pairTag.Equals(AppUtils.MusclePair.Customized.ToString()))
                {
                    Toast.MakeText(mActivity, "Warning: Less than 2 EMG channels detected - Exactly 2 EMG channels are needed to generate summary report", ToastLength.Short).Show();
                }
            }
            else
            {
                if(numOfEMGchannels > 2)
                {
                    if (!pairTag.Equals(AppUtils.MusclePair.Customized.ToString()))
                    {
                        Toast.MakeText(mActivity, "Warning: More than 2 EMG channels detected - Exactly 2 EMG channels are needed to generate summary report", ToastLength.Short).Show();
                    }
                }
            }

           
            

            // The pair is chosen by string comparison on the card tag; a tag that matches none of
            // the four names raises no event.
            if (pairTag.Equals(AppUtils.MusclePair.GripSynergy.ToString()))
            {
                // Each pair passes two full names followed by their two acronyms in the same
                // muscle order; here FlexorDigitorumSuperficialis comes first and
                // FlexorCarpiRadialis second. A muscle missing from a dictionary would throw
                // KeyNotFoundException.
                string supFullName = (string)musclesFullNameDict[ForearmMuscles.Anterior.FlexorDigitorumSuperficialis];
                string pronFullName = (string)musclesFullNameDict[ForearmMuscles.Anterior.FlexorCarpiRadialis];

                string supAcr = (string)musclesAcrDict[ForearmMuscles.Anterior.FlexorDigitorumSuperficialis];
                string pronAcr = (string)musclesAcrDict[ForearmMuscles.Anterior.FlexorCarpiRadialis];

                ShowMuslePlacementScreen?.Invoke(sender, new MusclePairEventArgs(AppUtils.MusclePair.GripSynergy, supFullName, pronFullName, supAcr,pronAcr));
            }
            else if (pairTag.Equals(AppUtils.MusclePair.HandBalance.ToString()))
            {
                // Here the Posterior muscle ExtensorDigitiMinimi is passed first and the Anterior
                // PalmarisLongus second.
                string dorFullName = (string)musclesFullNameDict[ForearmMuscles.Posterior.ExtensorDigitiMinimi];
                string volFullName = (string)musclesFullNameDict[ForearmMuscles.Anterior.PalmarisLongus];

                string dorAcr = (string)musclesAcrDict[ForearmMuscles.Posterior.ExtensorDigitiMinimi];
                string volAcr = (string)musclesAcrDict[ForearmMuscles.Anterior.PalmarisLongus];

                ShowMuslePlacementScreen?.Invoke(sender, new MusclePairEventArgs(AppUtils.MusclePair.HandBalance, dorFullName, volFullName, dorAcr, volAcr));
            }
            else if (pairTag.Equals(AppUtils.MusclePair.CoActivation.ToString()))
            {
                // The Posterior ExtensorCarpiRadialisLongus comes first and the Anterior
                // FlexorCarpiRadialis second, for both the names and the acronyms.
                string ecrFullName = (string)musclesFullNameDict[ForearmMuscles.Posterior.ExtensorCarpiRadialisLongus];
                string fcrFullName = (string)musclesFullNameDict[ForearmMuscles.Anterior.FlexorCarpiRadialis];

                string ecrAcr = (string)musclesAcrDict[ForearmMuscles.Posterior.ExtensorCarpiRadialisLongus];
                string fcrAcr = (string)musclesAcrDict[ForearmMuscles.Anterior.FlexorCarpiRadialis];

                ShowMuslePlacementScreen?.Invoke(sender, new MusclePairEventArgs(AppUtils.MusclePair.CoActivation, ecrFullName, fcrFullName,ecrAcr,fcrAcr));
            }
            else if (pairTag.Equals(AppUtils.MusclePair.Customized.ToString()))
            {
                // The customized pair has no fixed muscles, so null is passed for both names
                // through the three-argument constructor, which takes no acronyms.
                ShowMuslePlacementScreen?.Invoke(sender, new MusclePairEventArgs(AppUtils.MusclePair.Customized, null, null));
            }
        }

        public void InvalidateFragment(DelsysAPI.Transforms.TransformData[] data)
        {
        }

        public void SelfCheck()
        {
        }

        public void UpdateDynamometerData(double data)
        {
        }
    }
}
