/*
 * Stands in for DOTween's Tween, Tweener and Sequence, playing on simulated Time.time ticked
 * from PlayerLoop.Update. A tween whose target is destroyed stops without callbacks;
 * PlayerLoop.Resetting drops every tween.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        // Slack for float time: a tween counts as complete this close to its end.
        const double Epsilon = 1e-4;

        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal object id;
        internal bool killed;
        internal bool inSequence;
        internal bool started;

        bool atEnd;
        readonly float createdTime = Time.time;

        internal double FullDuration
        {
            get { return loops < 0 ? double.PositiveInfinity : (double)duration * loops; }
        }

        protected abstract void Startup();

        protected abstract void Apply(float position);

        internal abstract bool TargetDestroyed();

        // The first call takes the start values; reaching the end calls OnComplete once.
        internal void Goto(double time)
        {
            if (!started)
            {
                started = true;
                Startup();
            }

            if (duration <= 0f || time + Epsilon >= FullDuration)
            {
                Apply(duration);
                if (!atEnd)
                {
                    atEnd = true;
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                }
                return;
            }

            atEnd = false;
            Apply((float)(time % duration));
        }

        internal void Tick()
        {
            if (killed)
            {
                return;
            }

            if (TargetDestroyed())
            {
                killed = true;
                return;
            }

            double time = (double)Time.time - createdTime - delay;
            if (time < 0)
            {
                return;
            }

            Goto(time);
            if (atEnd)
            {
                killed = true;
            }
        }

        internal void KillTween(bool complete)
        {
            if (killed)
            {
                return;
            }

            if (complete)
            {
                Goto(double.PositiveInfinity);
            }
            killed = true;
        }
    }

    public sealed class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Action startup;
        readonly Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        protected override void Startup()
        {
            startup();
        }

        protected override void Apply(float position)
        {
            apply(duration > 0f ? EaseCurve.Evaluate(ease, position / duration) : 1f);
        }

        internal override bool TargetDestroyed()
        {
            return target == null;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();
        readonly List<float> starts = new List<float>();
        float lastStart;

        internal Sequence()
        {
        }

        internal void Insert(float at, Tween tween)
        {
            tween.inSequence = true;
            tweens.Add(tween);
            starts.Add(at + tween.delay);
            lastStart = at;
            duration = Math.Max(duration, (float)(at + tween.delay + tween.FullDuration));
        }

        internal float LastStart
        {
            get { return lastStart; }
        }

        protected override void Startup()
        {
        }

        /// <summary>
        /// The sequence's own ease is never applied, since positions pass straight to the inner
        /// tweens; in DOTween, SetEase on a Sequence eases its whole timeline.
        /// </summary>
        protected override void Apply(float position)
        {
            for (int i = 0; i < tweens.Count; i++)
            {
                double local = position - starts[i];
                if (local < 0 && !tweens[i].started)
                {
                    continue;
                }
                tweens[i].Goto(Math.Max(local, 0));
            }
        }

        internal override bool TargetDestroyed()
        {
            foreach (var tween in tweens)
            {
                if (tween.TargetDestroyed())
                {
                    return true;
                }
            }
            return false;
        }
    }

    internal static class EaseCurve
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutQuad:
                    return 1f - (1f - t) * (1f - t);
                case Ease.OutCubic:
                    return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.OutCirc:
                    return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                default:
                    return t;
            }
        }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                PlayerLoop.Update += Update;
                PlayerLoop.Resetting += tweens.Clear;
            }
            tweens.Add(tween);
            return tween;
        }

        // Kills every playing tween with this id; returns how many.
        internal static int Kill(object id, bool complete)
        {
            int count = 0;
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.killed && !tween.inSequence && Equals(tween.id, id))
                {
                    tween.KillTween(complete);
                    count++;
                }
            }
            return count;
        }

        static void Update()
        {
            // Tweens made by a callback during this pass wait for the next frame.
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.inSequence)
                {
                    // As with a failing tween in Unity, the error is logged, the tween is killed
                    // and the others play on.
                    try
                    {
                        tween.Tick();
                    }
                    catch (Exception e)
                    {
                        tween.killed = true;
                        Debug.LogException(e);
                    }
                }
            }
            tweens.RemoveAll(tween => tween.killed || tween.inSequence);
        }
    }
}
