/// <summary>
/// One step of a UnityTween: the alpha of the object's material goes to tweenValue.
/// </summary>
public class TweenAlphaObject
{
	public float delay;
	public Ease ease;
	public float totalTime;
	public float tweenValue;
}
