/*
 * Serializable trigger kinds, each with a Description text for display. Overthreshold and
 * ImpactFilterOverthreshold also carry the OverthresholdAttribute marker, but
 * InclinationOverthreshold does not.
 */
using System;
using System.ComponentModel;
using VelleRel.TrignoAttribute;

namespace VelleRel.TrignoTrigger
{
    [Serializable]
    public enum TrignoTriggerType
    {
        [Description("Raw")]
        Raw,
        [OverthresholdAttribute]
        [Description("Threshold")]
        Overthreshold,
        [Description("ButterworthLPF")]
        ButterworthLPF,
        [Description("Inclination")]
        InclinationFilter,
        [Description("Inclination Threshold")]
        InclinationOverthreshold,
        [OverthresholdAttribute]
        [Description("Impact Threshold")]
        ImpactFilterOverthreshold,
        [Description("Impact")]
        ImpactFilter,
    }
}
