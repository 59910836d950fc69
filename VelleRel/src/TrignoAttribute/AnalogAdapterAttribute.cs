/*
 * Marker attribute with no data, usable on fields and nothing else.
 */
using System;


namespace VelleRel.TrignoAttribute
{
    [AttributeUsageAttribute(AttributeTargets.Field)]
    public class AnalogAdapterAttribute : Attribute
    {
        public AnalogAdapterAttribute()
        {
        }
    }
}
