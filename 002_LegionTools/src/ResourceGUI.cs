/*
 * Builds and drives the in-game top bar: resource counters with icons, a menu button, a vertical
 * level-time bar with an end-of-time beetle sprite, and a checklist of objectives. Init must run
 * first, since it creates every sprite, text mesh and tween target, lays them out through
 * PositionGUI and registers for scenario events; until then Update does nothing. Each frame Update
 * copies counts from ResourceManager into the texts and ticks objective checkmarks and their glow
 * feedback. It also drives the timer sound, bar color and beetle tweens from the level progress,
 * and swaps worker and priest icons when the spruce type changes. PositionGUI runs again whenever
 * the screen size differs from the size it last recorded.
 */
using System;
using System.Collections.Generic;
using LegionTools.Tutorial;
using UnityEngine;

public class ResourceGUI : MonoBehaviour
{
	/// <summary>
	/// Boxes, checkmarks, icons and objective texts all use SpriteZ, while the resource counters
	/// sit one unit away at TextZ; PositionGUI reapplies these depths on every layout.
	/// </summary>
	const float SpriteZ = -727f;
	const float TextZ = -726f;
	
	//Background
	Sprite mEggBackgroundSprite;
	Sprite mMenuBackgroundSprite;
	Sprite mMiddleBackgroundSprite;
	Sprite mObjectiveBackgroundSprite;
	Sprite mTimerBackgroundSprite;
	
	//Menu buttons
	Button mMenuButton;
	
	//Icon sprites
	Sprite mGoldSprite;
	Sprite mStoneSprite;
	Sprite mWorkerSprite;
	Sprite mPriestSprite;
	Sprite mJoySprite;
	Sprite mEggSprite;
	Sprite mBeetleTimerSprite;
	
	//Level time progression
	AudioSource mTimerSound;
	ProgressBar mLevelTimeProgressBar;
	GameObject mLevelTimeProgressBarObject;
	
	
	//Text
	TextMesh mGoldText;
	TextMesh mStoneText;
	TextMesh mPriestText;
	TextMesh mWorkerText;
	TextMesh mJoyText;
	TextMesh mEggText;
	
	//Objectives
	Dictionary<Objective, Sprite> mCheckboxes = new Dictionary<Objective, Sprite>();
	/// <summary>
	/// This map and the three next to it are keyed by objective and filled together in Init. They
	/// must hold every objective in ObjectiveManager.Objectives, because Update indexes
	/// mCheckboxes, mObjectivesText and mObjectivesGlowSprite without checking.
	/// </summary>
	Dictionary<Objective, Sprite> mBoxes = new Dictionary<Objective, Sprite>();
	Dictionary<Objective, TextMesh> mObjectivesText = new Dictionary<Objective, TextMesh>();
	Dictionary<Objective, Sprite> mObjectivesGlowSprite = new Dictionary<Objective, Sprite>();
	/// <summary>
	/// Update returns at once until Init sets this, so no field is read before the sprites exist.
	/// </summary>
	bool mInitialized = false;
	/// <summary>
	/// Shared by TimeOverActions and StartWonWithGoldAnimation, so only the first of the two
	/// replaces the beetle tween; nothing here resets it.
	/// </summary>
	bool mBeetleTweenStarted = false;
	
	/// <summary>
	/// Starts at None, so the first Update swaps icons only if CharacterManager reports another
	/// type.
	/// </summary>
	private SpruceType mCurrentSpruceUpIcon = SpruceType.SpruceType_None;
	
