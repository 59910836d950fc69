/*
 * Shows the home page with three buttons and passes their presses, and its own visibility changes,
 * on as events for the hosting activity to act on. OnAttach keeps the host as a TopActivity, and
 * OnCreateView inflates the layout and wires the buttons. Each click raises either SwitchFragment,
 * carrying this fragment's tag and a target mode tag, or ShowCustomizedScreen. The fragment
 * switches nothing itself; that is left to whoever subscribes.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using NorroVia.TrignoActivity;
using NorroVia.TrignoEvent;
using NorroVia.TrignoGlobal;
using NorroVia.TrignoInterface;
using NorroVia.Util;

namespace NorroVia.TrignoFragment
{
    public class HomepageFragment : Fragment, IMajorFragment
    {
        TopActivity mActivity;
        string PACKAGE_NAME;
        public int CurrentTrialNumber { get; set; }
        Button mbarplotButton;
        Button munstructuredButton;
        Button mcustomizedButton;
        ImageButton mtestbutton;
        public Activ5BleCallback active5callback;

        public string MajorFragmentTag => Tag;

        public event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        public event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public event EventHandler<OnHideFragmentEventArgs> HideFragment;
        public event EventHandler ShowCustomizedScreen;
        /// <summary>
        /// The cast requires the host to be a TopActivity; any other Context throws
        /// InvalidCastException here, before any view is built.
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

        /// <summary>
        /// Buttons are looked up and subscribed on the freshly inflated view each time, so the
        /// handlers are attached to the buttons currently shown.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_home_page, container, false);
            mbarplotButton = view.FindViewById<Button>(Resource.Id.barplot_button);
            munstructuredButton = view.FindViewById<Button>(Resource.Id.unstructured_button);
            mcustomizedButton = view.FindViewById<Button>(Resource.Id.custom_button);
            mbarplotButton.Click += MbarplotButton_Click;
            munstructuredButton.Click += MunstructuredButton_Click; ;
            mcustomizedButton.Click += McustomizedButton_Click;
            
            return view;
        }

        /// <summary>
        /// Forwards the button's own sender and arguments, unlike the switch events, which carry
        /// this fragment's tag.
        /// </summary>
        private void McustomizedButton_Click(object sender, EventArgs e)
        {
            ShowCustomizedScreen?.Invoke(sender, e);
        }

        /// <summary>
        /// Hidden and shown map to HideFragment and ShowFragment, each carrying this fragment so
        /// listeners can tell which one changed; with no subscriber the ?. makes this a no-op.
        /// </summary>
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

        public void InvalidateFragment(DelsysAPI.Transforms.TransformData[] data)
        {
        }

        public void SelfCheck()
        {
        }

        /// <summary>
        /// The first argument is this fragment's Tag and the second is the target FragmentTag
        /// value; the unstructured button below differs only in the target tag.
        /// </summary>
        private void MbarplotButton_Click(object sender, EventArgs e)
        {
            SwitchFragment?.Invoke(this, new TrignoEvent.OnSwitchFragmentEventArgs(Tag, FragmentTag.BarPlotModeTag));
          
        }

        private void MunstructuredButton_Click(object sender, EventArgs e)
        {
            SwitchFragment?.Invoke(this, new TrignoEvent.OnSwitchFragmentEventArgs(Tag, FragmentTag.UnstructuredBarPlotModeTag));
            
        }

        public void UpdateDynamometerData(double data)
        {
           
        }

        public void ShowPicker()
        {
        }
    }
}
