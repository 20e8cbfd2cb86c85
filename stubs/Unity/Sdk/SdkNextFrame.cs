/*
 * Stand-in only: lets SDK stand-ins answer on the next frame; PlayerLoop.Reset drops pending
 * answers.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class SdkNextFrame
    {
        private static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
        private static bool subscribed;

        public static void Run(Action action)
        {
            if (!subscribed)
            {
                subscribed = true;
                PlayerLoop.Update += OnUpdate;
                PlayerLoop.Resetting += OnResetting;
            }
            pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }

        private static void OnUpdate()
        {
            // Only answers asked for in an earlier frame are due.
            var due = pending.FindAll(p => p.Key < Time.frameCount);
            pending.RemoveAll(p => p.Key < Time.frameCount);
            if (pending.Count == 0)
            {
                OnResetting();
            }
            foreach (var p in due)
            {
                p.Value();
            }
        }

        // Hooked with the Update handler and unhooked with it.
        private static void OnResetting()
        {
            pending.Clear();
            subscribed = false;
            PlayerLoop.Update -= OnUpdate;
            PlayerLoop.Resetting -= OnResetting;
        }
    }
}
