using UnityEngine;

/// <summary>
/// The world map's GUI (the object "WorldMapGui"; the map's code is not here): the level whose
/// scenario the map shows.
/// </summary>
public class WorldMapGUI : MonoBehaviour
{
	public int scenarioLevel;
}
