/*
 * Unity component holding a config text asset and four desktop build flags set in the inspector.
 */
using UnityEngine;

public class PCMacConfig : MonoBehaviour {

    public TextAsset configFile;

	public bool LoadFromSVN;
	public bool CheatEnabled;
	public bool ScenarioDisabled;
    public bool IsLevelBalancingLog;
}
