using UnityEngine;

/// <summary>
/// One step of a UnityTween: the object's local scale goes to tweenValue.
/// </summary>
public class TweenScaleObject
{
	public float delay;
	public Ease ease;
	public float totalTime;
	public Vector3 tweenValue;
}
