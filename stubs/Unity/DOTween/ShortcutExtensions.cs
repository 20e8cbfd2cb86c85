/*
 * Stands in for DOTween's shortcut extensions on Unity components (ShortcutExtensions and the UI
 * and audio modules): the DO... methods the game calls, each a tweener on that component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float from = 0f;
            // The end value is used as given here. DOTween's AudioSource DOFade first clamps it to
            // the range 0 to 1.
            return TweenManager.Add(new Tweener(target, duration,
                () => from = target.volume,
                f => target.volume = from + (endValue - from) * f));
        }

        // Tweens the alpha of the graphic's colour (Image, Text).
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0f;
            return TweenManager.Add(new Tweener(target, duration,
                () => from = target.color.a,
                f =>
                {
                    Color color = target.color;
                    color.a = from + (endValue - from) * f;
                    target.color = color;
                }));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = default(Vector3);
            return TweenManager.Add(new Tweener(target, duration,
                () => from = target.localScale,
                f => target.localScale = new Vector3(
                    from.x + (endValue - from.x) * f,
                    from.y + (endValue - from.y) * f,
                    from.z + (endValue - from.z) * f)));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return TweenManager.Add(new Tweener(target, duration,
                () => from = target.localPosition.y,
                f =>
                {
                    Vector3 position = target.localPosition;
                    position.y = from + (endValue - from) * f;
                    target.localPosition = position;
                }));
        }

        // vibrato half-swings dying away, far side scaled by elasticity; ends on the start scale.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 from = default(Vector3);
            var tweener = TweenManager.Add(new Tweener(target, duration,
                () => from = target.localScale,
                f =>
                {
                    float wave = f >= 1f ? 0f : (float)Math.Sin(f * Math.PI * Math.Max(vibrato, 1));
                    if (wave < 0f)
                    {
                        wave *= elasticity;
                    }
                    wave *= 1f - f;
                    target.localScale = new Vector3(
                        from.x + punch.x * wave,
                        from.y + punch.y * wave,
                        from.z + punch.z * wave);
                }));
            tweener.ease = Ease.Linear;
            return tweener;
        }
    }
}
