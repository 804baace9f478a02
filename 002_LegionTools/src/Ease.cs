/// <summary>
/// The easing curves of UnityTween (see UnityTween.Evaluate).
/// </summary>
public enum Ease
{
	Linear,
	EaseInSine,
	EaseOutSine,
	EaseInOutSine,
	EaseInBounce,
	EaseOutBounce
}
