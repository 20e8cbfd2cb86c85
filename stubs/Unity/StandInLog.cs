/*
 * Stand-in only (no Unity counterpart): where the engine and SDK stand-ins print what a device
 * would show or send. Each line is written to the console and kept, so that tests can read it.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class StandInLog
    {
        public static readonly List<string> Lines = new List<string>();

        public static bool Quiet { get; set; }

        public static void Write(string channel, string text)
        {
            var line = "[" + channel + "] " + text;
            lock (Lines)
            {
                Lines.Add(line);
            }
            if (!Quiet)
            {
                Console.WriteLine(line);
            }
        }
    }
}