	public void Init()
	{
		mInitialized = true;
		
		Vector2 offset = new Vector2(32, 64);
												
		// The button prefab gets a QuitToMenu component before its Button is configured with
		// sprite names, position and a localised "MENU" label.
		GameObject menuButtonObject = GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;	
		menuButtonObject.AddComponent<QuitToMenu>();
		
		mMenuButton = menuButtonObject.GetComponent<Button>();
		Vector2 position = new Vector2(0f, 110f).Offset3_2(offset);
		Button.TextLabel textLabel = new Button.TextLabel();
		textLabel.characterSize = 26;
		textLabel.color = new Color(125f/255f, 5f/255f, 0);
        textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
        textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		textLabel.textFromLocal = true;
		textLabel.text = "MENU";
		mMenuButton.Init("button_menu", "button_menu_down", "button_menu_rollover", string.Empty, position, "quit_to_menu", 0, true, false, false, string.Empty, string.Empty, textLabel);
		mMenuButton.SetDrawLayer(4);
		
		// Margins of 20 above and below and 10 on each side are handed to the button's collider.
		Button.ColliderResize colliderResize = new Button.ColliderResize();
        colliderResize.top = 20;
        colliderResize.bottom = 20;
        colliderResize.left = 10;
        colliderResize.right = 10;
		mMenuButton.SetColliderResize(colliderResize);
        
		
		// Icons & backgrounds
		mGoldSprite = SpriteSet.InstanciateSprite("top_icon_steak");
		mStoneSprite = SpriteSet.InstanciateSprite("top_icon_rock");
		mWorkerSprite = SpriteSet.InstanciateSprite("top_icon_man");
		mPriestSprite = SpriteSet.InstanciateSprite("top_icon_woman");
		mJoySprite = SpriteSet.InstanciateSprite("top_icon_civilization");
		mEggSprite = SpriteSet.InstanciateSprite("top_icon_egg");
		mEggBackgroundSprite = SpriteSet.InstanciateSprite("bar_egg");
		mMenuBackgroundSprite = SpriteSet.InstanciateSprite("bar_top_menu");
		mMiddleBackgroundSprite = SpriteSet.InstanciateSprite("bar_top_left");
		mObjectiveBackgroundSprite = SpriteSet.InstanciateSprite("bar_top_right");
		mTimerBackgroundSprite = SpriteSet.InstanciateSprite("bar_left_time");
		
		
		mLevelTimeProgressBarObject = GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/ProgressBar")) as GameObject;
		mLevelTimeProgressBar = mLevelTimeProgressBarObject.GetComponent<ProgressBar>();		
		mBeetleTimerSprite = SpriteSet.InstanciateSprite("icon_amber");
		
		Vector2 posBar = new Vector2(6f, 338f);
		mLevelTimeProgressBar.Init("time_bar_countdown_back", "time_bar_countdown_warning", "time_bar_countdown_front", posBar.Offset3_2(offset), new Vector2(12,7), ProgressBar.Orientation.Vertical, ProgressBar.Direction.Empty);
		// The bar reads its fill from ResourceManager.GetProgress through this delegate; Update
		// tests the same value against 1 to detect that time is over.
		mLevelTimeProgressBar.SetDelegate(new ProgressBar.ProgressBarDelegate(ResourceManager.Instance().GetProgress));
		
		mEggBackgroundSprite.SetDrawLayer(2);
		mMenuBackgroundSprite.SetDrawLayer(3);
		mMiddleBackgroundSprite.SetDrawLayer(1);
		mObjectiveBackgroundSprite.SetDrawLayer(0);
		mTimerBackgroundSprite.SetDrawLayer(4);
		
		mGoldSprite.SetDrawLayer(2);
		mStoneSprite.SetDrawLayer(2);
		mWorkerSprite.SetDrawLayer(2);
		mPriestSprite.SetDrawLayer(2);
		mJoySprite.SetDrawLayer(2);
		mEggSprite.SetDrawLayer(3);
		mBeetleTimerSprite.SetDrawLayer(7);
				
		// Six counters come from the same text prefab, each scaled to 0.28; their positions are
		// set in PositionGUI.
		GameObject textGoldObject = GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlack")) as GameObject;
		mGoldText = textGoldObject.GetComponent<TextMesh>();
		mGoldText.transform.localScale = new Vector3(0.28f, 0.28f, 1);
		GameObject textStoneObject = GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlack")) as GameObject;
		mStoneText = textStoneObject.GetComponent<TextMesh>();
		mStoneText.transform.localScale = new Vector3(0.28f, 0.28f, 1);
		GameObject textPriestObject = GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlack")) as GameObject;
		mPriestText = textPriestObject.GetComponent<TextMesh>();
		mPriestText.transform.localScale = new Vector3(0.28f, 0.28f, 1);
		GameObject textWorkerObject = GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlack")) as GameObject;
		mWorkerText = textWorkerObject.GetComponent<TextMesh>();
		mWorkerText.transform.localScale = new Vector3(0.28f, 0.28f, 1);
		GameObject textJoyObject = GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlack")) as GameObject;
		mJoyText = textJoyObject.GetComponent<TextMesh>();
		mJoyText.transform.localScale = new Vector3(0.28f, 0.28f, 1);
		GameObject textEggObject = GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlack")) as GameObject;
		mEggText = textEggObject.GetComponent<TextMesh>();
		mEggText.transform.localScale = new Vector3(0.28f, 0.28f, 1);
		
		// This runs before the objective loop, so PositionGUI's objective pass finds mBoxes empty
		// and stops at the first objective. The loop below places boxes, checkmarks and texts
		// itself with its own offsets (41, 34, 35); PositionGUI's offsets (64, 59, 60) apply only
		// from the next screen-size change.
		PositionGUI();
		
		//Objectives
		int itemIndex = 0;
		foreach(Objective objective in ObjectiveManager.Objectives)
		{
			// When more than one is required the "_PLU" key is looked up instead, and any "%%" in
			// the localised text becomes the count; with a count of 3 the plural key is used and
			// "%%" turns into "3".
			int count = objective.FirstRequiredValue;
			string description = objective.Description;
			if(count > 1)
			{
				description = objective.Description + "_PLU";
			}
			GameObject objectiveText = LocalizationManager.CreateTextMeshFromLocale(description, "TextLithosBlack");
			TextMesh text = objectiveText.GetComponent<TextMesh>();
			text.text = text.text.Replace("%%", count.ToString());
			// Rows are 22 units apart. Text y is the negated background y minus 35 minus 22 per
			// row, while sprites use positive y, so the third objective (index 2) sits 44 units
			// past the first in both systems.
			text.transform.position = new Vector3(mObjectiveBackgroundSprite.GetPosition().x + 56, -mObjectiveBackgroundSprite.GetPosition().y - 35 + itemIndex * -22, SpriteZ);
			objective.textMesh = text;
			
			Sprite box = SpriteSet.InstanciateSprite("icon_objectif_off");
									
			box.SetDrawLayer(2);
			mBoxes.Add(objective, box);
			
			Sprite checkbox = SpriteSet.InstanciateSprite("icon_objectif_on");
			
			checkbox.SetDrawLayer(3);
			// The checkmark starts hidden and Update reveals it when the objective reports
			// completion.
			checkbox.hidden = true;
			mCheckboxes.Add(objective, checkbox);	
		
			box.SetPosition(new Vector2(mObjectiveBackgroundSprite.GetPosition().x + 31, mObjectiveBackgroundSprite.GetPosition().y + 41 + itemIndex * 22));
			checkbox.SetPosition(new Vector2(mObjectiveBackgroundSprite.GetPosition().x + 34, mObjectiveBackgroundSprite.GetPosition().y + 34 + itemIndex * 22));
			box.SetZ(SpriteZ);
			checkbox.SetZ(SpriteZ);
			
			mObjectivesText.Add(objective, text);
			// Each objective gets its own hidden glow sprite whose disabled fade tween waits for
			// PlayObjectiveCompleteFeedback.
			mObjectivesGlowSprite.Add(objective, InitObjectiveFeedback());
			
			itemIndex++;
		}
		
		
		//Hides the joy pannel at the beginning
		if(LevelLoader.Instance.GetCurrentLevel() < 13)
		{
			mJoySprite.hidden = true;
			mJoyText.renderer.enabled = false;
		}
		
		//Hides the egg pannel at the beginning
		if(LevelLoader.Instance.GetCurrentLevel() < 9)
		{
			mEggSprite.hidden = true;
			mEggText.renderer.enabled = false;
		}
		
		// OnScenarioEvent receives nothing until this registration.
		ScenarioManager.RegisterBeginEvent(new ScenarioManager.ScenarioEventDelegate(OnScenarioEvent));
	}
	
