using System.Collections;
using System.Collections.Generic;

namespace Tekla.BIM.Collections
{
    /// <summary>
    /// Enumerates the items of several sequences one after another. Each sequence is read only when
    /// the enumeration reaches it, so it may still change after the enumerator is taken.
    /// </summary>
    public sealed class MultiCollectionEnumerable<T> : IEnumerable<T>
    {
        private readonly IEnumerable<IEnumerable<T>> collections;

        public MultiCollectionEnumerable(IEnumerable<IEnumerable<T>> collections)
        {
            this.collections = collections;
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (var collection in this.collections)
            {
                foreach (var item in collection)
                {
                    yield return item;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
