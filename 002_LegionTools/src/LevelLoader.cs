using UnityEngine;

/// <summary>
/// Front of the "LevelLoader" scene: tells which level it was asked to load and is playing.
/// </summary>
public class LevelLoader
{
	private static LevelLoader instance;
	
	public static LevelLoader Instance
	{	get {
			if (instance == null)
			{
				instance = new LevelLoader();
			}
			return instance;
	}	}
	
	public int GetCurrentLevel()
	{
		return LoadLevelHelper.ParamObject.mLevelToLoad;
	}
}
