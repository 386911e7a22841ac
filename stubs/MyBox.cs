// Stand-in for the MyBox inspector asset: a serializable array wrapper, and an attribute that only the
// inspector reads.
using System;

namespace MyBox
{
    public class CollectionWrapper<T>
    {
        public T[] Value;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ConditionalFieldAttribute : Attribute
    {
        public ConditionalFieldAttribute(string fieldToCheck, bool inverse = false, params object[] compareValues)
        {
        }
    }
}
