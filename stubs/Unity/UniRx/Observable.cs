/*
 * Stands in for UniRx's Observable: Timer, TimerFrame, NextFrame (on PlayerLoop.Update),
 * WhenAll and Select.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        // Slack for float time.
        const double Epsilon = 1e-4;

        // One 0 on the first tick at least dueTime after subscribing.
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return new AnonymousObservable<long>(observer =>
            {
                float start = Time.time;
                return MainLoop.Schedule(() =>
                {
                    if ((double)Time.time - start + Epsilon < dueTime.TotalSeconds)
                    {
                        return false;
                    }
                    observer.OnNext(0L);
                    observer.OnCompleted();
                    return true;
                });
            });
        }

        // One 0 on the dueTimeFrameCount-th frame after subscribing.
        public static IObservable<long> TimerFrame(int dueTimeFrameCount)
        {
            return new AnonymousObservable<long>(observer =>
            {
                // The frame subscribed in keeps the Time.time of subscription; each later frame's
                // tick counts once.
                float start = Time.time;
                int frames = 0;
                return MainLoop.Schedule(() =>
                {
                    if (Time.time > start)
                    {
                        frames++;
                    }
                    if (frames < dueTimeFrameCount)
                    {
                        return false;
                    }
                    observer.OnNext(0L);
                    observer.OnCompleted();
                    return true;
                });
            });
        }

        public static IObservable<Unit> NextFrame()
        {
            return TimerFrame(1).Select(_ => Unit.Default);
        }

        // One Unit once every source has completed.
        public static IObservable<Unit> WhenAll(this IEnumerable<IObservable<Unit>> sources)
        {
            return new AnonymousObservable<Unit>(observer =>
            {
                var list = sources.ToList();
                var subscriptions = new List<IDisposable>();
                int remaining = list.Count;
                bool stopped = false;
                if (remaining == 0)
                {
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                    return Disposable.Empty;
                }
                foreach (var source in list)
                {
                    subscriptions.Add(source.Subscribe(new AnonymousObserver<Unit>(
                        _ => { },
                        e =>
                        {
                            if (stopped)
                            {
                                return;
                            }
                            stopped = true;
                            observer.OnError(e);
                        },
                        () =>
                        {
                            if (stopped || --remaining > 0)
                            {
                                return;
                            }
                            stopped = true;
                            observer.OnNext(Unit.Default);
                            observer.OnCompleted();
                        })));
                }
                return new Disposable(() =>
                {
                    stopped = true;
                    subscriptions.ForEach(subscription => subscription.Dispose());
                });
            });
        }

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector)
        {
            // A throwing selector throws out of OnNext here, unlike UniRx's Select, which catches
            // it and passes it to OnError.
            return new AnonymousObservable<TResult>(observer => source.Subscribe(new AnonymousObserver<T>(
                value => observer.OnNext(selector(value)),
                observer.OnError,
                observer.OnCompleted)));
        }
    }

    // Stand-in only.
    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;

        internal AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe)
        {
            this.subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return subscribe(observer);
        }
    }

    // Stand-in only: takes nothing after its ending.
    internal sealed class AnonymousObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        readonly Action<Exception> onError;
        readonly Action onCompleted;
        bool stopped;

        internal AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public void OnNext(T value)
        {
            if (!stopped)
            {
                onNext(value);
            }
        }

        public void OnError(Exception error)
        {
            if (stopped)
            {
                return;
            }
            stopped = true;
            onError(error);
        }

        public void OnCompleted()
        {
            if (stopped)
            {
                return;
            }
            stopped = true;
            onCompleted();
        }
    }

    // Stand-in only: steps run each PlayerLoop.Update until done or disposed.
    internal static class MainLoop
    {
        sealed class Work
        {
            internal Func<bool> step;
            internal bool done;
        }

        static readonly List<Work> works = new List<Work>();
        static bool hooked;

        internal static IDisposable Schedule(Func<bool> step)
        {
            if (!hooked)
            {
                hooked = true;
                PlayerLoop.Update += Update;
                PlayerLoop.Resetting += works.Clear;
            }
            var work = new Work { step = step };
            works.Add(work);
            return new Disposable(() => work.done = true);
        }

        static void Update()
        {
            // Work scheduled during this pass starts on the next tick.
            foreach (var work in works.ToArray())
            {
                if (work.done)
                {
                    continue;
                }
                // A step that throws is logged and dropped, as Unity logs an error in a callback,
                // and the other work runs on.
                work.done = true;
                try
                {
                    work.done = work.step();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            works.RemoveAll(work => work.done);
        }
    }
}
