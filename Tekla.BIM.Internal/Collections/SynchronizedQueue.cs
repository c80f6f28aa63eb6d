/*
 * Blocking FIFO queue shared between producer and consumer threads, with every access to the inner
 * queue made under one lock. Enqueue wakes one waiting reader. Dequeue waits until an item exists
 * or Release has been called, and after release readers never block again.
 */
namespace Tekla.BIM.Internal.Collections
{
    using System.Collections.Generic;
    using System.Threading;

    public sealed class SynchronizedQueue<T> : ISynchronizedQueueReader<T>, ISynchronizedQueueWriter<T>
    {
        private readonly Queue<T> queue;

        private readonly object queueSyncRoot;

        /// <summary>
        /// Set once by Release and never cleared.
        /// </summary>
        private volatile bool readerReleased;

        public SynchronizedQueue()
        {
            this.queue = new Queue<T>();
            this.queueSyncRoot = new object();
        }

        public int Count
        {
            get { lock (this.queueSyncRoot) return this.queue.Count; }
        }

        public void Enqueue(T data)
        {
            lock (this.queueSyncRoot)
            {
                this.queue.Enqueue(data);
                Monitor.Pulse(this.queueSyncRoot);
            }
        }

        public T Dequeue()
        {
            lock (this.queueSyncRoot)
            {
                // The condition is rechecked after every wake rather than assumed true.
                while (!this.readerReleased && this.queue.Count == 0)
                {
                    Monitor.Wait(this.queueSyncRoot);
                }

                // After release, items still queued are handed out in order; an empty queue then
                // yields default(T), e.g. null for reference types.
                return this.queue.Count > 0 ? this.queue.Dequeue() : default(T);
            }
        }

        public void Release()
        {
            lock (this.queueSyncRoot)
            {
                this.readerReleased = true;
                Monitor.PulseAll(this.queueSyncRoot);
            }
        }

        public void Dispose()
        {
            this.Release();
        }
    }
}
