/*
 * Field-only attribute without members, meaningful solely by being present.
 */
using System;


namespace VelleRel.TrignoAttribute
{
    [AttributeUsageAttribute(AttributeTargets.Field)]
    public class RmsAttribute : Attribute
    {
        public RmsAttribute()
        {
        }
    }
}
