using UnityEngine;

/// <summary>
/// Build options shared by the mobile platforms; AndroidSettings adds the Android ones.
/// Holds settings only, set in the Inspector.
/// </summary>
public class MobileSettings : MonoBehaviour
{
}
