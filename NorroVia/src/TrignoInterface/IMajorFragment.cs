using System;
using DelsysAPI.Transforms;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Syncfusion.XlsIO;
using Android.OS;
using Syncfusion.XlsIO.Implementation;
using NorroVia.TrignoEvent;
using NorroVia.TrignoSensor;


using VelleRel;
using DelsysAPI.Pipelines;
using DelsysAPI.Collections;
using Application = Android.App.Application;
using DelsysAPI.ExportTypes;
using Android.Support.Design.Internal;
using Android.Util;
using Android.Views;

namespace NorroVia.TrignoInterface
{
    /// <summary>
    /// Contract for the switchable main screens that show live sensor and grip-meter readings.
    /// </summary>
    public interface IMajorFragment
    {
        /// <summary>
        /// Trial counter kept by each fragment; nothing here limits its range, so implementers must
        /// keep it valid.
        /// </summary>
        int CurrentTrialNumber { get; set; }

        /// <summary>
        /// Called when a fragment is requested to be swtiched.
        /// </summary>
        event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        /// <summary>
        /// Called when a fragment is requested to be shown.
        /// </summary>
        event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        /// <summary>
        /// Called when a fragment is requested to be hidden.
        /// </summary>
        event EventHandler<OnHideFragmentEventArgs> HideFragment;

        /// <summary>
        /// Called with each new batch of transformed sensor data, so keep it cheap enough to keep
        /// up with the data rate.
        /// </summary>
        void InvalidateFragment(TransformData[] data); // Refresh the fragment with new data.

        /// <summary>
        /// Takes one grip-meter reading at a time, separate from the sensor data batches.
        /// </summary>
        void UpdateDynamometerData(double data);

        /// <summary>
        /// The fragment checks its own state; what it checks is left to each implementer.
        /// </summary>
        void SelfCheck();

        /// <summary>
        /// Returns the fragment identifier.
        /// </summary>
        string MajorFragmentTag { get; }



    }
}
