using UnityEngine;

/// <summary>
/// The Skip button of the tutorial dialog: it ends the scenario.
/// </summary>
public class SkipScript : MonoBehaviour
{
	public void OnButtonClicked()
	{
		ScenarioManager.SkipScenario();
	}
}
