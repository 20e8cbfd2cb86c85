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
		var id = secure.CallStatic<string>("getString", content, "android_id");
		return id;
	}

	public static string IMEI()
	{
		using var jobject = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		using var context = jobject.GetStatic<AndroidJavaObject>("currentActivity");
		using var manager = context.Call<AndroidJavaObject>("getSystemService", "phone");
		string imei = manager.Call<string> ("getDeviceId");
		return imei;
	}
}
