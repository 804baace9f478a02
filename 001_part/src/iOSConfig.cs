/*
 * Unity component holding a config text asset, iOS build flags, identifiers and a target name;
 * copyOverrides defaults to true.
 */
using UnityEngine;

public class iOSConfig : MonoBehaviour {

    public TextAsset configFile;

    public bool CheatEnabled;
    public bool ScenarioDisabled;
    public bool Freemium;
    public bool copyOverrides = true;
    public bool iPad;
    public string AchievementPrefix;
    public string FreemiumProductIdentifier;
    public string TargetName;
}
