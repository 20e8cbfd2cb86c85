/*
 * Reads Android device identifiers through Unity's Java bridge: AndroidId asks the current
 * activity's content resolver for the secure android_id setting, and IMEI calls getDeviceId on a
 * TelephonyManager object.
 */
using UnityEngine;
using UnityEngine.iOS;


public static class IDHelperAndroid
{
	public static string AndroidId()
	{
		var jobject = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var context = jobject.GetStatic<AndroidJavaObject>("currentActivity");
		var content = context.Call<AndroidJavaObject>("getContentResolver");
		var secure = new AndroidJavaClass("android.provider.Settings$Secure");
		var id = secure.CallStatic<string>("getString", content, "android_id");
		return id;
	}

	public static string IMEI()
	{
		var manager = new AndroidJavaObject("android.telephony.TelephonyManager");
		string imei = manager.Call<string> ("getDeviceId");
		return imei;
	}
}
