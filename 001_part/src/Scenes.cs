using UnityEngine;

/// <summary>
/// The list of scenes that an asset bundle build takes, set in the Inspector. Holds settings only.
/// </summary>
public class Scenes : MonoBehaviour
{
}
