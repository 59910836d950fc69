/*
 * Serializable enum choosing between OnOffCycle and OnSetCycle summary kinds.
 */
using System;


namespace VelleRel.TrignoTrigger
{
    [Serializable]
    public enum CyclicSummaryType
    {
        OnOffCycle,
        OnSetCycle,
    }
}
