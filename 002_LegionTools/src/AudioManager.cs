using System.Collections;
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
	/// Plays the sound effect Sounds/name once.
	/// </summary>
	public static void PlaySFX(string name)
	{
		instance.audio.PlayOneShot(AssetLoader.Load<AudioClip>("Sounds/" + name));
	}

	/// <summary>
	/// Plays the sound effect Sounds/name in a loop, on a source of its own, until it is faded out.
	/// </summary>
	public static AudioSource PlayLoopingSFX(string name)
	{
		AudioSource source = instance.gameObject.AddComponent<AudioSource>();
		source.clip = AssetLoader.Load<AudioClip>("Sounds/" + name);
		source.loop = true;
		source.Play();
		return source;
	}

	public static void FadeOutAndDestroyLoopingSFX(AudioSource source, float seconds)
	{
		instance.StartCoroutine(FadeOutAndDestroy(source, seconds));
	}

	private static IEnumerator FadeOutAndDestroy(AudioSource source, float seconds)
	{
		float start = source.volume;
		for (float time = 0.0f; time < seconds; time += Time.deltaTime)
		{
			source.volume = start * (1.0f - time / seconds);
			yield return null;
		}
		source.Stop();
		Destroy(source);
	}
}