	/// <summary>
	/// Each getter returns the icon's current center. GetWorkerPosition reads whichever sprite
	/// CheckSpruceUpAndUpdateIcon last installed.
	/// </summary>
	public Vector2 GetGoldPosition()
	{
		return mGoldSprite.GetCenterPosition();
	}
	
	public Vector2 GetStonePosition()
	{
		return mStoneSprite.GetCenterPosition();
	}
	
	public Vector2 GetJoyPosition()
	{
		
		return mJoySprite.GetCenterPosition();
	}
	
	public Vector2 GetWorkerPosition()
	{
		return mWorkerSprite.GetCenterPosition();
	}
	
	/// <summary>
	/// Static, so it depends only on the SpriteZ constant. The glow starts hidden and fully
	/// transparent. Its tween holds two alpha steps: a bouncing fade to 1 over 2 seconds, then,
	/// after a 4 second delay, a fade back to 0. The tween stays disabled with looping off until
	/// PlayObjectiveCompleteFeedback enables and starts it.
	/// </summary>
	static private Sprite InitObjectiveFeedback()
	{
		Sprite glowSprite;
		glowSprite = SpriteSet.InstanciateSprite("glow_text");
		glowSprite.hidden = true;
		glowSprite.SetZ(SpriteZ);
		glowSprite.SetDrawLayer(6);
		glowSprite.SetColor(new Color(0f,0f,0f,0f));
		UnityTween tween = glowSprite.GetGameObject().AddComponent<UnityTween>();	
		
		tween.spriteAlphas = new TweenSpriteAlphaObject[2];
		
		TweenSpriteAlphaObject fadeIn = new TweenSpriteAlphaObject(glowSprite);
		fadeIn.delay = 0f;
		fadeIn.ease = Ease.EaseOutBounce;
		fadeIn.totalTime = 2f;
		fadeIn.tweenValue = 1f;
		tween.spriteAlphas[0] = fadeIn;
		
		TweenSpriteAlphaObject fadeOut = new TweenSpriteAlphaObject(glowSprite);
		fadeOut.delay = 4f;
		fadeOut.ease = Ease.EaseInBounce;
		fadeOut.totalTime = 2f;
		fadeOut.tweenValue = 0f;
		tween.spriteAlphas[1] = fadeOut;
		
		tween.loopArray = false;
		tween.enabled = false;
		return glowSprite;
	}
	
