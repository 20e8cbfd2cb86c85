/*
 * Stands in for UniRx's DisposableExtensions.AddTo: ties a subscription to a GameObject, disposing
 * it when the object is destroyed (at once if it already is).
 */
using System;
using UnityEngine;

namespace UniRx
{
    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null)
            {
                disposable.Dispose();
                return disposable;
            }
            gameObject.DestroyedInternal += () => disposable.Dispose();
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            if (gameObjectComponent == null)
            {
                disposable.Dispose();
                return disposable;
            }
            return disposable.AddTo(gameObjectComponent.gameObject);
        }
    }
}
