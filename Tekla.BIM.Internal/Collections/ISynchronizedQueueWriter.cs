/*
 * Producer view of a blocking queue, adding items for readers to take.
 */
namespace Tekla.BIM.Internal.Collections
{
    using System;

    public interface ISynchronizedQueueWriter<in T> : IDisposable
    {
        void Enqueue(T data);
    }
}
