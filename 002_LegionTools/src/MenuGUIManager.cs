/*
 * Builds and animates the menu backdrop: a fixed set of scenery sprites, the Touti and cat
 * characters, and one side character picked at random at construction. The constructor creates
 * every sprite and animation object and starts a timer. After that, the owner must call Update
 * once per frame, which advances each eye-moving and eye-animation object and the timer. A caller
 * may set endOfAnimation, which Update invokes once the timer reads zero or more and then clears.
 * The cat's eye animation is exposed so other code can reach it.
 */
using System;
using UnityEngine;

public class MenuGUIManager
{
	/// <summary>
	/// CreateSprites runs before the timer exists, so nothing created there may rely on it; Update
	/// reads both the sprites and the timer, so it must not run before this constructor finishes.
	/// </summary>
	public MenuGUIManager()
	{
		this.CreateSprites();
		this.timer = new Timer();
		this.timer.resetTime();
		this.timer.startTime();
	}

	public MenuGUIAnimatedObject CatEyeAnimation
	{
		get
		{
			return this.mCatEyeAnimation;
		}
	}

	/// <summary>
	/// Each scenery sprite is made visible, placed, and given a draw layer and Z; the big rock
	/// alone uses layer 1 and the others layer 0.
	/// </summary>
	private void CreateSprites()
	{
		this.mAnimalSkin = SpriteSet.InstanciateSprite("animal_skin");
		this.mAnimalSkin.hidden = false;
		this.mAnimalSkin.SetPosition(new Vector2(518f, 77f));
		this.mAnimalSkin.SetDrawLayer(0);
		this.mAnimalSkin.SetZ(-760f);
		this.mCaveLeft = SpriteSet.InstanciateSprite("cave_left");
		this.mCaveLeft.hidden = false;
		this.mCaveLeft.SetPosition(new Vector2(0f, 422f));
		this.mCaveLeft.SetDrawLayer(0);
		this.mCaveLeft.SetZ(-740f);
		this.mBigRock = SpriteSet.InstanciateSprite("rock_big");
		this.mBigRock.hidden = false;
		this.mBigRock.SetPosition(new Vector2(0f, 605f).Offset3_2(Vector2.up * -32f));
		this.mBigRock.SetDrawLayer(1);
		this.mBigRock.SetZ(-780f);
		this.mCaveRight = SpriteSet.InstanciateSprite("cave_right");
		this.mCaveRight.hidden = false;
		this.mCaveRight.SetPosition(new Vector2(518f, 422f));
		this.mCaveRight.SetDrawLayer(0);
		this.mCaveRight.SetZ(-750f);
		// The Touti and cat are always built; the side character comes last and fills the shared
		// left-character fields.
		this.CreateToutieSpritesAndAnim();
		this.CreateCatSpritesAndAnim();
		// The integer overload of Random.Range excludes the upper bound, so sideCharacter is 0, 1 or 2 and
		// every case below is hit. The side-character fields are therefore always set before
		// Update reads them.
		int sideCharacter = UnityEngine.Random.Range(0, 3);
		switch (sideCharacter)
		{
		case 0:
			this.CreateSenmoutSpriteAndAnim();
			break;
		case 1:
			this.CreateHattieSpriteAndAnim();
			break;
		case 2:
			this.CreateHappouSpriteAndAnim();
			break;
		}
	}

	private void CreateToutieSpritesAndAnim()
	{
		this.mToutiBody = SpriteSet.InstanciateSprite("touti_body");
		this.mToutiBody.hidden = false;
		this.mToutiBody.SetPosition(new Vector2(825f, 374f));
		this.mToutiBody.SetDrawLayer(-1);
		// The body's Z of -805 sits between the eye animation at -806 and the moving eyes at -804.
		this.mToutiBody.SetZ(toutiZ);
		this.mToutiEyeAnimation = new MenuGUIAnimatedObject();
		this.mToutiEyeAnimation.Init("touti_anim", new Vector2(825f, 374f), 2, -806);
		this.mToutiEyeAnimation.AddSpriteAnimation("_default", 5, 10);
		this.mToutiMovingEyes = new EyeMovingCharacter();
		this.mToutiMovingEyes.Init("touti_right_eye", "touti_left_eye", "touti_eyes_bg", new Vector2(980f, 496f), new Vector2(936f, 512f), new Vector2(28f, 79f), -804f);
		Vector2[] positions = new Vector2[]
		{
			new Vector2(0f, 0f),
			new Vector2(868f, 629f),
			new Vector2(311f, 658f),
			new Vector2(761f, 141f),
			new Vector2(149f, 333f)
		};
		this.mToutiMovingEyes.SetFreeLookingEye(positions, 3, 15);
	}

	private void CreateCatSpritesAndAnim()
	{
		this.mCatEyeAnimation = new MenuGUIAnimatedObject();
		this.mCatEyeAnimation.Init("cat_anim", new Vector2(825f, 375f), 4, -806);
		this.mCatEyeAnimation.AddSpriteAnimation("_default", 5, 10);
		// The purring sound is tied to the start of the "_default" clip rather than played here.
		this.mCatEyeAnimation.PlaySoundOnAnimStart("_default", "009_cat_purring");
		this.mCatMovingEyes = new EyeMovingCharacter();
		this.mCatMovingEyes.Init("cat_right_eye", "cat_left_eye", "cat_eyes_bg", new Vector2(900f, 612f), new Vector2(860f, 612f), new Vector2(33f, 80f), -804f);
	}

