/*
 * Runs queued tasks one at a time on the pump thread until stopped.
 */
namespace Tekla.BIM.Internal.Threading
{
    using System.Threading;

    internal class TaskPump
    {
        private readonly ThreadSynchronizationContext context;
        private volatile bool stop;

        public TaskPump(ThreadSynchronizationContext context)
        {
            this.context = context;
        }

        public void Start()
        {
            this.stop = false;
            // Code on the pump thread that captures the current context then posts back to this
            // queue.
            SynchronizationContext.SetSynchronizationContext(this.context);
            while (!this.stop)
            {
                this.context.TaskQueue.ExecuteNext();
            }
        }

        public void Stop()
        {
            // Only sets the flag; a pump blocked waiting for work stays blocked until a task or a
            // release arrives.
            this.stop = true;
        }
    }
}
