/*
 * Links an input sensor and source channel to an optional trigger setup; unset values stay
 * Guid.Empty or null.
 */
using System;
using System.Diagnostics;

namespace VelleRel.TrignoTrigger
{
    public class TriggerListItem
    {
        public Guid InputSensorID { get; set; } = Guid.Empty;

        public int SourceChannelIndex { get; set; }

        /// <summary>
        /// Hides the backing field in the debugger so only the property shows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TransformChannelTypes? _inputChannelType = null;
        public TransformChannelTypes? InputChannelType
        {
            get => _inputChannelType;
            set => _inputChannelType = value;
        }

        public TrignoTriggerInfo TrignoTriggerInfo { get; set; } = null;
        public string SensorType { get; set; } = null;
    }
}
