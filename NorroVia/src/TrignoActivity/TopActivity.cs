/*
 * Defines an abstract Android activity base that holds shared run state and the event plumbing for
 * tasks, recordings, scanning, the drawer and component connections. Subclasses implement starting
 * and stopping tasks and recordings, building the output configuration and refreshing the sensor
 * list. They call the protected On... methods to raise the matching public events to subscribers.
 * IsTaskRunning and IsRecordRunning are plain settable flags combined by IsGoHomePageAllowed, so
 * whatever starts or stops work must keep them current for that check to hold.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using DelsysAPI.Sensors;
using NorroVia.TrignoEvent;
using NorroVia.TrignoInterface;
using NorroVia.TrignoSensor;
using Plugin.BLE.Abstractions.EventArgs;

using DelsysAPI.Transforms;
using DelsysAPI.Configurations;
using DelsysAPI.Pipelines;
using DelsysAPI.AnalogDevices;
using DelsysAPI.Events;
using static NorroVia.TrignoLayout.SensorType;
using static Android.Resource;
using static NorroVia.TrignoSensor.TrignoChannelTypes;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Android.Bluetooth;
using NorroVia.TrignoLayout;
using Android.Support.V4.View;
using Android.Views.InputMethods;
using DelsysAPI.Scripting.Lua;
using DelsysAPI.Collections;
using System.Drawing;
using Android.Support.V4.Util;
using Android.Support.Design.Widget;
using static Android.Widget.Toolbar;
using Android.Support.V4.Widget;
using Android.Graphics;
using static Android.Widget.AdapterView;
using DelsysAPI.ExportTypes;
using DelsysAPI;
using Android.Support.V4.Graphics.Drawable;
using Android.Locations;
using VelleRel;
using Android.Util;
using NorroVia.Util;

namespace NorroVia.TrignoActivity
{
    [Android.App.Activity(Label = "TopActivity")]
    public abstract class TopActivity : AppCompatActivity, ITaskEventHandler
    {
        /// <summary>
        /// Keyed by Guid and never assigned in this class, so it stays null until a subclass or
        /// caller fills it.
        /// </summary>
        public Dictionary<Guid, TrignoChannel> mOuputChannelDict;
        /// <summary>
        /// Each subclass supplies its own answer, and nothing in this class reads it.
        /// </summary>
        public abstract bool IsChangeSettingAllowed { get; }

        /// <summary>
        /// Only stored here; no member of this class reads or changes it.
        /// </summary>
        public bool IsDrawerOpenFlag { get; set; } = false;

        /// <summary>
        /// TaskStart and TaskComplete also satisfy ITaskEventHandler. C# lets only the declaring
        /// class invoke an event, so subclasses raise all of these through the protected On...
        /// methods below.
        /// </summary>
        public event EventHandler<TaskStartEventArgs> TaskStart;
        public event EventHandler<TaskCompleteEventArgs> TaskComplete;
        public event EventHandler<RecordStartEventArgs> RecordDataStart;
        public event EventHandler<RecordStopEventArgs> RecordDataStop;
        public event EventHandler<EventArgs> StartScan;
        public event EventHandler<OnSensorScanCompleteEventArgs> ScanComplete;
        public event EventHandler<ComponentLostEventArgs> ComponentLost;
        public event EventHandler<DeviceEventArgs> ThirdPartyComponentLost;
        public event EventHandler<DeviceEventArgs> ThirdPartyComponentConnected;
        public event EventHandler<OnDrawerCloseEventArgs> DrawerClose;
        public event EventHandler<EventArgs> RequiredNumberOfSamplesReached;

        /// <summary>
        /// Nothing in this class sets these flags, so code that starts or stops work has to set
        /// them through the public setters.
        /// </summary>
        public bool IsTaskRunning { get; set; } = false;
        public bool IsRecordRunning { set; get; } = false;

        /// <summary>
        /// True only when both flags are false. For example, with IsTaskRunning false and
        /// IsRecordRunning true it returns false. It is virtual, so a subclass can add its own
        /// conditions.
        /// </summary>
        public virtual bool IsGoHomePageAllowed { get { return !IsTaskRunning && !IsRecordRunning; } }


        /// <summary>
        /// Each raise helper uses ?. so it does nothing when there are no subscribers. Handlers run
        /// synchronously on the caller's thread, with this activity as the sender. An override that
        /// skips the base call stops the event from firing.
        /// </summary>
        protected virtual void OnRecordDataStart(RecordStartEventArgs e)
        {
            RecordDataStart?.Invoke(this, e);
        }
        protected virtual void OnRecordDataStop(RecordStopEventArgs e)
        {
            RecordDataStop?.Invoke(this, e);
        }
        protected virtual void OnTaskStart(TaskStartEventArgs e)
        {
            TaskStart?.Invoke(this, e);
        }
        protected virtual void OnTaskComplete(TaskCompleteEventArgs e)
        {
            TaskComplete?.Invoke(this, e);
        }
        protected virtual void OnStartScanning(EventArgs e)
        {
            StartScan?.Invoke(this, e);
        }
        protected virtual void OnSensorScanComplete(OnSensorScanCompleteEventArgs e)
        {
            ScanComplete?.Invoke(this, e);
        }
        protected virtual void OnComponentLost(ComponentLostEventArgs e)
        {
            ComponentLost?.Invoke(this, e);
        }
        protected virtual void OnThirdPartyComponentConnected(DeviceEventArgs e)
        {
            ThirdPartyComponentConnected?.Invoke(this, e);
        }
        protected virtual void OnThirdPartyComponentLost(DeviceEventArgs e)
        {
            ThirdPartyComponentLost?.Invoke(this, e);
        }
        protected virtual void OnRequiredSamplesReached(EventArgs e)
        {
            RequiredNumberOfSamplesReached?.Invoke(this, e);
        }
        protected virtual void OnDrawerClose(OnDrawerCloseEventArgs e)
        {
            DrawerClose?.Invoke(this, e);
        }

        /// <summary>
        /// Returns void, so unlike StopTask, callers cannot await the start.
        /// </summary>
        public abstract void StartTask(); // Send command to start task.

        /// <summary>
        /// Returns a Task so callers can await the stop before they act on its outcome.
        /// </summary>
        public abstract Task StopTask(); // Send command to stop task.

        public abstract void StartRecord();

        public abstract void StopRecord();

        public abstract DelsysAPI.Configurations.OutputConfig GenerateTransforms();

        public abstract void UpdateSensorList();

    }
}
