using UnityEngine;

/// <summary>
/// Starts the level that the loading screen left paused: it shows the "click to continue" label in
/// place of "loading", and the player's click ends the pause, removes the loading visuals and starts
/// the level: its resources and objectives, its HUD and its scenario.
/// </summary>
public class LevelStarter : MonoBehaviour
{
	private void Start()
	{
		GameObject.Find("LOADING").renderer.enabled = false;
		GameObject.Find("TIP_CLICK").renderer.enabled = true;
	}

	private void Update()
	{
		if (!Input.GetMouseButtonDown(0))
		{
			return;
		}
		// The loading screen left the level's camera on the loading layers only.
		GameObject.Find("AutoAdjustingCamera").camera.cullingMask = -1;
		Time.timeScale = ConfigSwitcher.TimeScale;
		PauseManager.Instance().DeactivatePause();
		int level = LevelLoader.Instance.GetCurrentLevel();
		ResourceManager.Instance().Init(level);
		ObjectiveManager.Init(level);
		new GameObject("ResourceGUI").AddComponent<ResourceGUI>().Init();
		ScenarioManager.StartScenario();
		foreach (string name in new string[] { "BackgroundLoadingScreen", "Loading-Tween", "TIP_TITLE", "TIP_TEXT", "LOADING", "TIP_CLICK" })
		{
			Destroy(GameObject.Find(name));
		}
		Destroy(gameObject);
	}
}
