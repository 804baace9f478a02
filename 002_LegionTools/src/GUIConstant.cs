using UnityEngine;

/// <summary>
/// The colours of the game's texts.
/// </summary>
public static class GUIConstant
{
	public static readonly Color RED_CONTINUE = new Color(0.6f, 0f, 0f, 1f);
}
