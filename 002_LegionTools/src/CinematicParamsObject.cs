using UnityEngine;

/// <summary>
/// Marks the load of a cinematic: present on the object named "CinematicParamObject" while one is
/// loaded, kept across scene loads.
/// </summary>
public class CinematicParamsObject : MonoBehaviour
{
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
