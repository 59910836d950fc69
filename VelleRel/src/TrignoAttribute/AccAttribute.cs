/*
 * Field-only marker attribute; it holds no data or behavior.
 */
using System;

namespace VelleRel.TrignoAttribute
{
    [AttributeUsageAttribute(AttributeTargets.Field)]
    public class AccAttribute : Attribute
    {
        public AccAttribute()
        {
        }
    }
}
