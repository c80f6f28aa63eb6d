/*
 * Extension methods that add items to or remove items from any ICollection<T>, either
 * unconditionally or only when no equal item is present yet. The range variants call AddIfNew once
 * per item, so each check also sees items added earlier in the same call.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Tekla.BIM.Collections
{
    public static class Collection
    {
        [DebuggerStepThrough]
        public static bool AddIfNew<T>(this ICollection<T> collection, T item)
        {
            // Equality here is T's own Equals through the default comparer.
            return collection.AddIfNew(item, EqualityComparer<T>.Default);
        }

        [DebuggerStepThrough]
        public static bool AddIfNew<T>(this ICollection<T> collection, T item, IEqualityComparer<T> equalityComparer)
        {
            // Returns false without touching the collection when an equal item exists; true means
            // the item was added.
            if (collection.Contains(item, equalityComparer))
            {
                return false;
            }

            collection.Add(item);

            return true;
        }

        [DebuggerStepThrough]
        public static void AddRangeIfNew<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.AddIfNew(item);
            }
        }

        [DebuggerStepThrough]
        public static void AddRangeIfNew<T>(this ICollection<T> collection, IEnumerable<T> items, IEqualityComparer<T> equalityComparer)
        {
            foreach (var item in items)
            {
                // Duplicates inside items are dropped too: from {1} with items {1, 2, 2}, only the
                // first 2 is added, leaving {1, 2}.
                collection.AddIfNew(item, equalityComparer);
            }
        }

        [DebuggerStepThrough]
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }

        [DebuggerStepThrough]
        public static void AddRange<TTarget, TSource>(this ICollection<TTarget> collection, IEnumerable<TSource> items, System.Func<TSource, TTarget> convertor)
        {
            foreach (var item in items)
            {
                // The convertor runs once per item, and its result is added without any duplicate
                // check.
                collection.Add(convertor(item));
            }
        }

        [DebuggerStepThrough]
        public static void RemoveRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                // The bool from Remove is ignored, so an item not found causes no error here.
                collection.Remove(item);
            }
        }
    }
}
