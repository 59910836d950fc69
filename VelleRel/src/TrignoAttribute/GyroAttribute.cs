/*
 * Empty attribute limited to fields, serving only as a marker.
 */
using System;

namespace VelleRel.TrignoAttribute
{
    [AttributeUsageAttribute(AttributeTargets.Field)]
    public class GyroAttribute : Attribute
    {
        public GyroAttribute()
        {
        }
    }
}
