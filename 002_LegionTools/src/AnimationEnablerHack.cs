using UnityEngine;
using System.Collections;

public class AnimationEnablerHack : MonoBehaviour
{
	private IEnumerator SelfDestruct()
	{
		yield return new WaitForEndOfFrame() ;
		Destroy(gameObject) ;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Every frame queues another coroutine, and the object is destroyed at that frame's end.
		StartCoroutine(SelfDestruct()) ;
	}
}
