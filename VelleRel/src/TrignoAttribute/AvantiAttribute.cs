/*
 * Empty marker attribute, applicable to fields only, with no members.
 */
using System;


namespace VelleRel.TrignoAttribute
{
    [AttributeUsageAttribute(AttributeTargets.Field)]
    public class AvantiAttribute : Attribute
    {
        public AvantiAttribute()
        {
        }
    }
}
