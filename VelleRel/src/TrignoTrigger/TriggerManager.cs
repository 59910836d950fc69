/*
 * Serializable trigger setup made of a nullable summary type and a list of templates, each pairing
 * a source channel index and type with a trigger channel index, type and trigger type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace VelleRel.TrignoTrigger
{
    /// <summary>
    /// Lets runtime serializers save the fields, private backing fields included.
    /// </summary>
    [Serializable]
    public class TriggerManager
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CyclicSummaryType? _summaryType = null;

        public CyclicSummaryType? SummaryType
        {
            get => _summaryType;
            set => _summaryType = value;
        }

        /// <summary>
        /// Public field, so callers can replace the list itself.
        /// </summary>
        public List<TriggerTemplate> TriggerMap;

        public TriggerManager()
        {
            // The map starts empty rather than null.
            TriggerMap = new List<TriggerTemplate>();
        }
    }

    /// <summary>
    /// Null in any of the nullable types means that choice has not been made.
    /// </summary>
    [Serializable]
    public class TriggerTemplate
    {
        public int SourceIndex { get; set; }

        public int TriggerIndex { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TrignoTriggerType? _triggerType = null;
        public TrignoTriggerType? TriggerType
        {
            get => _triggerType;
            set => _triggerType = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TransformChannelTypes? _sourceChannelType;
        public TransformChannelTypes? SourceChannelType
        {
            get => _sourceChannelType;
            set => _sourceChannelType = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TransformChannelTypes? _triggerChannelType;
        public TransformChannelTypes? TriggerChannelType
        {
            get => _triggerChannelType;
            set => _triggerChannelType = value;
        }
    }
}
