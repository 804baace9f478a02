using UnityEngine;

/// <summary>
/// The village screen's Continue button (added by MetaGoalGUI, which also calls it on Escape):
/// back to the world map, through the episode's entry.
/// </summary>
public class MetaGoalBackButton : MonoBehaviour
{
	public void OnButtonClicked()
	{
		LoadLevelHelper.LoadWorldMap();
	}
}
