/*
 * Stands in for UniRx's UnityUIComponentExtensions: a Button's clicks as a stream of Unit, one
 * onClick listener per subscription, removed when the subscription is disposed.
 */
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return new AnonymousObservable<Unit>(observer =>
            {
                UnityAction listener = () => observer.OnNext(Unit.Default);
                button.onClick.AddListener(listener);
                return new Disposable(() => button.onClick.RemoveListener(listener));
            });
        }
    }
}
