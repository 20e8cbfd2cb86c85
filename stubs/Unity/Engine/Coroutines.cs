/*
 * Stands in for Coroutine, WaitForSeconds and AsyncOperation: yield null waits a frame,
 * WaitForSeconds simulated time, a Coroutine its end, an AsyncOperation isDone; IEnumerators nest.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private int resumeFrame;
        private double resumeTime;
        private Coroutine waitCoroutine;
        private AsyncOperation waitOperation;
        private readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool ReadyToResume()
        {
            return Time.frameCount >= resumeFrame && Time.timeD >= resumeTime &&
                   (waitCoroutine == null || waitCoroutine.done) &&
                   (waitOperation == null || waitOperation.isDone);
        }

        internal void Step()
        {
            waitCoroutine = null;
            waitOperation = null;
            resumeTime = 0;
            resumeFrame = 0;
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    moved = false;
                    stack.Clear();
                }
                if (done)
                {
                    return;
                }
                if (!moved)
                {
                    if (stack.Count > 0)
                    {
                        stack.Pop();
                    }
                    if (stack.Count == 0)
                    {
                        Finish();
                        return;
                    }
                    continue;
                }
                var current = top.Current;
                var nested = current as IEnumerator;
                if (nested != null)
                {
                    stack.Push(nested);
                    continue;
                }
                var other = current as Coroutine;
                if (other != null)
                {
                    if (other.done)
                    {
                        continue;
                    }
                    waitCoroutine = other;
                    other.waiters.Add(this);
                    return;
                }
                var seconds = current as WaitForSeconds;
                if (seconds != null)
                {
                    resumeTime = Time.timeD + seconds.seconds;
                    return;
                }
                var operation = current as AsyncOperation;
                if (operation != null)
                {
                    waitOperation = operation;
                    return;
                }
                // Any value not handled above, null included, waits exactly one frame here. Unity
                // gives other yield instructions, such as WaitForEndOfFrame, their own timing.
                resumeFrame = Time.frameCount + 1;
                return;
            }
        }

        private void Finish()
        {
            done = true;
            PlayerLoop.coroutines.Remove(this);
            foreach (var waiter in waiters.ToArray())
            {
                if (!waiter.done && waiter.waitCoroutine == this)
                {
                    waiter.Step();
                }
            }
            waiters.Clear();
        }
    }
}
