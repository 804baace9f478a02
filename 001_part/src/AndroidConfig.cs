/*
 * Unity component holding a config text asset plus build flags and identifier strings set in the
 * inspector.
 */
using UnityEngine;

public class AndroidConfig : MonoBehaviour {

    public TextAsset configFile;

    public bool CheatEnabled;
    public bool ScenarioDisabled;
    public bool Freemium;

    public bool FakeAppPurchase;
    public bool iPad;

    public string AchievementPrefix;
    public string FreemiumProductIdentifier;
}
