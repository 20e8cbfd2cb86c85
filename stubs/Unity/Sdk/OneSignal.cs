/*
 * Stands in for the OneSignal push SDK (namespace OneSignalPush) that PushServiceManager starts.
 * No notifications exist here: each call is printed, and no notification is ever opened.
 */
using System;
using UnityEngine;

namespace OneSignalPush
{
    public class OSNotificationOpenedResult
    {
    }

    public static class OneSignal
    {
        public enum LOG_LEVEL
        {
            NONE,
            DEBUG
        }

        public static Builder StartInit(string appId)
        {
            StandInLog.Write("push", "StartInit " + appId);
            return new Builder();
        }

        public static void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel)
        {
            StandInLog.Write("push", "SetLogLevel " + logLevel + " " + visualLevel);
        }

        public class Builder
        {
            internal Builder()
            {
            }

            public Builder HandleNotificationOpened(Action<OSNotificationOpenedResult> handler)
            {
                return this;
            }

            public void EndInit()
            {
                StandInLog.Write("push", "EndInit");
            }
        }
    }
}
