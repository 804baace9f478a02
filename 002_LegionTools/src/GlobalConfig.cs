using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's global settings, read from the config text "Configs/GlobalConfig" (NAME = value
/// lines). One object, found by its type name and made on first use, kept across scene loads.
/// </summary>
public class GlobalConfig : MonoBehaviour
{
	private Dictionary<string, string> mValues = new Dictionary<string, string>();

	public static string FacebookPage
	{
		get { return GetOrCreate().mValues["FACEBOOK_PAGE"]; }
	}

	public static GlobalConfig GetOrCreate()
	{
		GameObject configObject = GameObject.Find(typeof(GlobalConfig).ToString());
		if (configObject == null)
		{
			configObject = new GameObject(typeof(GlobalConfig).ToString());
			return configObject.AddComponent<GlobalConfig>();
		}
		return configObject.GetComponent<GlobalConfig>();
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		foreach (Node node in ConfigManager.getConfig(AssetLoader.Load<TextAsset>("Configs/GlobalConfig")))
		{
			mValues[node.name] = (node as ValueNode).value;
		}
	}

	public int GetIntValue(string key)
	{
		return int.Parse(mValues[key]);
	}
}
