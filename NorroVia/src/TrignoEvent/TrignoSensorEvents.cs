/*
 * Event argument types for sensor-side events: saving an alias for an entry at an index, record
 * start and stop signals with no data, and added or removed third-party components. The component
 * types extend Plugin.BLE's DeviceEventArgs, so they also inherit its device member.
 */
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.Exceptions;
using System;

namespace NorroVia.TrignoEvent
{
    public class OnIdentifySaveEventArgs : EventArgs
    {
        public String AliasName { get; private set; }
        /// <summary>
        /// Index of the entry the alias belongs to, given before the name in the constructor.
        /// </summary>
        public int Index { get; private set; }

        public OnIdentifySaveEventArgs(int index, String name) : base()
        {
            this.AliasName = name;
            this.Index = index;
        }

    }

    public class RecordStartEventArgs : EventArgs
    {
        public RecordStartEventArgs()
        {
        }
    }

    public class RecordStopEventArgs : EventArgs
    {
        public RecordStopEventArgs()
        {
        }
    }
    public class ThirdPartyComponentAddedEventArgs : DeviceEventArgs
    {
        /// <summary>
        /// A public field the constructor never sets, so it stays null unless the raiser assigns it
        /// after creating the args.
        /// </summary>
        public IDevice component;
        public ThirdPartyComponentAddedEventArgs()
        {
        }
    }
    public class ThirdPartyComponentRemovedEventArgs : DeviceEventArgs
    {
        public ThirdPartyComponentRemovedEventArgs()
        {
        }
    }
}
