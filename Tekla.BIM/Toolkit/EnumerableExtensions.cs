using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Tekla.BIM.Toolkit
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each item in enumeration order.
        /// </summary>
        [DebuggerStepThrough]
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }
    }
}
