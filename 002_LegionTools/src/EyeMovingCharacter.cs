using UnityEngine;

/// <summary>
/// The eyes of a menu character: two pupils over the eyes' background, looking at the pointer, or,
/// with free-looking eyes, at one of the given spots in turn, changing after a random wait.
/// </summary>
public class EyeMovingCharacter
{
	/// <summary>
	/// How far a pupil moves from its place, in pixels.
	/// </summary>
	private const float MaxEyeMove = 3f;

	private Sprite mRightEye;
	private Sprite mLeftEye;
	private Vector2 mRightEyePosition;
	private Vector2 mLeftEyePosition;
	private Vector2 mOffsetFromCenter;
	private Vector2[] mLookTargets;
	private int mMinDelay;
	private int mMaxDelay;
	private Vector2 mLookAt;
	private Timer mTimer = new Timer();
	private float mDelay;

	/// <summary>
	/// The eyes' background is placed at backgroundOffset above and left of the left eye; the
	/// pupils are in front of it, at z.
	/// </summary>
	public void Init(string rightEye, string leftEye, string eyesBackground, Vector2 rightEyePosition, Vector2 leftEyePosition, Vector2 backgroundOffset, float z)
	{
		mRightEyePosition = rightEyePosition;
		mLeftEyePosition = leftEyePosition;
		mRightEye = CreateSprite(rightEye, rightEyePosition, z);
		mLeftEye = CreateSprite(leftEye, leftEyePosition, z);
		CreateSprite(eyesBackground, leftEyePosition - backgroundOffset, z + 1f);
	}

	private static Sprite CreateSprite(string name, Vector2 position, float z)
	{
		Sprite sprite = SpriteSet.InstanciateSprite(name);
		sprite.SetPosition(position);
		sprite.SetZ(z);
		return sprite;
	}

	public void SetFreeLookingEye(Vector2[] lookTargets, int minDelay, int maxDelay)
	{
		mLookTargets = lookTargets;
		mMinDelay = minDelay;
		mMaxDelay = maxDelay;
		mTimer.startTime();
	}

	/// <summary>
	/// Where the pupils rest, from their places.
	/// </summary>
	public void SetEyeOffsetFromCenter(Vector3 offset)
	{
		mOffsetFromCenter = offset;
	}

	/// <summary>
	/// Called each frame by the owner.
	/// </summary>
	public void Update()
	{
		if (mLookTargets == null)
		{
			mLookAt = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		}
		else
		{
			mTimer.Update();
			if (mTimer.getTime() >= mDelay)
			{
				mLookAt = mLookTargets[Random.Range(0, mLookTargets.Length)];
				mDelay = Random.Range((float)mMinDelay, (float)mMaxDelay);
				mTimer.resetTime();
			}
		}
		Look(mRightEye, mRightEyePosition);
		Look(mLeftEye, mLeftEyePosition);
	}

	private void Look(Sprite eye, Vector2 position)
	{
		Vector2 rest = position + mOffsetFromCenter;
		eye.SetPosition(rest + (mLookAt - rest).normalized * MaxEyeMove);
	}
}
