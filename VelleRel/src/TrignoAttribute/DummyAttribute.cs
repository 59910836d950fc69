/*
 * Attribute with no state, restricted to fields, serving purely as a tag.
 */
using System;


namespace VelleRel.TrignoAttribute
{
    [AttributeUsageAttribute(AttributeTargets.Field)]
    public class DummyAttribute : Attribute
    {
        public DummyAttribute()
        {
        }
    }
}
