using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays timed steps on its object. Each step begins once its delay has passed since Start, and
/// eases its value from what it is at that moment (or the step's own start value) to the step's
/// target over its totalTime. With loopArray, the whole set starts again once every step is done.
/// </summary>
public class UnityTween : MonoBehaviour
{
	public TweenAlphaObject[] alphas;
	public TweenPositionObject[] positions;
	public TweenScaleObject[] scales;
	public TweenSpriteAlphaObject[] spriteAlphas;
	public bool loopArray;

	private float mTime;

	/// <summary>
	/// The value each begun step started from.
	/// </summary>
	private Dictionary<object, Vector3> mFrom = new Dictionary<object, Vector3>();

	private HashSet<object> mDone = new HashSet<object>();

	/// <summary>
	/// Starts the steps again from time zero; Unity also calls it before the first Update.
	/// </summary>
	public void Start()
	{
		mTime = 0f;
		mFrom.Clear();
		mDone.Clear();
	}

	public bool IsTweenCompleted()
	{
		return mDone.Count == Count(alphas) + Count(positions) + Count(scales) + Count(spriteAlphas);
	}

	private void Update()
	{
		mTime += Time.deltaTime;
		if (alphas != null)
		{
			foreach (TweenAlphaObject step in alphas)
			{
				Color color = renderer.material.color;
				color.a = Play(step, step.delay, step.totalTime, step.ease, new Vector3(color.a, 0f, 0f), new Vector3(step.tweenValue, 0f, 0f)).x;
				renderer.material.color = color;
			}
		}
		if (positions != null)
		{
			foreach (TweenPositionObject step in positions)
			{
				transform.position = Play(step, step.delay, step.totalTime, step.ease, transform.position, step.tweenValue);
			}
		}
		if (scales != null)
		{
			foreach (TweenScaleObject step in scales)
			{
				transform.localScale = Play(step, step.delay, step.totalTime, step.ease, transform.localScale, step.tweenValue);
			}
		}
		if (spriteAlphas != null)
		{
			foreach (TweenSpriteAlphaObject step in spriteAlphas)
			{
				Color color = step.Target.color;
				if (step.HasStartValue && !mFrom.ContainsKey(step) && mTime >= step.delay)
				{
					mFrom[step] = new Vector3(step.startValue, 0f, 0f);
				}
				color.a = Play(step, step.delay, step.totalTime, step.ease, new Vector3(color.a, 0f, 0f), new Vector3(step.tweenValue, 0f, 0f)).x;
				step.Target.SetColor(color);
			}
		}
		if (loopArray && IsTweenCompleted())
		{
			Start();
		}
	}

	/// <summary>
	/// The step's value at this time; a step not begun or already done leaves the current value.
	/// </summary>
	private Vector3 Play(object step, float delay, float totalTime, Ease ease, Vector3 current, Vector3 target)
	{
		if (mTime < delay || mDone.Contains(step))
		{
			return current;
		}
		if (!mFrom.ContainsKey(step))
		{
			mFrom[step] = current;
		}
		float t = totalTime > 0f ? Mathf.Clamp((mTime - delay) / totalTime, 0f, 1f) : 1f;
		if (t >= 1f)
		{
			mDone.Add(step);
		}
		return mFrom[step] + (target - mFrom[step]) * Evaluate(ease, t);
	}

	private static int Count(object[] steps)
	{
		return steps == null ? 0 : steps.Length;
	}

	/// <summary>
	/// The eased progress for a time progress t from 0 to 1.
	/// </summary>
	private static float Evaluate(Ease ease, float t)
	{
		switch (ease)
		{
		case Ease.EaseInSine:
			return 1f - Mathf.Cos(t * Mathf.PI / 2f);
		case Ease.EaseOutSine:
			return Mathf.Sin(t * Mathf.PI / 2f);
		case Ease.EaseInOutSine:
			return (1f - Mathf.Cos(Mathf.PI * t)) / 2f;
		case Ease.EaseInBounce:
			return 1f - Bounce(1f - t);
		case Ease.EaseOutBounce:
			return Bounce(t);
		default:
			return t;
		}
	}

	private static float Bounce(float t)
	{
		if (t < 1f / 2.75f)
		{
			return 7.5625f * t * t;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
