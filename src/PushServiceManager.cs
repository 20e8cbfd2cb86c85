/*
 * Starts OneSignal push notifications on Start, passing the app id and a handler that runs when
 * the user opens a notification.
 */
using UnityEngine;
using OneSignalPush;

public class PushServiceManager : MonoBehaviour
{
  private static readonly string OneSignalAppId = "YOUR_ONESIGNAL_APP_ID";

  void Start()
  {
    OneSignal.StartInit(OneSignalAppId)
      .HandleNotificationOpened(HandleNotificationOpened)
      .EndInit();
  }

  /// <summary>
  /// Calls to this method are compiled only in builds that define DEVELOPMENT_BUILD.
  /// </summary>
  [System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
  private static void SetLog()
  {
    OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.DEBUG, OneSignal.LOG_LEVEL.NONE);
  }

  private void HandleNotificationOpened(OSNotificationOpenedResult result)  
  {
  }
}
