using UnityEngine;

/// <summary>
/// The screen turns with the device between the two landscape orientations only.
/// </summary>
public static class AutoRotateUtils
{
	public static void ConfigureLandscapeAutorotate()
	{
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
}
