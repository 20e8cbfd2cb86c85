/*
 * Stands in for UniRx's DisposableExtensions.AddTo: ties a subscription to a component's
 * GameObject, disposing it when the object is destroyed (at once if it already is).
 */
using System;
using UnityEngine;

namespace UniRx
{
    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            if (gameObjectComponent == null)
            {
                disposable.Dispose();
                return disposable;
            }
            gameObjectComponent.gameObject.DestroyedInternal += () => disposable.Dispose();
            return disposable;
        }
    }
}
