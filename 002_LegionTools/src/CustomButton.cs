using System;
using UnityEngine;

/// <summary>
/// A button of its own prefab (the corner buttons): a click on its collider raises OnClick.
/// </summary>
public class CustomButton : MonoBehaviour
{
	public event Action OnClick;

	private void OnHitByRayCast()
	{
		if (OnClick != null)
		{
			OnClick();
		}
	}
}
