/*
 * At Start, moves the object by iPhoneOffset's Offset3_2 and shifts its box collider center back
 * by that amount plus (40, -8, 0).
 */
using UnityEngine;

public class CinematicSkip : MonoBehaviour {

	public Vector3 iPhoneOffset = Vector3.zero;
	// Use this for initialization
	void Start () 
	{
		transform.Translate(Vector3.zero.Offset3_2(iPhoneOffset));
		(collider as BoxCollider).center -= Vector3.zero.Offset3_2(iPhoneOffset) + new Vector3(40, -8, 0);
	}
}
