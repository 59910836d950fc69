/*
 * Settings for one trigger: the sensor and channel type that drive it, the trigger type and index,
 * a threshold and a minimum window.
 */
using System;
using System.Diagnostics;

namespace VelleRel.TrignoTrigger
{
    public class TrignoTriggerInfo
    {
        /// <summary>
        /// Guid.Empty marks that no sensor has been chosen.
        /// </summary>
        public Guid TriggerSensorID { get; set; } = Guid.Empty;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TransformChannelTypes? _triggerChannelType = null;
        public TransformChannelTypes? TriggerChannelType
        {
            get => _triggerChannelType;
            set => _triggerChannelType = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TrignoTriggerType? _triggerType = null;
        public TrignoTriggerType? TriggerType
        {
            get => _triggerType;
            set => _triggerType = value;
        }

        public int TriggerIndex { get; set; }

        /// <summary>
        /// Threshold defaults to 0 and MinWindowInSec to half a second.
        /// </summary>
        public float Threshold { get; set; } = 0.0f;

        public float MinWindowInSec { get; set; } = 0.5f;

        public string SensorType { get; set; } = null;

    }
}