	/// <summary>
	/// Stops the looping timer sound, if TimeThresholdReached started one, whenever the component
	/// is disabled.
	/// </summary>
	void OnDisable()
	{
		if (mTimerSound != null)
          	AudioManager.StopLoopingSFX(mTimerSound);
	}
	
	/// <summary>
	/// Ignores events whose target is not a HUD target, and any HUD target name not listed. Each
	/// case finds the scene object named TutorialAnimation and points an arrow at one HUD element,
	/// offset from that element's current position. Joy and objectives use an up-right arrow with a
	/// leftward offset; the others use an up-left arrow.
	/// </summary>
	public void OnScenarioEvent(ScenarioManager.ScenarioEvent scenarioEvent)
    {
        ScenarioManager.ScenarioAnimationTarget.HUD hudTarget = scenarioEvent.Target as ScenarioManager.ScenarioAnimationTarget.HUD;
        if (null == hudTarget)
            return;

        switch (hudTarget.Target)
        {
            case "gold":
                {
                    TutorialAnimation animation = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
                    animation.DisplayTutorialAnimation(mGoldText.transform.position + new Vector3(65, 85).Offset3_2(new Vector3(0, 128, 0)), TutorialAnimationType.arrow_on_top_up_left);
                }
                break;
            case "stone":
                {
                    TutorialAnimation animation = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
                    animation.DisplayTutorialAnimation(mStoneText.transform.position + new Vector3(50, 85).Offset3_2(new Vector3(0, 128, 0)), TutorialAnimationType.arrow_on_top_up_left);
                }
                break;
            case "worker":
                {
                    TutorialAnimation animation = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
                    animation.DisplayTutorialAnimation(mWorkerText.transform.position + new Vector3(50, 85).Offset3_2(new Vector3(0, 128, 0)), TutorialAnimationType.arrow_on_top_up_left);
                }
                break;
            case "priest":
                {
                    TutorialAnimation animation = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
                    animation.DisplayTutorialAnimation(mPriestText.transform.position + new Vector3(50, 85).Offset3_2(new Vector3(0, 128, 0)), TutorialAnimationType.arrow_on_top_up_left);
                }
                break;
            case "joy":
                {
                    TutorialAnimation animation = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
                    animation.DisplayTutorialAnimation(mJoyText.transform.position + new Vector3(-60, 85).Offset3_2(new Vector3(0, 128, 0)), TutorialAnimationType.arrow_on_top_up_right);
                }
                break;
            case "egg":
                {
                    TutorialAnimation animation = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
                    animation.DisplayTutorialAnimation(mEggText.transform.position + new Vector3(65, 210).Offset3_2(new Vector3(0, 128, 0)), TutorialAnimationType.arrow_on_top_up_left);
                }
                break;
            // Both time bar cases measure from the bar's ScreenPosition rather than from a text
            // transform.
            case "timebar":
                {
                    TutorialAnimation animation = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
                    animation.DisplayTutorialAnimation(mLevelTimeProgressBar.ScreenPosition + new Vector2(48, -120), TutorialAnimationType.arrow_on_top_up_left);
                }
                break;
            case "timebarbonus":
                {
                    TutorialAnimation animation = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
                    animation.DisplayTutorialAnimation(mLevelTimeProgressBar.ScreenPosition + new Vector2(62, 80), TutorialAnimationType.arrow_on_top_up_left);
                }
                break;
            case "objectives":
                {
                    TutorialAnimation animation = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
                    animation.DisplayTutorialAnimation(mObjectiveBackgroundSprite.GetCenterPosition() + new Vector2(-120, 57), TutorialAnimationType.arrow_on_top_up_right);
                }
                break;
        }
    }
	
