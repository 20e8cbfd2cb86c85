/*
 * Stands in for UniRx.Toolkit.ObjectPool<T>: keeps returned instances for reuse. Rent hands out a
 * kept instance (or a new one from CreateInstance) and activates its object; Return deactivates it
 * and keeps it, once however often it is returned; PreloadAsync fills the pool a few per frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx.Toolkit
{
    public abstract class ObjectPool<T> where T : Component
    {
        readonly Queue<T> pool = new Queue<T>();

        protected abstract T CreateInstance();

        public T Rent()
        {
            var instance = pool.Count > 0 ? pool.Dequeue() : CreateInstance();
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Return(T instance)
        {
            instance.gameObject.SetActive(false);
            if (!pool.Contains(instance))
            {
                pool.Enqueue(instance);
            }
        }

        /// <summary>
        /// Once subscribed to, creates threshold instances on each frame tick until the pool holds
        /// preloadCount, then sends one Unit and completes.
        /// </summary>
        public IObservable<Unit> PreloadAsync(int preloadCount, int threshold)
        {
            return new AnonymousObservable<Unit>(observer => MainLoop.Schedule(() =>
            {
                for (int i = 0; i < threshold && pool.Count < preloadCount; i++)
                {
                    Return(CreateInstance());
                }
                if (pool.Count < preloadCount)
                {
                    return false;
                }
                observer.OnNext(Unit.Default);
                observer.OnCompleted();
                return true;
            }));
        }
    }
}
