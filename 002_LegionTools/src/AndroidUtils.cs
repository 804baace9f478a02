using UnityEngine;

/// <summary>
/// What the Android player tells about the running app.
/// </summary>
public static class AndroidUtils
{
	/// <summary>
	/// The app's package name, asked of the current activity.
	/// </summary>
	public static string BundleIdentifier
	{
		get
		{
			AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			return activity.Call<string>("getPackageName");
		}
	}
}
