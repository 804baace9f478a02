using UnityEngine;

/// <summary>
/// The unlock of the village screen (the scene object "MetaGoalUnlockAnimation"): the beetle over its
/// glow at the new stage, and the fairy dust of the object's particle emitter. Hidden until
/// StartAnimation.
/// </summary>
public class MetaGoalAnimation : MonoBehaviour
{
	private const float GlowZ = -800f;

	private Sprite mBeetle;
	private Sprite mGlow;
	private Vector2 mCenter;

	private void Awake()
	{
		mGlow = SpriteSet.InstanciateSprite("metagoal_glow", false);
		mGlow.SetZ(GlowZ);
		mBeetle = SpriteSet.InstanciateSprite("metagoal_beetle", false);
		mBeetle.SetZ(GlowZ - 1f);
	}

	public void SetCenterPosition(Vector2 position)
	{
		mCenter = position;
		mGlow.SetCenterPosition(position);
		mBeetle.SetCenterPosition(position);
	}

	public void SetGlowSize(Vector2 size)
	{
		mGlow.SetSizeXY(size.x, size.y);
		mGlow.SetCenterPosition(mCenter);
	}

	/// <summary>
	/// Shows the beetle, flying on the spot, over its glow, and starts the fairy dust.
	/// </summary>
	public void StartAnimation()
	{
		mGlow.hidden = false;
		mBeetle.hidden = false;
		GetComponent<ParticleEmitter>().emit = true;
	}

	public void HideSprite()
	{
		mBeetle.hidden = true;
	}

	/// <summary>
	/// Fades the beetle and its glow.
	/// </summary>
	public void SetBeetleAlpha(float alpha)
	{
		mBeetle.SetColor(new Color(1f, 1f, 1f, alpha));
		mGlow.SetColor(new Color(1f, 1f, 1f, alpha));
	}

	public void StopFairyDustEmission()
	{
		GetComponent<ParticleEmitter>().emit = false;
	}
}
