/*
 * Stands in for the AppsFlyer install-tracking SDK that TrackingInitializer sets up. Nothing is
 * tracked or sent: each call is printed.
 */
using UnityEngine;

public static class AppsFlyer
{
    public static void setIsDebug(bool isDebug)
    {
        StandInLog.Write("tracking", "setIsDebug " + isDebug);
    }

    public static void init(string devKey)
    {
        StandInLog.Write("tracking", "init " + devKey);
    }

    public static void setAppID(string appID)
    {
        StandInLog.Write("tracking", "setAppID " + appID);
    }

    public static void loadConversionData(string callbackObject)
    {
        StandInLog.Write("tracking", "loadConversionData " + callbackObject);
    }

    public static void trackAppLaunch()
    {
        StandInLog.Write("tracking", "trackAppLaunch");
    }

    public static void setGCMProjectNumber(string projectNumber)
    {
        StandInLog.Write("tracking", "setGCMProjectNumber " + projectNumber);
    }
}
