/*
 * Shows a dialog for pre-trial settings and writes them into the global singleton: the number of
 * trials, the run time, the subject ID and the subject age. The trial count comes from five preset
 * buttons and a typed field that share one handler, and setFocus moves the highlight between
 * buttons and remembers the highlighted one in trialBtnUnfocus. Save combines the minutes and
 * seconds fields into seconds, stores the subject fields, and warns when the selected sensors do
 * not add up to exactly two Bluetooth channels. Only with a positive run time does it store that
 * time, raise SaveButtonClicked, mark the settings configured and close. Cancel raises its event,
 * marks the settings not configured and closes.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using NorroVia.TrignoGlobal;
using NorroVia.TrignoSensor;
using NorroVia.Util;

namespace NorroVia.TrignoLayout
{
    public class PreTrialSettings : DialogFragment
    {
        private Activity mActivity;

        static string PACKAGE_NAME;
        
        EditText trialNumber;
        Button oneButton;
        Button twoButton;
        Button threeButton;
        Button fourButton;
        /// <summary>
        /// The trial button that currently has the highlight; setFocus resets it when another one
        /// is chosen.
        /// </summary>
        Button  trialBtnUnfocus;
        Button positionBtnUnfocus;
        Button cancelButton;
        EditText minutesEditText;
        EditText secondsEditText;
        Button saveButton;
        /// <summary>
        /// hours is not assigned in this class, so it stays 0 in the run time sum.
        /// </summary>
        int hours;
        int minutes;
        int seconds;
        int runtime;
        Button fiveButton;
        EditText subjectIDEditText;
        EditText ageEditText;

        public event EventHandler SaveButtonClicked;
        public event EventHandler CancelButtonClicked;

        public PreTrialSettings() {
        }

        public PreTrialSettings(Activity context) {
            mActivity = context;
            PACKAGE_NAME = mActivity.PackageName;
        }
      
        #region --UI setup--
        public override void OnAttach(Context context) {
            base.OnAttach(context);
            // A dialog recreated through the constructor without arguments gets its activity here.
            mActivity = (Activity)context;
        }

        public override void OnCreate(Bundle savedInstanceState){
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {

            View view = inflater.Inflate(Resource.Layout.pre_trial_settings_popup, container, false);
            // The dialog is at least 40% of the display width, e.g. 480 on a width of 1200.
            view.SetMinimumWidth((int)(TrignoGlobal.Singleton.Instance.DisplayWidth * 0.4));
            trialNumber = view.FindViewById<EditText>(Resource.Id.pretrial_trigno_numoftrials);
            // The typed field and the preset buttons all use UpdateTrialNumber, which tells them
            // apart by the sender's type.
            trialNumber.TextChanged += UpdateTrialNumber;

            oneButton = view.FindViewById<Button>(Resource.Id.pretrial_trigno_onebutton);
            // The tags are the trial counts the buttons stand for, and they are what
            // UpdateTrialNumber compares.
            oneButton.Tag = "1";

            twoButton = view.FindViewById<Button>(Resource.Id.pretrial_trigno_twobutton);
            twoButton.Tag = "2";

            threeButton = view.FindViewById<Button>(Resource.Id.pretrial_trigno_threebutton);
            threeButton.Tag = "3";

            fourButton = view.FindViewById<Button>(Resource.Id.pretrial_trigno_fourbutton);
            fourButton.Tag = "4";

            fiveButton = view.FindViewById<Button>(Resource.Id.pretrial_trigno_fivebutton);
            fiveButton.Tag = "5";

            oneButton.Click += UpdateTrialNumber;
            twoButton.Click += UpdateTrialNumber;
            threeButton.Click += UpdateTrialNumber;
            fourButton.Click += UpdateTrialNumber;
            fiveButton.Click += UpdateTrialNumber;

            minutesEditText = view.FindViewById<EditText>(Resource.Id.pretrial_trigno_minutesedittext);
            minutesEditText.Tag = "minutes";

            secondsEditText = view.FindViewById<EditText>(Resource.Id.pretrial_trigno_secondsedittext);
            secondsEditText.Tag = "seconds";

            minutesEditText.TextChanged += UpdateTime;
            secondsEditText.TextChanged += UpdateTime;

            subjectIDEditText = view.FindViewById<EditText>(Resource.Id.pretrial_trigno_subjectIDedittext);
            ageEditText = view.FindViewById<EditText>(Resource.Id.pretrial_trigno_ageedittext);
           
            cancelButton = view.FindViewById<Button>(Resource.Id.pretrial_trigno_cancelbutton);
            saveButton = view.FindViewById<Button>(Resource.Id.pretrial_trigno_savebutton);

            cancelButton.Click += CancelButton_Click;
            saveButton.Click += SaveButton_Click;

            // UpdateUI runs after the TextChanged handlers are attached, so filling in the time
            // fields raises them.
            UpdateUI();
            // Keeps the soft keyboard hidden when the dialog opens.
            Dialog.Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
            return view;
        }

        /// <summary>
        /// Update pre-trial settings layout using app value
        /// </summary>
       private void UpdateUI()
        {
            
            // The dialog always opens with the four-trials button highlighted and recorded as the
            // current trial button, whatever NumberofTrials holds.
            fourButton.SetBackgroundColor(Color.ParseColor("#591204"));
            trialBtnUnfocus = fourButton;

            // The stored run time is split for display; 135 seconds shows as 2 and 15. Whole hours
            // count as minutes, so 5400 seconds shows as 90 and 0.
            TimeSpan answer = TimeSpan.FromSeconds(TrignoGlobal.Singleton.Instance.PipelineRunTime);
            minutesEditText.Text = ((int)answer.TotalMinutes).ToString();
            secondsEditText.Text = answer.Seconds.ToString();
        }

        /// <summary>
        /// Save pre-trial settings
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {

            // check for null display
            try {
                // An empty, non-numeric or overflowing field throws and counts as 0.
                minutes = Convert.ToInt32(minutesEditText.Text);
            } catch {
                minutes = 0;
            }
            try {
                seconds = Convert.ToInt32(secondsEditText.Text);
            } catch {
                seconds = 0;
            }

           

            // E.g. 2 minutes and 15 seconds give 0*3600 + 120 + 15 = 135; fields at 0 and 0 give 0
            // and fail the check below.
            runtime = hours * 60 * 60 + minutes * 60 + seconds;
            // Subject ID and age are written before the run time check, so they stay stored even
            // when the save is refused.
            TrignoGlobal.Singleton.Instance.SubjectId = subjectIDEditText.Text;
            TrignoGlobal.Singleton.Instance.SubjectAge = ageEditText.Text;

            // Counts the Bluetooth channels of the selected sensors; anything but exactly 2 only
            // warns and does not stop the save.
            int totalEmg = 0;
            // Only sensors marked selected count; e.g. two selected sensors with one channel each
            // give 2 and no warning, while one with three channels gives 3 and the second warning.
            foreach(SensorItem temp in TrignoGlobal.Singleton.Instance.SensorList.Where(s => s.IsSelected)) {
                totalEmg += temp.Sensor.BtChannels.Count;
            }

            if (totalEmg < 2) {
                Toast.MakeText(mActivity, "Warning: Less than 2 EMG channels detected - Exactly 2 EMG channels are needed to generate summary report",ToastLength.Long).Show();
            } else if(totalEmg > 2) {
                Toast.MakeText(mActivity, "Warning: More than 2 EMG channels detected - Exactly 2 EMG channels are needed to generate summary report",ToastLength.Long).Show();
            }
            

            // if run time is 0 seconds then we show an error
            // otherwise we write data to the app settings
            if (runtime > 0)
            {
                TrignoGlobal.Singleton.Instance.PipelineRunTime = runtime;

                // Handlers run before IsPreTrialSettingConfigured is set, so they still see its
                // previous value.
                SaveButtonClicked?.Invoke(this, new EventArgs());
                TrignoGlobal.Singleton.Instance.IsPreTrialSettingConfigured = true;

                Dismiss();
            }
            else
            {
                // The dialog stays open so the time can be corrected.
                Toast.MakeText(mActivity, GetString(Resource.String.pre_trial_settings_error), ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Update trial number to app global variable
        /// </summary>
        private void UpdateTrialNumber(object sender, EventArgs e){
            Button submitButton;

            // [Note]: used try/catch block to prevent exception thrown while switching 
            // between number of trial layout (1/2/3/4)
            try {
                // When the sender is the EditText, this cast gives null and reading Tag throws
                // NullReferenceException, which sends control to the catch block that handles
                // typed input.
                submitButton = sender as Button;

                Java.Lang.Object tag = submitButton.Tag;

                if (tag.Equals("1")) {
                    TrignoGlobal.Singleton.Instance.NumberofTrials = 1;
                    // Setting this text raises the field's TextChanged, so the method runs again
                    // through the catch path with the same number before setFocus below.
                    trialNumber.Text = "1";
                    setFocus(trialBtnUnfocus, submitButton, true);
                } else if (tag.Equals("2")) {
                    TrignoGlobal.Singleton.Instance.NumberofTrials = 2;
                    trialNumber.Text = "2";
                    setFocus(trialBtnUnfocus, submitButton, true);
                } else if (tag.Equals("3")) {
                    TrignoGlobal.Singleton.Instance.NumberofTrials = 3;
                    trialNumber.Text = "3";
                    setFocus(trialBtnUnfocus, submitButton, true);
                } else if (tag.Equals("4")) {
                    TrignoGlobal.Singleton.Instance.NumberofTrials = 4;
                    trialNumber.Text = "4";
                    setFocus(trialBtnUnfocus, submitButton, true);
                } else {
                    // Any tag other than 1 to 4 means five; only fiveButton has tag "5".
                    TrignoGlobal.Singleton.Instance.NumberofTrials = 5;
                    trialNumber.Text = "5";
                    setFocus(trialBtnUnfocus, submitButton, true);
                }
            } catch (NullReferenceException) {
                // E.g. typing "0" stores 1, rewrites the field to "1", highlights the one button
                // and shows an error toast, while a field emptied by deleting changes nothing.
                EditText toSetTrialNumberEditText = sender as EditText;

                if (!toSetTrialNumberEditText.Text.Equals("")) {
                    if (toSetTrialNumberEditText.Text.Equals("0")) {
                        TrignoGlobal.Singleton.Instance.NumberofTrials = 1;
                        trialNumber.Text = "1";
                        setFocus(trialBtnUnfocus, oneButton, true);
                        Toast.MakeText(mActivity, GetString(Resource.String.pretrial_incorrecttrialnumber), ToastLength.Short).Show();
                    } else {
                        // Typed text that is no int (a lone minus sign, or too large) leaves the
                        // count as it was.
                        if (!int.TryParse(toSetTrialNumberEditText.Text, out int numOfTrials)) {
                            return;
                        }

                        // Any positive count is stored, also above 5; e.g. typing 12 stores 12.
                        TrignoGlobal.Singleton.Instance.NumberofTrials = numOfTrials;

                        // At 5 or more the highlighted button is greyed out, since no preset
                        // button matches; the lower bound cannot hold, since 0 was handled above
                        // and the field takes digits only.
                        if(numOfTrials <= 0 || numOfTrials >= 5) {
                            // This is also reached when the five button writes "5" into the field;
                            // the previous button is greyed here before setFocus in the button
                            // path replaces its background.
                            if(trialBtnUnfocus != null) {
                                trialBtnUnfocus.SetTextColor(Color.Rgb(49,50,51));
                                trialBtnUnfocus.Background.SetColorFilter(Color.Rgb(207,207,207),PorterDuff.Mode.Multiply);
                            }
                        }
                    }
                }
                
            }
        }


        private void UpdateTime(object sender, TextChangedEventArgs e){

            EditText inputEditText = sender as EditText;
            string name = inputEditText.Tag.ToString();

        }



        /// <summary>
        /// Update hand position
        /// </summary>
        private void UpdateHandPosition(object sender, EventArgs e) {

            Button submitButton = sender as Button;
            string positionName = submitButton.Tag.ToString();


            if (positionName.Equals(Enum.GetName(typeof(EvrorexHandPosition.Position), EvrorexHandPosition.Position.Left)))
            {
                TrignoGlobal.Singleton.Instance.IsAlternateHandPositionSelected = false;
                TrignoGlobal.Singleton.Instance.HandPosition = EvrorexHandPosition.Position.Left;
                setFocus(positionBtnUnfocus, submitButton, false);
            }
            else if(positionName.Equals(Enum.GetName(typeof(EvrorexHandPosition.Position), EvrorexHandPosition.Position.Right)))
            {
                TrignoGlobal.Singleton.Instance.IsAlternateHandPositionSelected = false;
                TrignoGlobal.Singleton.Instance.HandPosition = EvrorexHandPosition.Position.Right;
                setFocus(positionBtnUnfocus, submitButton, false);
            } else if (positionName.Equals(Enum.GetName(typeof(EvrorexHandPosition.Position), EvrorexHandPosition.Position.Alternate))) {
                // alternate position is the same as right position, but have different image (tester instruction)
                TrignoGlobal.Singleton.Instance.IsAlternateHandPositionSelected = true;
                TrignoGlobal.Singleton.Instance.HandPosition = EvrorexHandPosition.Position.Right;
                setFocus(positionBtnUnfocus, submitButton, false);
            }

        }

        /// <summary>
        /// Set button focus and unfocus
        /// </summary>
        private void setFocus(Button btnUnfocus, Button btnFocus, Boolean isTrialButton)
        {

            // The previous button gets the preset drawable back and the new one the highlight
            // color, and the new one is then remembered as the button to reset next time;
            // btnUnfocus is used without a null check, and for trial buttons UpdateUI sets it
            // before any click.
            btnUnfocus.SetBackgroundResource(Resource.Drawable.button_presets);
            btnFocus.SetBackgroundColor(Color.ParseColor("#591204"));

            if (isTrialButton) {
                trialBtnUnfocus = btnFocus;
            } else {
                positionBtnUnfocus = btnFocus;
            }

        }

        /// <summary>
        /// Close popup
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            Button submitButton = sender as Button;

            // Fades the button from 30% to full opacity over 1000 ms; Dismiss follows at once.
            Animation anmi = new AlphaAnimation(0.3f, 1.0f);
            anmi.Duration = 1000;
            submitButton.StartAnimation(anmi);

            CancelButtonClicked?.Invoke(this, new EventArgs());
            // Cancelling clears the configured flag even if an earlier save set it.
            TrignoGlobal.Singleton.Instance.IsPreTrialSettingConfigured = false;
            Dismiss();
        }

        #endregion
    }

}
