// Replacement of the Swift Shadows plug-in's ExposedDictionary: a Dictionary built with a comparer.
using System.Collections.Generic;

namespace LostPolygon.SwiftShadows.Internal
{
    public class ExposedDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public ExposedDictionary(IEqualityComparer<TKey> comparer) : base(comparer) { }
    }
}