	void Update()
	{
		if (!mInitialized)
			return;
		
		// lastW and lastH are written at the end of each PositionGUI, so a resize triggers exactly
		// one relayout.
		if (Screen.width != lastW || Screen.height != lastH)
			PositionGUI();
		
		UpdateResourceCount();
		mBeetleTimerSprite.Transform();
		
		foreach( Objective objective in ObjectiveManager.Objectives)
		{
			// True only when the display disagrees with the state: completed but the checkmark is
			// hidden, or not completed but it is shown. The checkmark is then corrected, and the
			// feedback plays only on the change to completed.
			if(objective.IsCompleted() == mCheckboxes[objective].hidden)
			{
				mCheckboxes[objective].hidden = !objective.IsCompleted();
				if(objective.IsCompleted())
				{
					PlayObjectiveCompleteFeedback(mObjectivesText[objective], mObjectivesGlowSprite[objective]);
				}
			}
			// A glow is moved through Transform only while it is visible.
			if(!mObjectivesGlowSprite[objective].hidden)
			{
				mObjectivesGlowSprite[objective].Transform();
			}
		}
		
		//Sound so it doesn't conflicts with the scenarios heard
        if (ScenarioManager.ScenarioDisplayed && mTimerSound != null)
            mTimerSound.Stop();

        // Time over takes priority. The threshold branch needs mTimerSound to be null, so it
        // starts the looping sound at most once; Stop leaves the field set, so a stopped sound is
        // not restarted.
        if (ResourceManager.Instance().GetProgress() >= 1)
        {
            //Timeover
            if (mTimerSound != null)
                mTimerSound.Stop();

            TimeOverActions();
        }
        else if (ResourceManager.Instance().IsSoundThresholdReached() && mTimerSound == null)
        {
            TimeThresholdReached();
        }
		
		// The color is recomputed every frame: gray while time is stopped, red once past the sound
		// threshold, blue otherwise.
		if(!ResourceManager.Instance().IsTimeRunning())
		{
			mLevelTimeProgressBar.ChangeColor(ProgressBar.BarColor.gray);
		}
		else if(ResourceManager.Instance().IsSoundThresholdReached())
		{
			mLevelTimeProgressBar.ChangeColor(ProgressBar.BarColor.red);
		}
		else
		{
			mLevelTimeProgressBar.ChangeColor(ProgressBar.BarColor.blue);
		}

        if (ObjectiveManager.LevelCompleted)
        {
            // Stop displaying sound of the timer
            if (mTimerSound != null)
                mTimerSound.Stop();
        }
		
		// Runs last each frame, after the counters and the timer have been updated.
		CheckSpruceUpAndUpdateIcon();
	}
	
	/// <summary>
	/// Runs from Update the first time the sound threshold is reached. Besides starting the loop,
	/// it adds a looping two-step scale pulse to the beetle: up to 1.1 over 0.25 seconds, then,
	/// after a 0.25 second delay, back to 1 over 0.25 seconds.
	/// </summary>
	private void TimeThresholdReached()
	{
		// Start timer pulsating 
        mTimerSound = AudioManager.PlayLoopingSFX("004_time_up_loop");
		mLevelTimeProgressBar.ChangeColor(ProgressBar.BarColor.red);
		// Set Pulsating animation
		
		UnityTween tween = mBeetleTimerSprite.GetGameObject().AddComponent<UnityTween>();		
		tween.scales = new TweenScaleObject[2];
		
		TweenScaleObject grow = new TweenScaleObject();
		grow.delay = 0f;
		grow.ease = Ease.EaseOutSine;
		grow.totalTime = 0.25f;
		grow.tweenValue = new Vector3(1.1f, 1.1f, 1.1f);
		tween.scales[0] = grow;
		
		TweenScaleObject shrink = new TweenScaleObject();
		shrink.delay = 0.25f;
		shrink.ease = Ease.EaseInSine;
		shrink.totalTime = 0.25f;
		shrink.tweenValue = new Vector3(1f, 1f, 1f);
		tween.scales[1] = shrink;	
		
		tween.loopArray = true;
	}
	