	/// <summary>
	/// The Senmout, Hattie and Happou builders all write the same three left-character fields, so
	/// only the one chosen in CreateSprites exists and Update drives it without knowing which.
	/// </summary>
	private void CreateSenmoutSpriteAndAnim()
	{
		this.mLeftCharacterBody = SpriteSet.InstanciateSprite("senmout_body");
		this.mLeftCharacterBody.hidden = false;
		this.mLeftCharacterBody.SetPosition(new Vector2(-1f, 98f));
		this.mLeftCharacterBody.SetDrawLayer(-1);
		this.mLeftCharacterBody.SetZ(-742f);
		this.mLeftCharacterEyeAnimation = new MenuGUIAnimatedObject();
		this.mLeftCharacterEyeAnimation.Init("senmout_anim", new Vector2(-1f, 98f), 2, -743);
		this.mLeftCharacterEyeAnimation.AddSpriteAnimation("_default", 5, 10);
		this.mLeftCharacterMovingEyes = new EyeMovingCharacter();
		this.mLeftCharacterMovingEyes.Init("senmout_right_eye", "senmout_left_eye", "senmout_eyes_bg", new Vector2(124f, 161f), new Vector2(154f, 170f), new Vector2(0f, 0f), -741f);
		this.mLeftCharacterMovingEyes.SetEyeOffsetFromCenter(new Vector3(-1f, 2f, 0f));
	}

	private void CreateHattieSpriteAndAnim()
	{
		this.mLeftCharacterBody = SpriteSet.InstanciateSprite("hattie_body");
		this.mLeftCharacterBody.hidden = false;
		this.mLeftCharacterBody.SetPosition(new Vector2(-2f, 130f));
		this.mLeftCharacterBody.SetDrawLayer(-1);
		this.mLeftCharacterBody.SetZ(-742f);
		this.mLeftCharacterEyeAnimation = new MenuGUIAnimatedObject();
		this.mLeftCharacterEyeAnimation.Init("hattie_anim", new Vector2(-2f, 126f), 2, -743);
		this.mLeftCharacterEyeAnimation.AddSpriteAnimation("_default", 5, 10);
		this.mLeftCharacterMovingEyes = new EyeMovingCharacter();
		this.mLeftCharacterMovingEyes.Init("hattie_right_eye", "hattie_left_eye", "hattie_eyes_bg", new Vector2(150f, 234f), new Vector2(115f, 231f), new Vector2(0f, 20f), -741f);
		this.mLeftCharacterMovingEyes.SetEyeOffsetFromCenter(new Vector3(-2f, 0f, 0f));
	}

	private void CreateHappouSpriteAndAnim()
	{
		this.mLeftCharacterBody = SpriteSet.InstanciateSprite("hapou_body");
		this.mLeftCharacterBody.hidden = false;
		this.mLeftCharacterBody.SetPosition(new Vector2(-5f, 224f));
		this.mLeftCharacterBody.SetDrawLayer(-1);
		this.mLeftCharacterBody.SetZ(-742f);
		this.mLeftCharacterEyeAnimation = new MenuGUIAnimatedObject();
		this.mLeftCharacterEyeAnimation.Init("hapou_anim", new Vector2(-4f, 224f), 2, -743);
		this.mLeftCharacterEyeAnimation.AddSpriteAnimation("_default", 5, 10);
		this.mLeftCharacterMovingEyes = new EyeMovingCharacter();
		this.mLeftCharacterMovingEyes.Init("hapou_right_eye", "hapou_left_eye", "hapou_eyes_bg", new Vector2(183f, 331f), new Vector2(143f, 320f), new Vector2(0f, 0f), -741f);
		this.mLeftCharacterMovingEyes.SetEyeOffsetFromCenter(new Vector3(-4f, 2f, 0f));
	}

	/// <summary>
	/// Advances the left cave's transform, then each character's moving eyes before its eye
	/// animation, then the timer; the callback check reads the timer only after this frame's timer
	/// update.
	/// </summary>
	public void Update()
	{
		this.mCaveLeft.Transform();
		this.mToutiMovingEyes.Update();
		this.mToutiEyeAnimation.Update();
		this.mCatMovingEyes.Update();
		this.mCatEyeAnimation.Update();
		this.mLeftCharacterMovingEyes.Update();
		this.mLeftCharacterEyeAnimation.Update();
		this.timer.Update();
		// The delegate is nulled right after it runs, so it fires once per assignment; a handler
		// set after the timer reaches zero fires on the next Update.
		if (this.timer.getTime() >= 0f && this.endOfAnimation != null)
		{
			this.endOfAnimation();
			this.endOfAnimation = null;
		}
	}

	/// <summary>
	/// Left null, nothing is called; Update invokes it and then clears it.
	/// </summary>
	public MenuGUIManager.EndOfAnimation endOfAnimation;

	private Sprite mCaveLeft;

	private Sprite mBigRock;

	private Sprite mCaveRight;

	private Sprite mAnimalSkin;

	private Sprite mToutiBody;

	private EyeMovingCharacter mToutiMovingEyes;

	private MenuGUIAnimatedObject mToutiEyeAnimation;

	private EyeMovingCharacter mCatMovingEyes;

	private MenuGUIAnimatedObject mCatEyeAnimation;

	private Sprite mLeftCharacterBody;

	private EyeMovingCharacter mLeftCharacterMovingEyes;

	private MenuGUIAnimatedObject mLeftCharacterEyeAnimation;

	private Timer timer;

	/// <summary>
	/// Used only for the Touti body's Z.
	/// </summary>
	private const int toutiZ = -805;

	public delegate void EndOfAnimation();
}
