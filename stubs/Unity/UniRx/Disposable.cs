/*
 * Stand-in only (UniRx keeps its own disposables): runs an action on the first Dispose.
 */
using System;

namespace UniRx
{
    internal sealed class Disposable : IDisposable
    {
        internal static readonly IDisposable Empty = new Disposable(null);

        Action dispose;

        internal Disposable(Action dispose)
        {
            this.dispose = dispose;
        }

        public void Dispose()
        {
            var action = dispose;
            dispose = null;
            if (action != null)
            {
                action();
            }
        }
    }
}
