/*
 * Consumer view of a blocking queue: take items or release blocked readers.
 */
namespace Tekla.BIM.Internal.Collections
{
    using System;

    public interface ISynchronizedQueueReader<out T> : IDisposable
    {
        T Dequeue();

        void Release();
    }
}
