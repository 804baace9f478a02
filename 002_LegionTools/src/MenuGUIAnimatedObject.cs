using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A menu sprite that plays its animations now and then, such as a blink: between plays it is
/// hidden, and each animation comes back after a random wait.
/// </summary>
public class MenuGUIAnimatedObject
{
	/// <summary>
	/// One animation of the sprite and its wait, from min to max seconds, before each play.
	/// </summary>
	public class MenuAnimation
	{
		public string Name;
		public int MinDelay;
		public int MaxDelay;
		public string SoundOnStart;
		public Timer Wait = new Timer();
		public float Delay;

		/// <summary>
		/// Plays the animation on the next Update, whatever is left of its wait.
		/// </summary>
		public bool ForceAnim { get; set; }
	}

	public MenuAnimation[] mAnimationArray = new MenuAnimation[0];

	private Sprite mSprite;

	public void Init(string spriteName, Vector2 position, int drawLayer, int z)
	{
		mSprite = SpriteSet.InstanciateSprite(spriteName, false);
		mSprite.StopAnim();
		mSprite.SetPosition(position);
		mSprite.SetDrawLayer(drawLayer);
		mSprite.SetZ(z);
	}

	public void AddSpriteAnimation(string animName, int minDelay, int maxDelay)
	{
		MenuAnimation animation = new MenuAnimation { Name = animName, MinDelay = minDelay, MaxDelay = maxDelay };
		Restart(animation);
		List<MenuAnimation> animations = new List<MenuAnimation>(mAnimationArray);
		animations.Add(animation);
		mAnimationArray = animations.ToArray();
	}

	public void PlaySoundOnAnimStart(string animName, string sfxName)
	{
		foreach (MenuAnimation animation in mAnimationArray)
		{
			if (animation.Name == animName)
			{
				animation.SoundOnStart = sfxName;
			}
		}
	}

	private static void Restart(MenuAnimation animation)
	{
		animation.Delay = Random.Range((float)animation.MinDelay, (float)animation.MaxDelay);
		animation.Wait.resetTime();
		animation.Wait.startTime();
	}

	/// <summary>
	/// Called each frame by the owner: hides the sprite once a play is over, and starts the
	/// animation whose wait is over (or that is forced) when none is playing.
	/// </summary>
	public void Update()
	{
		bool playing = false;
		foreach (MenuAnimation animation in mAnimationArray)
		{
			playing |= mSprite.IsAnimPlaying(animation.Name);
		}
		mSprite.hidden = !playing;
		foreach (MenuAnimation animation in mAnimationArray)
		{
			animation.Wait.Update();
			if (!playing && (animation.ForceAnim || animation.Wait.getTime() >= animation.Delay))
			{
				animation.ForceAnim = false;
				Restart(animation);
				mSprite.PlayAnim(animation.Name, false);
				mSprite.hidden = false;
				playing = true;
				if (animation.SoundOnStart != null)
				{
					AudioManager.PlaySFX(animation.SoundOnStart);
				}
			}
		}
	}
}
