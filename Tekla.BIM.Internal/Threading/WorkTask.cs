/*
 * One-shot unit of work: a callback with its state, plus a manual-reset event that is set once the
 * task has run or been cancelled. Execute and Cancel both take stateSyncRoot, so whichever gets
 * the lock first decides the task's fate and the callback runs at most once.
 */
namespace Tekla.BIM.Internal.Threading
{
    using System.Threading;

    internal class WorkTask : IWorkTask
    {
        private readonly object callbackStateObject;
        private readonly SendOrPostCallback callback;
        private readonly ManualResetEvent completed;
        private readonly object stateSyncRoot;

        /// <summary>
        /// Set when execution starts and never cleared, so Cancel fails even after the callback has
        /// finished.
        /// </summary>
        private bool executing;
        private bool canceled;

        public WorkTask(SendOrPostCallback callback, object state)
        {
            this.completed = new ManualResetEvent(false);
            this.stateSyncRoot = new object();
            this.callback = callback;
            this.callbackStateObject = state;
        }

        public bool Canceled
        {
            get
            {
                lock (this.stateSyncRoot)
                {
                    return this.canceled;
                }
            }
        }

        public bool Cancel()
        {
            lock (this.stateSyncRoot)
            {
                if (this.executing)
                {
                    return false;
                }

                // Cancelling twice returns true both times; each call sets the already signalled
                // event again.
                this.canceled = true;
                this.completed.Set();
                return true;
            }
        }

        public bool WaitOne()
        {
            // Timeout.Infinite waits until the task has run or been cancelled; the timed overloads
            // return false if the time runs out first.
            return this.WaitOne(Timeout.Infinite);
        }

        public bool WaitOne(int millisecondsTimeout)
        {
            return this.WaitOne(millisecondsTimeout, false);
        }

        public bool WaitOne(int millisecondsTimeout, bool exitContext)
        {
            return this.completed.WaitOne(millisecondsTimeout, exitContext);
        }

        internal virtual void Execute()
        {
            lock (this.stateSyncRoot)
            {
                // WaitOne(0) tests the event without blocking.
                if (this.executing || this.canceled || this.completed.WaitOne(0))
                {
                    return;
                }

                this.executing = true;
            }

            try
            {
                this.Invoke(this.callback, this.callbackStateObject);
            }
            finally
            {
                // Set in finally so waiters are released even when the callback throws.
                this.completed.Set();
            }
        }

        /// <summary>
        /// Runs the callback before completion is signalled, so an override can record its outcome
        /// for the waiters.
        /// </summary>
        protected virtual void Invoke(SendOrPostCallback callback, object state)
        {
            callback.Invoke(state);
        }
    }
}
