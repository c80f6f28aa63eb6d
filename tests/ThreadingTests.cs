/*
 * Tests the blocking queue, the single-thread synchronization context and the lock-scope helpers.
 * Waits are bounded, so a regression times out instead of hanging. The context tests cover three
 * setups: a pump thread started by the constructor, no pump where the caller drains TaskQueue, and
 * an STA pump thread.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Tekla.BIM.Internal.Collections;
using Tekla.BIM.Internal.Threading;
using Xunit;

namespace Tekla.Tests
{
    public class ThreadingTests
    {
        [Fact]
        public void DequeueBlocksUntilEnqueueAndReleaseWakesReaders()
        {
            var queue = new SynchronizedQueue<string>();
            var reader = Task.Run(() => queue.Dequeue());
            // The 100 ms timeout shows Dequeue blocks while the queue is empty.
            Assert.False(reader.Wait(100));
            queue.Enqueue("first");
            Assert.Equal("first", reader.Result);

            var blocked = Task.Run(() => queue.Dequeue());
            Assert.False(blocked.Wait(100));
            // Release wakes the blocked reader, which gets null instead of an item.
            queue.Release();
            Assert.True(blocked.Wait(5000));
            Assert.Null(blocked.Result);

            queue.Enqueue("left");
            Assert.Equal("left", queue.Dequeue());
            // After Release, queued items are still handed out, but an empty queue returns null at
            // once instead of blocking.
            Assert.Null(queue.Dequeue());
        }

        [Fact]
        public void SendRunsOnThePumpThreadAndRethrows()
        {
            var context = new ThreadSynchronizationContext(true);
            int pumpThread = 0;
            // Send is synchronous, so pumpThread is set by the time it returns, and the value
            // comes from a thread other than the test's.
            context.Send(_ => pumpThread = Thread.CurrentThread.ManagedThreadId, null);
            Assert.NotEqual(0, pumpThread);
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, pumpThread);

            // The exception thrown on the pump thread surfaces from Send with its message intact.
            var error = Assert.Throws<InvalidOperationException>(() => context.Send(_ => { throw new InvalidOperationException("boom"); }, null));
            Assert.Equal("boom", error.Message);

            var posted = new ManualResetEvent(false);
            context.Post(state => ((ManualResetEvent)state).Set(), posted);
            Assert.True(posted.WaitOne(5000));

            context.Dispose();
        }

        [Fact]
        public void ContextWithoutPumpRunsWorkWhenTheCallerDrainsTheQueue()
        {
            var context = new ThreadSynchronizationContext(false);
            int runs = 0;
            // Without a pump, Post only queues the work, and nothing runs until ExecuteNext is
            // called.
            context.Post(_ => runs++, null);
            Assert.True(context.TaskQueue.HasWork);
            Assert.Equal(0, runs);

            context.TaskQueue.ExecuteNext();
            Assert.Equal(1, runs);
            Assert.False(context.TaskQueue.HasWork);
        }

        [Fact]
        public void DisposeEndsThePumpAndCancelsQueuedWork()
        {
            var context = new ThreadSynchronizationContext(ApartmentState.STA);
            Thread pumpThread = null;
            var gate = new ManualResetEvent(false);
            context.Send(_ => pumpThread = Thread.CurrentThread, null);
            Assert.Equal(ApartmentState.STA, pumpThread.GetApartmentState());

            var started = new ManualResetEvent(false);
            // This item blocks on gate, which keeps the pump busy so the next Send has to wait in
            // the queue.
            context.Post(_ => { started.Set(); gate.WaitOne(); }, null);
            Assert.True(started.WaitOne(5000));
            var waiting = Task.Run(() => context.Send(_ => { }, null));
            // The test waits until that Send is actually queued before it disposes.
            Assert.True(SpinWait.SpinUntil(() => context.TaskQueue.HasWork, 5000));
            context.Dispose();
            // Dispose releases the waiting Send even though its work never ran.
            Assert.True(waiting.Wait(5000));
            // Opening the gate lets the busy item finish, and then the pump thread can exit.
            gate.Set();
            Assert.True(pumpThread.Join(5000));

            // A pump with no pending work must also end its thread on Dispose.
            var idle = new ThreadSynchronizationContext(true);
            idle.Send(_ => pumpThread = Thread.CurrentThread, null);
            idle.Dispose();
            Assert.True(pumpThread.Join(5000));
        }

        [Fact]
        public void LockScopesHoldTheLockUntilDisposed()
        {
            var rw = new ReaderWriterLockSlim();
            // Each Use method takes the lock and returns a scope that releases it when disposed,
            // so nesting the write scope inside the upgradeable one frees them in reverse order.
            using (rw.UseReadLock())
            {
                Assert.True(rw.IsReadLockHeld);
            }

            Assert.False(rw.IsReadLockHeld);
            using (rw.UseUpgradeableReadLock())
            {
                Assert.True(rw.IsUpgradeableReadLockHeld);
                using (rw.UseWriteLock())
                {
                    Assert.True(rw.IsWriteLockHeld);
                }

                Assert.False(rw.IsWriteLockHeld);
            }

            Assert.False(rw.IsUpgradeableReadLockHeld);
        }
    }
}
