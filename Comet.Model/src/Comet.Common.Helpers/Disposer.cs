namespace Comet.Common.Helpers
{
    /// <summary>
    /// Runs the given action on the target once, when disposed.
    /// </summary>
    public sealed class Disposer<T> : IDisposable
    {
        private Action<T> dispose;
        private readonly T target;

        public Disposer(Action<T> dispose, T target)
        {
            this.dispose = dispose;
            this.target = target;
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref dispose, null)?.Invoke(target);
        }
    }
}
