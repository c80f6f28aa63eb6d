/*
 * SynchronizationContext that queues Send and Post callbacks into its own TaskQueue. With a pump,
 * a dedicated thread started in the constructor runs them in order; without one, other code must
 * call TaskQueue.ExecuteNext.
 */
namespace Tekla.BIM.Internal.Threading
{
    using System;
    using System.Threading;

    public class ThreadSynchronizationContext : SynchronizationContext, IDisposable
    {
        private readonly TaskQueue taskQueue;

        private readonly TaskPump pump;

        public ThreadSynchronizationContext(bool createTaskPump)
            : this(createTaskPump, ApartmentState.Unknown)
        {
        }

        public ThreadSynchronizationContext(ApartmentState apartmentState)
            : this(true, apartmentState)
        {
        }

        private ThreadSynchronizationContext(bool createTaskPump, ApartmentState apartmentState)
        {
            this.taskQueue = new TaskQueue();
            if (createTaskPump)
            {
                this.pump = new TaskPump(this);
                var pumpThread = new Thread(this.pump.Start) { Priority = ThreadPriority.AboveNormal };
                // Unknown, which the bool constructor passes, becomes STA.
                pumpThread.SetApartmentState(apartmentState == ApartmentState.Unknown ? ApartmentState.STA : apartmentState);
                pumpThread.Start();
            }
        }

        public TaskQueue TaskQueue
        {
            get { return this.taskQueue; }
        }

        public void Dispose()
        {
            if (this.pump != null)
            {
                // Stopping sets the flag, and disposing the queue releases a pump waiting on it
                // and cancels the work still queued, so waiting Send callers return.
                this.pump.Stop();
                this.taskQueue.Dispose();
            }
        }

        /// <summary>
        /// Must not be called on the pump thread, which would wait for a task only that thread can
        /// run.
        /// </summary>
        public override void Send(SendOrPostCallback callback, object state)
        {
            var task = new SafeWorkTask(callback, state);
            this.taskQueue.Push(task);

            // Blocks until the callback has finished or the task was cancelled by Dispose; a
            // cancelled task carries no exception, so Send then returns normally.
            task.WaitOne();

            if (task.Exception != null)
            {
                throw task.Exception;
            }
        }

        /// <summary>
        /// Returns at once; the callback's outcome is not reported back.
        /// </summary>
        public override void Post(SendOrPostCallback callback, object state)
        {
            var task = new WorkTask(callback, state);
            this.taskQueue.Push(task);
        }
    }
}
