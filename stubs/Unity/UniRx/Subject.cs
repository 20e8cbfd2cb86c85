/*
 * Stands in for UniRx's Subject<T>: passes each OnNext to every current subscriber. After
 * OnCompleted or OnError it passes nothing more, and a later subscriber gets only that ending.
 */
using System;
using System.Collections.Generic;

namespace UniRx
{
    public sealed class Subject<T> : IObservable<T>, IObserver<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        bool completed;
        Exception error;

        public void OnNext(T value)
        {
            if (completed)
            {
                return;
            }
            foreach (var observer in observers.ToArray())
            {
                observer.OnNext(value);
            }
        }

        public void OnCompleted()
        {
            if (completed)
            {
                return;
            }
            completed = true;
            var current = observers.ToArray();
            observers.Clear();
            foreach (var observer in current)
            {
                observer.OnCompleted();
            }
        }

        /// <summary>
        /// Unlike UniRx's Subject, which throws ArgumentNullException on a null error, this stub
        /// takes it, and a later subscriber then gets OnCompleted instead.
        /// </summary>
        public void OnError(Exception error)
        {
            if (completed)
            {
                return;
            }
            completed = true;
            this.error = error;
            var current = observers.ToArray();
            observers.Clear();
            foreach (var observer in current)
            {
                observer.OnError(error);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (completed)
            {
                if (error != null)
                {
                    observer.OnError(error);
                }
                else
                {
                    observer.OnCompleted();
                }
                return Disposable.Empty;
            }
            observers.Add(observer);
            return new Disposable(() => observers.Remove(observer));
        }
    }
}
