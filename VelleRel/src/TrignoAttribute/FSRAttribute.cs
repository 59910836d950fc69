/*
 * Marker attribute for fields; it stores nothing beyond its presence.
 */
using System;


namespace VelleRel.TrignoAttribute
{
    [AttributeUsageAttribute(AttributeTargets.Field)]
    public class FSRAttribute : Attribute
    {
        public FSRAttribute()
        {
        }
    }
}