	/// <summary>
	/// Rebuilds the worker and priest icons when the spruce type changes. Their positions are read
	/// before FreeSprite; new sprites for the type are then created and put back at those
	/// positions, at SpriteZ and on draw layer 3.
	/// </summary>
	void CheckSpruceUpAndUpdateIcon()
	{
		if( mCurrentSpruceUpIcon != CharacterManager.Instance().GetCurrentSpruceType() )
		{
			mCurrentSpruceUpIcon = CharacterManager.Instance().GetCurrentSpruceType();

			Vector2 workerPosition = mWorkerSprite.GetPosition();
			Vector2 priestPosition = mPriestSprite.GetPosition();
			
			mWorkerSprite.FreeSprite();
			mPriestSprite.FreeSprite();

			if( mCurrentSpruceUpIcon == SpruceType.SpruceType_None )
			{
				mWorkerSprite = SpriteSet.InstanciateSprite("top_icon_man");
				mPriestSprite = SpriteSet.InstanciateSprite("top_icon_woman");
			}
			else if (mCurrentSpruceUpIcon == SpruceType.SpruceType_FirstSet )
			{
				mWorkerSprite = SpriteSet.InstanciateSprite("top_icon_brown_mamoth");
				mPriestSprite = SpriteSet.InstanciateSprite("top_icon_white_mamoth");
			}
			else if (mCurrentSpruceUpIcon == SpruceType.SpruceType_SecondSet )
			{
				mWorkerSprite = SpriteSet.InstanciateSprite("top_icon_triceratops");
				mPriestSprite = SpriteSet.InstanciateSprite("top_icon_ostrish");
			}
			
			mWorkerSprite.SetPosition(workerPosition);
			mWorkerSprite.SetZ(SpriteZ);
			mWorkerSprite.SetDrawLayer(3);
			mPriestSprite.SetPosition(priestPosition);
			mPriestSprite.SetZ(SpriteZ);
			mPriestSprite.SetDrawLayer(3);
		}
	}
	
	/// <summary>
	/// Plays the time-up sound, then shrinks the beetle to zero scale while fading its alpha to 0,
	/// both over 0.75 seconds. The flag turns every later call from Update into a no-op.
	/// </summary>
	void TimeOverActions()
	{
		if (!mBeetleTweenStarted)
		{	
            AudioManager.PlaySFX("003_time_up");
			mBeetleTweenStarted = true;

			// The looping pulse of TimeThresholdReached, if any, gives way to this tween.
			UnityEngine.Object.Destroy(mBeetleTimerSprite.GetGameObject().GetComponent<UnityTween>());
            UnityTween tween = mBeetleTimerSprite.GetGameObject().AddComponent<UnityTween>();
			tween.scales = new TweenScaleObject[1];
			
			TweenScaleObject shrink = new TweenScaleObject();
			shrink.delay = 0f;
			shrink.ease = Ease.EaseOutSine;
			shrink.totalTime = 0.75f;
			shrink.tweenValue.x = 0f;
			shrink.tweenValue.y = 0f;
			shrink.tweenValue.z = 0f;
			tween.scales[0] = shrink;
			
			tween.spriteAlphas = new TweenSpriteAlphaObject[1];
			TweenSpriteAlphaObject fadeOut = new TweenSpriteAlphaObject(mBeetleTimerSprite);
			fadeOut.delay = 0f;
			fadeOut.ease = Ease.EaseOutSine;
			fadeOut.totalTime = 0.75f;
			fadeOut.tweenValue = 0f;
			tween.spriteAlphas[0] = fadeOut;	
		}
	}

    /// <summary>
    /// Ends the beetle differently: any existing tween is removed, and the sprite grows to 1.5 in x
    /// and y while fading out over 0.75 seconds. It shares the flag with TimeOverActions, so
    /// whichever runs first wins.
    /// </summary>
    public void StartWonWithGoldAnimation()
    {
		if (!mBeetleTweenStarted)
		{
			mBeetleTweenStarted = true;
			UnityEngine.Object.Destroy(mBeetleTimerSprite.GetGameObject().GetComponent<UnityTween>());
			UnityTween tween = mBeetleTimerSprite.GetGameObject().AddComponent<UnityTween>();	
			tween.scales = new TweenScaleObject[1];
					
			TweenScaleObject grow = new TweenScaleObject();
			grow.delay = 0f;
			grow.ease = Ease.EaseOutSine;
			grow.totalTime = 0.75f;       
			grow.tweenValue.x = 1.5f;
			grow.tweenValue.y = 1.5f;
			grow.tweenValue.z = 1f;
			tween.scales[0] = grow;
			
			tween.spriteAlphas = new TweenSpriteAlphaObject[1];
			TweenSpriteAlphaObject fadeOut = new TweenSpriteAlphaObject(mBeetleTimerSprite);
			fadeOut.delay = 0f;
			fadeOut.ease = Ease.EaseInSine;
			fadeOut.totalTime = 0.75f;
			fadeOut.tweenValue = 0f;
			tween.spriteAlphas[0] = fadeOut;	
		}
	}
	
