using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's materials that an eclipse darkens. One for each level.
/// </summary>
public class EclipseHandler
{
	private static EclipseHandler instance;

	public static EclipseHandler Instance()
	{
		if (instance == null)
		{
			instance = new EclipseHandler();
		}
		return instance;
	}

	/// <summary>
	/// A new level starts with a new manager.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
		instance = null;
	}

	private List<Material> materials = new List<Material>();

	public void RegisterMaterial(Material material)
	{
		materials.Add(material);
	}
}
