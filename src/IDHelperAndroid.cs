/*
 * Reads Android device identifiers through Unity's Java bridge: AndroidId asks the current
 * activity's content resolver for the secure android_id setting, and IMEI calls getDeviceId on the
 * TelephonyManager that the activity's phone system service gives.
 */
using UnityEngine;
using UnityEngine.iOS;


public static class IDHelperAndroid
{
	public static string AndroidId()
	{
		using var jobject = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		using var context = jobject.GetStatic<AndroidJavaObject>("currentActivity");
		using var content = context.Call<AndroidJavaObject>("getContentResolver");
		using var secure = new AndroidJavaClass("android.provider.Settings$Secure");
		return secure.CallStatic<string>("getString", content, "android_id");
	}

	public static string IMEI()
	{
		using var jobject = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		using var context = jobject.GetStatic<AndroidJavaObject>("currentActivity");
		using var manager = context.Call<AndroidJavaObject>("getSystemService", "phone");
		return manager.Call<string> ("getDeviceId");
	}
}
