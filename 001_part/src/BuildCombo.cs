/*
 * Lists build target GameObjects for the inspector; it has no logic.
 */
using UnityEngine;

public class BuildCombo : MonoBehaviour {

	public GameObject[] buildTargets;
}
