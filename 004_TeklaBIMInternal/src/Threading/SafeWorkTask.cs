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

        internal override void Execute()
        {
            try
            {
                base.Execute();
            }
            catch (Exception e)
            {
                // Swallowing here keeps the pump thread alive after a failing callback, and
                // completion is still signalled by the base class.
                this.Exception = e;
            }
        }
    }
}
