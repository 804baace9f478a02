using UnityEngine;

/// <summary>
/// The level's characters and what they are dressed as. One for each level.
/// </summary>
public class CharacterManager
{
	private static CharacterManager instance;

	public static CharacterManager Instance()
	{
		if (instance == null)
		{
			instance = new CharacterManager();
		}
		return instance;
	}

	/// <summary>
	/// A new level starts with a new manager.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
		instance = null;
	}
}
