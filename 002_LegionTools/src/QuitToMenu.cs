using UnityEngine;

/// <summary>
/// The HUD's MENU button: it leaves the level for the menu.
/// </summary>
public class QuitToMenu : MonoBehaviour
{
	public void OnButtonClicked()
	{
		LoadLevelHelper.LoadLevel("Menu");
	}
}
