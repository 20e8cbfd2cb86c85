/*
 * Stand-in only (no SDK counterpart): lets the SDK stand-ins answer on the next frame of the
 * player loop, as a device SDK answers some time after the call that asked. Answers still pending
 * when the scene is torn down (PlayerLoop.Reset) are dropped.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class SdkNextFrame
    {
        private static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
        private static bool subscribed;
        private static bool resetHooked;

        public static void Run(Action action)
        {
            if (!resetHooked)
            {
                resetHooked = true;
                PlayerLoop.Resetting += OnResetting;
            }
            if (!subscribed)
            {
                subscribed = true;
                PlayerLoop.Update += OnUpdate;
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
                subscribed = false;
                PlayerLoop.Update -= OnUpdate;
            }
            foreach (var p in due)
            {
                p.Value();
            }
        }

        private static void OnResetting()
        {
            pending.Clear();
            subscribed = false;
            PlayerLoop.Update -= OnUpdate;
        }
    }
}
