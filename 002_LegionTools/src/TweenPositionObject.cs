using UnityEngine;

/// <summary>
/// One step of a UnityTween: the object's position goes to tweenValue.
/// </summary>
public class TweenPositionObject
{
	public float delay;
	public Ease ease;
	public float totalTime;
	public Vector3 tweenValue;
}
