using UnityEngine;

/// <summary>
/// What the running build is. This is the Android build.
/// </summary>
public static class PlatformConfig
{
	public static Platform CurrentPlatform
	{
		get { return Platform.Android; }
	}
}
