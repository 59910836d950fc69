using System;
using DelsysAPI.Events;
using Plugin.BLE.Abstractions.EventArgs;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.OS;
using static Android.Resource;


using NorroVia.TrignoSensor;
using DelsysAPI.Sensors;

using Android.App;
using Android.Views.InputMethods;
using DelsysAPI.Scripting.Lua;

namespace NorroVia.TrignoInterface
{
    /// <summary>
    /// Lets a fragment subscribe to task lifecycle events without depending on the concrete
    /// activity. TopActivity implements it.
    /// </summary>
    internal interface ITaskEventHandler
    {
        /// <summary>
        /// Called when a specific task is started.
        /// </summary>
        event EventHandler<NorroVia.TrignoEvent.TaskStartEventArgs> TaskStart;

        /// <summary>
        /// Called when a specific task is completed.
        /// </summary>
        event EventHandler<NorroVia.TrignoEvent.TaskCompleteEventArgs> TaskComplete;


        
    }
}