	/// <summary>
	/// Places the glow left of the text. Its x is the bounds center minus half the width minus 10,
	/// and its y is the negated center minus half the height minus 15. For center (200, -50) and
	/// size (80, 20), the glow goes to (150, 25).
	/// </summary>
	private static void PlayObjectiveCompleteFeedback(TextMesh text, Sprite sprite)
	{
		Vector3 targetPosition = text.renderer.bounds.center ;
		sprite.SetPosition(new Vector2(targetPosition.x - text.renderer.bounds.size.x/2 - 10, -targetPosition.y -text.renderer.bounds.size.y/2 - 15));
		sprite.SetZ(SpriteZ);
		sprite.hidden = false;
		UnityTween tween = sprite.GetGameObject().GetComponent<UnityTween>();
		tween.enabled = true;
		tween.Start();
		
		UnityTween tweenText = text.gameObject.GetComponent<UnityTween>();
		if(tweenText == null)
			tweenText = text.gameObject.AddComponent<UnityTween>();
		// Reuses the text's tween if it has one, replacing its step arrays. After 0.5 seconds the
		// text grows by 10 percent and rises 2 units; after a 4 second delay, both return to the
		// scale and local position read during this call.
		tweenText.scales = new TweenScaleObject[2];
		
		TweenScaleObject growScale = new TweenScaleObject();
		growScale.delay = 0.5f;
		growScale.ease = Ease.EaseOutBounce;
		growScale.totalTime = 1f;
		growScale.tweenValue = new Vector3(text.transform.localScale.x*1.1f, text.transform.localScale.y*1.1f, text.transform.localScale.z*1.1f);
		tweenText.scales[0] = growScale;
		
		TweenScaleObject restoreScale = new TweenScaleObject();
		restoreScale.delay = 4f;
		restoreScale.ease = Ease.EaseOutBounce;
		restoreScale.totalTime = 1f;
		restoreScale.tweenValue = text.transform.localScale;
		tweenText.scales[1] = restoreScale;	
		
		tweenText.positions = new TweenPositionObject[2];
		
		TweenPositionObject risePosition = new TweenPositionObject();
		risePosition.delay = 0.5f;
		risePosition.ease = Ease.EaseOutBounce;
		risePosition.totalTime = 1f;
		risePosition.tweenValue = new Vector3(text.transform.localPosition.x, text.transform.localPosition.y + 2f, text.transform.localPosition.z);
		tweenText.positions[0] = risePosition;
		
		TweenPositionObject restorePosition = new TweenPositionObject();
		restorePosition.delay = 4f;
		restorePosition.ease = Ease.EaseOutBounce;
		restorePosition.totalTime = 1f;
		restorePosition.tweenValue = text.transform.localPosition;
		tweenText.positions[1] = restorePosition;	
	}
	
	/// <summary>
	/// Rewritten every frame from ResourceManager. Priests and workers show available over total,
	/// so two free of five reads "2/5".
	/// </summary>
	private void UpdateResourceCount()
	{
		mGoldText.text = ResourceManager.Instance().GetGold().ToString();
		mStoneText.text = ResourceManager.Instance().GetStone().ToString();
		mPriestText.text = ResourceManager.Instance().GetAvailablePriests().ToString() + "/" + ResourceManager.Instance().GetPriests().ToString();
		mWorkerText.text = ResourceManager.Instance().GetAvailableBuilders().ToString() + "/" + ResourceManager.Instance().GetBuilders().ToString();	
		mJoyText.text = ResourceManager.Instance().GetJoy().ToString();
		mEggText.text = ResourceManager.Instance().GetAllEggCount().ToString();
	}
	
	/// <summary>
	/// Zero until the first PositionGUI, which Init calls before Update ever compares them.
	/// </summary>
	private float lastW, lastH;
	
	/// <summary>
	/// Lays out using the current platform ratio.
	/// </summary>
	public void PositionGUI()
	{
		PositionGUI(PlatformConfig.RatioEnum);
	}
	
