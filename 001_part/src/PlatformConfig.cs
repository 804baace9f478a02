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

	/// <summary>
	/// True on the desktop builds (PC or Mac); false here.
	/// </summary>
	public static bool IsPCMac
	{
		get { return CurrentPlatform == Platform.PC || CurrentPlatform == Platform.Mac; }
	}
}
