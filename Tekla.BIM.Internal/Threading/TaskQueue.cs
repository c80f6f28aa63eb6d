/*
 * FIFO of work tasks: Push adds one, ExecuteNext blocks for the next and runs it, and Dispose
 * cancels what is left.
 */
namespace Tekla.BIM.Internal.Threading
{
    using System;
    using Tekla.BIM.Internal.Collections;

    public sealed class TaskQueue : IDisposable
    {
        private readonly SynchronizedQueue<WorkTask> queue;

        internal TaskQueue()
        {
            this.queue = new SynchronizedQueue<WorkTask>();
        }

        public bool HasWork
        {
            get { return this.queue.Count != 0; }
        }

        public void Dispose()
        {
            // Releasing first makes Dequeue return at once, so the drain loop cannot block;
            // cancelling each leftover task wakes its waiters.
            this.queue.Release();
            while (this.queue.Count > 0)
            {
                var task = this.queue.Dequeue();
                if (task != null)
                {
                    task.Cancel();
                }
            }
        }

        public void ExecuteNext()
        {
            var task = this.queue.Dequeue();
            // After release an empty queue gives null, and ExecuteNext returns without work.
            if (task != null)
            {
                task.Execute();
            }
        }

        internal void Push(WorkTask task)
        {
            this.queue.Enqueue(task);
        }
    }
}
