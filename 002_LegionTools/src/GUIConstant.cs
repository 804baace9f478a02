/*
 * Fixed, fully opaque text colours, with channels from 0 to 1, shared as static readonly values so
 * each text draws in the same shade.
 */
using UnityEngine;

/// <summary>
/// The colours of the game's texts.
/// </summary>
public static class GUIConstant
{
	public static readonly Color RED_CONTINUE = new Color(0.6f, 0f, 0f, 1f);

	public static readonly Color RED_GOLD_TIME = new Color(0.45882353f, 0f, 0f, 1f);

	public static readonly Color MY_CITY_ROCK_TEXT = new Color(0.47058824f, 0.30980393f, 0.1254902f, 1f);

	public static readonly Color BUILD_TAG = new Color(0.16862746f, 0.16862746f, 0.14901961f, 1f);
}
