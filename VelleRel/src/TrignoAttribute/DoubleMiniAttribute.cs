/*
 * Field-only attribute that carries no values; only its presence matters.
 */
using System;


namespace VelleRel.TrignoAttribute
{
    [AttributeUsageAttribute(AttributeTargets.Field)]
    public class DoubleMiniAttribute : Attribute
    {
        public DoubleMiniAttribute()
        {
        }
    }
}
