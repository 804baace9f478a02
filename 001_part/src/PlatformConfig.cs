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

	/// <summary>
	/// True where the high-definition art is used: the HiDef iPhone and Android, which reuses its
	/// folders (ResourceRootFolders).
	/// </summary>
	public static bool IsHiDef
	{
		get { return CurrentPlatform == Platform.iPhone_HD || CurrentPlatform == Platform.Android; }
	}

	/// <summary>
	/// The size of the view, in screen pixels.
	/// </summary>
	public static float ViewW
	{
		get { return Screen.width; }
	}

	public static float ViewH
	{
		get { return Screen.height; }
	}

	/// <summary>
	/// The screen's own ratio, width over height.
	/// </summary>
	public static float RealRatio
	{
		get { return (float)Screen.width / Screen.height; }
	}

	/// <summary>
	/// The layout is made for 4:3; on a 3:2 screen (iPhone) a position moves by the offset given.
	/// </summary>
	public static Vector2 Offset3_2(this Vector2 position, Vector2 offset)
	{
		return Is3_2 ? position + offset : position;
	}

	public static Vector3 Offset3_2(this Vector3 position, Vector3 offset)
	{
		return Is3_2 ? position + offset : position;
	}

	private static bool Is3_2
	{
		get { return Mathf.Abs((float)Screen.width / Screen.height - 1.5f) < 0.01f; }
	}

	/// <summary>
	/// The screen's shape, as the layout knows it: 4:3 (the layout's own) or 3:2.
	/// </summary>
	public enum PlatformRatio
	{
		Ratio4_3,
		Ratio3_2,
	}

	public static PlatformRatio RatioEnum
	{
		get { return Is3_2 ? PlatformRatio.Ratio3_2 : PlatformRatio.Ratio4_3; }
	}
}
