namespace Tekla.BIM.Internal.Threading
{
    using System;

    /// <summary>
    /// Runs the enter action when made and the exit action when disposed.
    /// </summary>
    internal sealed class SymmetricAction : IDisposable
    {
        private readonly Action exit;

        public SymmetricAction(Action enter, Action exit)
        {
            this.exit = exit;
            enter();
        }

        public void Dispose()
        {
            this.exit();
        }
    }
}
