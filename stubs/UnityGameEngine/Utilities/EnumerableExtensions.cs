// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using System.Collections.Generic;

namespace UnityGameEngine.Utilities
{
    public static class EnumerableExtensions
    {
        /// <summary>True when no element matches.</summary>
        public static bool None<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            foreach (T item in source)
            {
                if (predicate(item))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
