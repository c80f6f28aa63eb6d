/*
 * Wraps the enter and exit methods of each ReaderWriterLockSlim mode in a SymmetricAction,
 * returned as IDisposable for use in a using block.
 */
namespace Tekla.BIM.Internal.Threading
{
    using System;
    using System.Threading;

    public static class ReaderWriterLockSlimExtensions
    {
        public static IDisposable UseReadLock(this ReaderWriterLockSlim lockSlim)
        {
            return new SymmetricAction(lockSlim.EnterReadLock, lockSlim.ExitReadLock);
        }

        public static IDisposable UseUpgradeableReadLock(this ReaderWriterLockSlim lockSlim)
        {
            // Only one thread at a time can hold upgradeable read mode.
            return new SymmetricAction(lockSlim.EnterUpgradeableReadLock, lockSlim.ExitUpgradeableReadLock);
        }

        public static IDisposable UseWriteLock(this ReaderWriterLockSlim lockSlim)
        {
            return new SymmetricAction(lockSlim.EnterWriteLock, lockSlim.ExitWriteLock);
        }
    }
}
