using UnityEngine;

/// <summary>
/// Loads assets from the Resources folders of the current platform, in the order that
/// ResourceRootFolders lists them: the first folder that has the asset wins.
/// </summary>
public static class AssetLoader
{
	public static T Load<T>(string path) where T : Object
	{
		foreach (string folder in ResourceRootFolders.Folders[PlatformConfig.CurrentPlatform])
		{
			T asset = Resources.Load(folder + "/" + path) as T;
			if (asset != null)
			{
				return asset;
			}
		}
		return null;
	}

	public static T Instantiate<T>(string path) where T : Object
	{
		return (T)Object.Instantiate(Load<T>(path));
	}
}
