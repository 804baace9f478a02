using UnityEngine;

/// <summary>
/// Carries what the next scene must load (the level, the menu page) across scene loads.
/// </summary>
public class ParamsObject : MonoBehaviour
{
	public int mLevelToLoad;
	public string mMenuToLoad = string.Empty;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public bool mCameFromWorldMap;
	public bool mGameFinished;
	public bool mContinueGame;
	public string mSceneToLoad = string.Empty;
}
