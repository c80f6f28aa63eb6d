using System.Collections.Generic;
using System.Diagnostics;

namespace Tekla.BIM.Collections
{
    public static class EnumerationExtensions
    {
        /// <summary>
        /// Moves to the next item and gives it; at the end gives default and false.
        /// </summary>
        [DebuggerStepThrough]
        public static bool MoveNext<T>(this IEnumerator<T> enumerator, out T current)
        {
            bool moved = enumerator.MoveNext();
            current = moved ? enumerator.Current : default(T);
            return moved;
        }

        /// <summary>
        /// Determines whether the sequence has an item and gives the first one.
        /// </summary>
        [DebuggerStepThrough]
        public static bool Any<T>(this IEnumerable<T> items, out T first)
        {
            using (var enumerator = items.GetEnumerator())
            {
                return enumerator.MoveNext(out first);
            }
        }
    }
}
