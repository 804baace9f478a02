/*
 * Quits the application whenever OnHitByRayCast is delivered to this object.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class SurveyClick : MonoBehaviour
{
	private void OnHitByRayCast(int hits)
	{
		Application.Quit();
	}
}