	public void PositionGUI(PlatformConfig.PlatformRatio ratio)
	{
		Vector3 offset = new Vector3(32, 64);
		// Sprites are placed with offset, while transforms use offsetFlip, whose y is negated;
		// this matches the opposite y sign between sprite positions and transform positions.
		Vector3 offsetFlip = new Vector3(offset.x, -offset.y, offset.z);
		
		// Background tab
		mEggBackgroundSprite.SetPosition(-110f, 44f, offset);
		mMenuBackgroundSprite.SetPosition(-116f, 102f, offset);
		mMiddleBackgroundSprite.SetPosition(-106f, 0f, new Vector2(-32, 64));
		mTimerBackgroundSprite.SetPosition(-10f, 155f, offset);
		
		// Depends on mMiddleBackgroundSprite being positioned first, because the objective
		// background starts 30 units before that sprite's right edge.
		mObjectiveBackgroundSprite.SetPosition(mMiddleBackgroundSprite.GetPosition().x + mMiddleBackgroundSprite.width - 30, 0, new Vector2(0, 36));
		
		mMenuButton.SetButtonPosition(new Vector3(0, 110).Offset3_2(offset));		
		mLevelTimeProgressBarObject.transform.position = new Vector3(3, -363).Offset3_2(offsetFlip);
		
		//Resource sprites
		mGoldSprite.SetPosition(5f, 3f, offset);
		mGoldText.transform.position = new Vector3(50f, -10f, TextZ).Offset3_2(offsetFlip);
		mStoneSprite.SetPosition(136f, 3f, offset);
		mStoneText.transform.position = new Vector3(183f, -10f, TextZ).Offset3_2(offsetFlip);
		mWorkerSprite.SetPosition(264f, 0f, offset);
		mWorkerText.transform.position = new Vector3(318f, -10f, TextZ).Offset3_2(offsetFlip);
		mPriestSprite.SetPosition(391f, 0f, offset);
		mPriestText.transform.position = new Vector3(440f, -10f, TextZ).Offset3_2(offsetFlip);
		mJoySprite.SetPosition(519f, 0f, offset);
		mJoyText.transform.position = new Vector3(573f, -10f, TextZ).Offset3_2(offsetFlip);
		//Egg collecting sprites
		mEggSprite.SetPosition(5f, 54f, offset);
		mEggText.transform.position = new Vector3(50f, -65f, TextZ).Offset3_2(offsetFlip);
        			
		//Ending sprite
		mBeetleTimerSprite.SetPosition(3f, 363f, offset);
		
		//Set drawdepths		
		mEggBackgroundSprite.SetZ(SpriteZ);
		mMenuBackgroundSprite.SetZ(SpriteZ);
		mMiddleBackgroundSprite.SetZ(SpriteZ);
		mObjectiveBackgroundSprite.SetZ(SpriteZ);
		mTimerBackgroundSprite.SetZ(SpriteZ);
		
		mGoldSprite.SetZ(SpriteZ);
		mStoneSprite.SetZ(SpriteZ);
		mWorkerSprite.SetZ(SpriteZ);
		mPriestSprite.SetZ(SpriteZ);
		mJoySprite.SetZ(SpriteZ);
		mBeetleTimerSprite.SetZ(SpriteZ);
		
		mEggSprite.SetZ(SpriteZ);
		
		//Objectives
		int itemIndex = 0;
		foreach(Objective objective in ObjectiveManager.Objectives)
		{
			// Stops at the first objective with no box; during Init, before the objective loop has
			// run, that is the very first one.
			if(!mBoxes.ContainsKey(objective))
				break;
			
			Sprite box = mBoxes[objective];
			Sprite checkbox = mCheckboxes[objective];
			TextMesh text = mObjectivesText[objective];
			
			box.SetPosition(new Vector2(mObjectiveBackgroundSprite.GetPosition().x + 31, mObjectiveBackgroundSprite.GetPosition().y + 64 + itemIndex * 22));
			box.SetDrawLayer(2);
			box.SetZ(SpriteZ);
			checkbox.SetPosition(new Vector2(mObjectiveBackgroundSprite.GetPosition().x + 29, mObjectiveBackgroundSprite.GetPosition().y + 59 + itemIndex * 22));
			checkbox.SetDrawLayer(3);
			checkbox.SetZ(SpriteZ);
			text.transform.position = new Vector3(mObjectiveBackgroundSprite.GetPosition().x + 56, -mObjectiveBackgroundSprite.GetPosition().y - 60 + itemIndex * -22, SpriteZ);
		
			itemIndex++;
		}
		
		// Recorded so that Update relays out only when the screen size changes.
		lastW = Screen.width;
		lastH = Screen.height;
	}
}
