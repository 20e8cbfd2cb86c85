/*
 * Sets up AppsFlyer install tracking when the object starts. Debug mode follows the build type.
 * The SDK is then initialized with the dev key and given app ids, loads conversion data, is told
 * of the app launch and receives the sender id.
 */
using System;
using System.Collections;
using Main.Common;
using UnityEngine;

public class TrackingInitializer : MonoBehaviour {
  public static readonly string TapjoySDKKey = "YOUR_TAPJOY_SDK_KEY"; //Tapjoy用キー(TapjoyInitializerで使用)
  private static readonly string AppsFlyerDevKey = "YOUR_APPSFLYER_DEV_KEY";
  private static readonly string AppleAppID = "YOUR_APPLE_APP_ID";
  private static readonly string AndroidPackageName = "com.example.oneline";
  private static readonly string AndroidGCMSenderId = "YOUR_GCM_SENDER_ID"; // Project Number

  private bool tokenSent = false;

  private IEnumerator Start() {
    AppsFlyer.setIsDebug(UnityEngine.Debug.isDebugBuild);

    //---------- AppsFlyerの送信情報設定処理 ---------- //
    try {
      // 初期化
      AppsFlyer.init(AppsFlyerDevKey);
      AppsFlyer.setAppID(AndroidPackageName);

      AppsFlyer.loadConversionData("StartUp");

      // Android ID設定.
      AppsFlyer.setAppID(IDHelperAndroid.AndroidId());

      // アプリ起動イベントログ送信
      AppsFlyer.trackAppLaunch();

      // GCMSenderIdの設定
      AppsFlyer.setGCMProjectNumber(AndroidGCMSenderId);
    }
    catch (System.Exception ex) {
      // An exception skips the remaining setup calls and is only logged, so the game starts
      // anyway.
      GAWrapper.LogException(ex.StackTrace,false);
    }

    yield return null;
  }
}
