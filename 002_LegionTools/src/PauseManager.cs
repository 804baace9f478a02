using UnityEngine;

/// <summary>
/// Whether the level is paused. One for the game.
/// </summary>
public class PauseManager
{
	private static PauseManager instance;

	private bool mPauseActivated;

	public static PauseManager Instance()
	{
		if (instance == null)
		{
			instance = new PauseManager();
		}
		return instance;
	}

	/// <summary>
	/// Pauses the level; showMenu false pauses it without the pause menu (the level waits for its start).
	/// </summary>
	public void ActivatePause(bool showMenu)
	{
		mPauseActivated = true;
	}

	public void DeactivatePause()
	{
		mPauseActivated = false;
	}

	public bool IsPauseActivated()
	{
		return mPauseActivated;
	}
}
