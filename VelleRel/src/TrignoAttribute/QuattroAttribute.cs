/*
 * Marker attribute that holds no data and applies only to fields.
 */
using System;

namespace VelleRel.TrignoAttribute
{
    [AttributeUsageAttribute(AttributeTargets.Field)]
    public class QuattroAttribute : Attribute
    {
        public QuattroAttribute()
        {
        }
    }
}
