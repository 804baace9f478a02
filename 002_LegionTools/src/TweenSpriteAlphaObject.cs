/// <summary>
/// One step of a UnityTween: the alpha of a sprite goes to tweenValue, from startValue when one is
/// set, else from the alpha the sprite has when the step begins.
/// </summary>
public class TweenSpriteAlphaObject
{
	public float delay;
	public Ease ease;
	public float totalTime;
	public float tweenValue;

	private float mStartValue;
	private bool mHasStartValue;

	public TweenSpriteAlphaObject(Sprite target)
	{
		Target = target;
	}

	public Sprite Target { get; private set; }

	public float startValue
	{
		get { return mStartValue; }
		set
		{
			mStartValue = value;
			mHasStartValue = true;
		}
	}

	public bool HasStartValue
	{
		get { return mHasStartValue; }
	}
}
