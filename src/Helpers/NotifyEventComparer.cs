/*
 * Treats two property-change args as equal when they name the same property, so repeats of one
 * notification can be merged in hash-based collections. A null name hashes to 0. The shared
 * Instance serves every caller.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Prinebex.Features.Helpers
{
    public sealed class NotifyEventComparer : IEqualityComparer<PropertyChangedEventArgs>
    {
        public static readonly NotifyEventComparer Instance = new NotifyEventComparer();

        bool IEqualityComparer<PropertyChangedEventArgs>.Equals(PropertyChangedEventArgs x, PropertyChangedEventArgs y)
        {
            return x.PropertyName == y.PropertyName;
        }

        int IEqualityComparer<PropertyChangedEventArgs>.GetHashCode(PropertyChangedEventArgs obj)
        {
            return obj.PropertyName == null ? 0 : obj.PropertyName.GetHashCode();
        }
    }
}
