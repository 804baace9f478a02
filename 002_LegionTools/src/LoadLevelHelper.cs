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
			GameObject gameObject = GameObject.Find(typeof(ParamsObject).ToString());
			if (gameObject == null)
			{
				gameObject = new GameObject(typeof(ParamsObject).ToString());
				return gameObject.AddComponent<ParamsObject>();
			}
			return gameObject.GetComponent<ParamsObject>();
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
}
