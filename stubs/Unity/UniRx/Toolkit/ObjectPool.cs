/*
 * Stands in for UniRx.Toolkit.ObjectPool<T>: Rent activates, Return deactivates and keeps.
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

        /// <summary>
        /// UniRx's Return throws ArgumentNullException on null; here a null instance fails with
        /// NullReferenceException when its gameObject is read.
        /// </summary>
        public void Return(T instance)
        {
            instance.gameObject.SetActive(false);
            pool.Enqueue(instance);
        }

        // Creates threshold instances a frame until the pool holds preloadCount, then one Unit.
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
