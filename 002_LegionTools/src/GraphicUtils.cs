using UnityEngine;

/// <summary>
/// What the graphics device is.
/// </summary>
public static class GraphicUtils
{
	/// <summary>
	/// Direct3D places pixels half a pixel off from OpenGL.
	/// </summary>
	public static bool IsDirect3D
	{
		get { return SystemInfo.graphicsDeviceVersion.StartsWith("Direct3D"); }
	}
}
