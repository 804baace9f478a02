using UnityEngine;

/// <summary>
/// The game's sounds: one object, kept across scenes, that plays the music and the effects.
/// </summary>
public class AudioManager : MonoBehaviour
{
	private static AudioManager instance;

	/// <summary>
	/// Creates the manager once; later calls keep the one there is.
	/// </summary>
	public static void Init()
	{
		if (instance != null)
		{
			return;
		}
		GameObject gameObject = new GameObject("AudioManager");
		DontDestroyOnLoad(gameObject);
		gameObject.AddComponent<AudioSource>();
		instance = gameObject.AddComponent<AudioManager>();
	}

	/// <summary>
	/// Holds no sound of a level yet, so a new level has nothing to stop.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
	}
}
