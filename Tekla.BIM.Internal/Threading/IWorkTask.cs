/*
 * Handle to queued work: cancel it before it starts, or wait for completion.
 */
namespace Tekla.BIM.Internal.Threading
{
    public interface IWorkTask
    {
        bool Cancel();

        bool WaitOne();

        bool WaitOne(int millisecondsTimeout);

        bool WaitOne(int millisecondsTimeout, bool exitContext);
    }
}
