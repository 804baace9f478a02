using UnityEngine;

/// <summary>
/// The debug overlay object, made once and kept across scenes, in debug builds only.
/// </summary>
public class DebugGUI : MonoBehaviour
{
	public static void Create()
	{
		if (Debug.isDebugBuild && GameObject.Find("DebugGUI") == null)
		{
			DontDestroyOnLoad(new GameObject("DebugGUI", typeof(DebugGUI)));
		}
	}
}
