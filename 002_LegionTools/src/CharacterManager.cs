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

	/// <summary>
	/// What the characters' build times are multiplied by: their mounts make them quicker.
	/// </summary>
	private static readonly float[] SpeedupBySpruceType = { 1.0f, 0.75f, 0.5f };

	private SpruceType mCurrentSpruceType = SpruceType.SpruceType_None;

	public float GetCharacterTypeSpeedup()
	{
		return SpeedupBySpruceType[(int)mCurrentSpruceType];
	}

	/// <summary>
	/// Dresses every character of the level in that set.
	/// </summary>
	public void SpruceAllCharacters(SpruceType type)
	{
		mCurrentSpruceType = type;
	}

	public SpruceType GetCurrentSpruceType()
	{
		return mCurrentSpruceType;
	}
}
