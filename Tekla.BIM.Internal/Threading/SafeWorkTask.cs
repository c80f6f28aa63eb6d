namespace Tekla.BIM.Internal.Threading
{
    using System;
    using System.Threading;

    /// <summary>
    /// Captures any exception from the callback so that Send can rethrow it on the waiting thread.
    /// </summary>
    internal class SafeWorkTask : WorkTask
    {
        public SafeWorkTask(SendOrPostCallback callback, object state)
            : base(callback, state)
        {
        }

        public Exception Exception { get; private set; }

        protected override void Invoke(SendOrPostCallback callback, object state)
        {
            try
            {
                base.Invoke(callback, state);
            }
            catch (Exception e)
            {
                // Swallowing here keeps the pump thread alive after a failing callback, and the
                // base class signals completion only after the exception is stored.
                this.Exception = e;
            }
        }
    }
}
