/*
 * Stands in for the analytics service that GAWrapper hands its hits to (screens, events,
 * exceptions). Nothing is sent: each hit is printed.
 */
using UnityEngine;

namespace Analytics
{
    public static class AnalyticsSink
    {
        public static void LogScreen(string screen)
        {
            StandInLog.Write("analytics", "screen " + screen);
        }

        public static void LogEvent(string category, string action, string label, long value)
        {
            StandInLog.Write("analytics", "event " + category + " / " + action + " / " + label + " / " + value);
        }

        public static void LogException(string description, bool fatal)
        {
            StandInLog.Write("analytics", "exception" + (fatal ? " (fatal) " : " ") + description);
        }
    }
}
