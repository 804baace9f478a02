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
		GameObject managerObject = new GameObject("AudioManager");
		DontDestroyOnLoad(managerObject);
		managerObject.AddComponent<AudioSource>();
		instance = managerObject.AddComponent<AudioManager>();
	}

	/// <summary>
	/// The music and sound volumes are steps from 0 to this, kept in the global save.
	/// </summary>
	private const int MaxVolume = 10;

	private static string mCurrentBGM = string.Empty;

	private static float mVolumeMultiplier = 1f;

	private float mFadeVolume = 1f;

	private float mFadeTarget = 1f;

	private float mFadeSpeed;

	/// <summary>
	/// The name of the music playing.
	/// </summary>
	public static string current_BGM
	{
		get { return mCurrentBGM; }
	}

	/// <summary>
	/// Scales the music's volume (a quieter music behind the credits).
	/// </summary>
	public static float VolumeMultiplier
	{
		set { mVolumeMultiplier = value; }
	}

	/// <summary>
	/// The music's volume, from 0 to 1.
	/// </summary>
	public static float MusicVolume
	{
		get { return GetMusicVolume() / (float)MaxVolume; }
	}

	public static int GetMusicVolume()
	{
		return SaveGameGlobals.Instance.MusicVolume;
	}

	public static int GetSoundVolume()
	{
		return SaveGameGlobals.Instance.SoundVolume;
	}

	public static void IncreaseMusicVolume()
	{
		SaveGameGlobals.Instance.MusicVolume = Mathf.Min(GetMusicVolume() + 1, MaxVolume);
		Fade(MusicVolume, 0f);
	}

	public static void DecreaseMusicVolume()
	{
		SaveGameGlobals.Instance.MusicVolume = Mathf.Max(GetMusicVolume() - 1, 0);
		Fade(MusicVolume, 0f);
	}

	public static void IncreaseSoundVolume()
	{
		SaveGameGlobals.Instance.SoundVolume = Mathf.Min(GetSoundVolume() + 1, MaxVolume);
	}

	public static void DecreaseSoundVolume()
	{
		SaveGameGlobals.Instance.SoundVolume = Mathf.Max(GetSoundVolume() - 1, 0);
	}

	/// <summary>
	/// Plays the music "Music/name", looping.
	/// </summary>
	public static void PlayBGM(string name)
	{
		mCurrentBGM = name;
		AudioSource source = instance.GetComponent<AudioSource>();
		source.clip = AssetLoader.Load<AudioClip>("Music/" + name);
		source.loop = true;
		source.Play();
	}

	/// <summary>
	/// The music's volume goes to 0 over that many seconds.
	/// </summary>
	public static void FadeOutBGM(float seconds)
	{
		Fade(0f, seconds);
	}

	/// <summary>
	/// The music's volume goes from 0 to volume over that many seconds.
	/// </summary>
	public static void FadeInBGM(float volume, float seconds)
	{
		instance.mFadeVolume = 0f;
		Fade(volume, seconds);
	}

	private static void Fade(float volume, float seconds)
	{
		instance.mFadeTarget = volume;
		instance.mFadeSpeed = seconds > 0f ? Mathf.Abs(volume - instance.mFadeVolume) / seconds : float.MaxValue;
	}

	/// <summary>
	/// Plays the sound "Sounds/name" once, at the sound volume.
	/// </summary>
	public static void PlaySFX(string name)
	{
		instance.GetComponent<AudioSource>().PlayOneShot(AssetLoader.Load<AudioClip>("Sounds/" + name), GetSoundVolume() / (float)MaxVolume);
	}

	/// <summary>
	/// The music's volume follows its fade, scaled by the multiplier.
	/// </summary>
	private void Update()
	{
		mFadeVolume = Mathf.MoveTowards(mFadeVolume, mFadeTarget, mFadeSpeed * Time.deltaTime);
		GetComponent<AudioSource>().volume = mFadeVolume * mVolumeMultiplier;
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

	/// <summary>
	/// Holds no sound of a level yet, so a new level has nothing to stop.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
	}

	/// <summary>
	/// Stops a sound effect that PlayLoopingSFX started, and drops its source.
	/// </summary>
	public static void StopLoopingSFX(AudioSource source)
	{
		source.Stop();
		Destroy(source);
	}
}
