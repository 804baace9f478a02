using System.Linq;
using UnityEngine;

/// <summary>
/// The game's clicks: on a mouse press, a ray from the camera under the pointer through the pointer
/// finds the nearest enabled collider, and its object gets OnHitByRayCast with the number of hits.
/// One object, kept across scenes, made at boot.
/// </summary>
public class RayCasterManager : MonoBehaviour
{
	private static RayCasterManager instance;

	/// <summary>
	/// Creates the manager once; later calls keep the one there is.
	/// </summary>
	public static void Init()
	{
		if (instance != null)
		{
			return;
		}
		GameObject managerObject = new GameObject("RayCasterManager");
		DontDestroyOnLoad(managerObject);
		instance = managerObject.AddComponent<RayCasterManager>();
	}

	/// <summary>
	/// Holds nothing of a level, so a new level has nothing to drop.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
	}

	private void Update()
	{
		if (!Input.GetMouseButtonDown(0))
		{
			return;
		}
		foreach (Camera camera in Camera.allCameras.OrderByDescending(c => c.depth))
		{
			if (!camera.pixelRect.Contains(Input.mousePosition))
			{
				continue;
			}
			RaycastHit[] hits = Physics.RaycastAll(camera.ScreenPointToRay(Input.mousePosition))
				.Where(h => (camera.cullingMask & (1 << h.collider.gameObject.layer)) != 0).ToArray();
			if (hits.Length > 0)
			{
				RaycastHit nearest = hits.OrderBy(h => h.distance).First();
				nearest.collider.gameObject.SendMessage("OnHitByRayCast", hits.Length, SendMessageOptions.DontRequireReceiver);
				return;
			}
		}
	}
}
