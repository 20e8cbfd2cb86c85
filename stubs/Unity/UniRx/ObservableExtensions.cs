/*
 * Stands in for UniRx's ObservableExtensions: Subscribe, with or without onNext; an error
 * is thrown again.
 */
using System;
using System.Runtime.ExceptionServices;

namespace UniRx
{
    public static class ObservableExtensions
    {
        static readonly Action<Exception> Throw = e => ExceptionDispatchInfo.Capture(e).Throw();

        public static IDisposable Subscribe<T>(this IObservable<T> source)
        {
            return source.Subscribe(_ => { });
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new AnonymousObserver<T>(onNext, Throw, () => { }));
        }
    }
}
