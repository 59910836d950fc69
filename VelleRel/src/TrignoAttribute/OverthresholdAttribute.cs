/*
 * Field-only marker with no data; TrignoTriggerType tags two of its threshold members with it.
 */
using System;


namespace VelleRel.TrignoAttribute
{
    [AttributeUsageAttribute(AttributeTargets.Field)]
    public class OverthresholdAttribute : Attribute
    {
        public OverthresholdAttribute()
        {
        }
    }
}
