using UnityEngine;

public class DontDestroyOnLoadBehavior : MonoBehaviour 
{
	// Use this for initialization
	private void Awake () 
	{
		// Keeps this GameObject and its children alive across scene loads.
		DontDestroyOnLoad(gameObject) ;
	}
}
