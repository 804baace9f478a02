using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene changes, and the carrier of their parameters.
/// </summary>
public static class LoadLevelHelper
{
	/// <summary>
	/// The one carrier, found by its type name and created on first use.
	/// </summary>
	public static ParamsObject ParamObject
	{
		get
		{
			GameObject carrier = GameObject.Find(typeof(ParamsObject).ToString());
			if (carrier == null)
			{
				carrier = new GameObject(typeof(ParamsObject).ToString());
				return carrier.AddComponent<ParamsObject>();
			}
			return carrier.GetComponent<ParamsObject>();
		}
	}

	public static string LoadedLevelName
	{
		get { return Application.loadedLevelName; }
	}

	public static void LoadLevel(string sceneName)
	{
		Application.LoadLevel(sceneName);
	}

	/// <summary>
	/// Goes to the loading screen, which loads sceneName into itself once the waitable objects are
	/// done; isLevelLoader tells that sceneName is a level.
	/// </summary>
	public static void LoadLevel(string sceneName, IList<LoadingScreenWaitableObject> waitables, bool isLevelLoader)
	{
		LoadingScreenParams loadingScreenParams = new GameObject("LoadingScreenParams").AddComponent<LoadingScreenParams>();
		loadingScreenParams.NextLevel = sceneName;
		loadingScreenParams.WaitableObjectsList = waitables;
		loadingScreenParams.isLevelLoader = isLevelLoader;
		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Goes to the episode's entry, which plays a new cinematic or goes on to the village or the
	/// world map.
	/// </summary>
	public static void LoadWorldMap()
	{
		LoadLevel("EpisodeInit");
	}

	/// <summary>
	/// Loads that cinematic's scene through the loading screen.
	/// </summary>
	public static void PlayCinematic(int cinematic)
	{
		new GameObject("CinematicParamObject").AddComponent<CinematicParamsObject>();
		LoadLevel("Cinematic" + cinematic, new List<LoadingScreenWaitableObject>(), false);
	}
}
