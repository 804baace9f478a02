/*
 * Shows a scenario dialog box made of three sprites (a character portrait on top, a body stretched
 * to fit the text, and a bottom strip) around this object's TextMesh. SetText builds and lays out
 * the box, starts an alpha tween and recreates the Continue and Skip buttons, keeping them hidden
 * while a fade runs. Update polls the tween and, once it has finished, marks the box visible,
 * swaps in a new portrait if one was fading in and reveals the buttons that the last SetText
 * allowed. CloseDialog frees the sprites and buttons and hides the text again.
 */
using UnityEngine;

public class ScenarioDisplay : MonoBehaviour
{
    /// <summary>
    /// Portrait sprite names, indexed by the DialogCharacter value cast to int.
    /// </summary>
    private string[] mTopSpriteNames = new string[] { string.Empty, "tuto2_top_hattie", "tuto2_top_senmout" };

    private UnityTween mTween;
    private bool mVisible;

    /// <summary>
    /// New portrait fading in over mTopSprite when the speaker changes; Update promotes it once the
    /// tween completes.
    /// </summary>
    private Sprite mTempTopSprite;
    private Sprite mTopSprite;
    private Sprite mMiddleSprite;
    private Sprite mBottomSprite;

    private bool mCanClickToContinue;
    private GameObject mContinueButton;
    private GameObject mSkipButton;

    private bool mDisplayClickToContinue;
    private bool dontDisplaySkip;
    public Color FontColor = new Color();

    public bool CanClickToContinue()
    {
        return mCanClickToContinue;
    }

    public bool IsVisible()
    {
        return mVisible;
    }

    public Vector2 ArrowStart
    {
        get { return mBottomSprite.GetCenterPosition(); }
    }

    public bool CanInteract()
    {
        // Interaction is allowed when no tween has been fetched yet or the current one has
        // finished.
        if (mTween != null)
            return mTween.IsTweenCompleted();
        return true;
    }

    public void CloseDialog()
    {
        // The three box sprites are created together in SetText, so a non-null top sprite is taken
        // to mean all three exist.
        if (mTopSprite != null)
        {
            mTopSprite.FreeSprite();
            mMiddleSprite.FreeSprite();
            mBottomSprite.FreeSprite();

            mTopSprite = null;
            mMiddleSprite = null;
            mBottomSprite = null;
        }

        if (mTempTopSprite != null)
        {
            mTempTopSprite.FreeSprite();
            mTempTopSprite = null;
        }

        // Text is hidden by zeroing its material alpha rather than clearing or disabling the mesh.
        TextMesh textMesh = gameObject.GetComponent<TextMesh>();
        Color color = textMesh.renderer.material.color;
        color.a = 0.0f;
        textMesh.renderer.material.color = color;

        if (mContinueButton != null)
        {
            mContinueButton.GetComponent<Button>().FreeButton();
            mSkipButton.GetComponent<Button>().FreeButton();
            GameObject.Destroy(mContinueButton);
            GameObject.Destroy(mSkipButton);
        }

        mVisible = false;
    }

    public void SetText(DialogCharacter chr, string textID, bool displayClickToContinue, bool dontDisplaySkip)
    {
        // Clearing this flag means a continue queued by ContinueScript before this dialog is sent
        // rather than swallowed.
        ContinueScript.ActionTrigerred = false;
        float xPos = 230;
        float yPos = -280;
        // On world-map scenes the box is shifted by the world x of the menu camera's left viewport
        // edge, plus 500 except for scenario level 102. For example, with boundX = -640, level 102
        // gives xPos -410 and any other level gives 90.
        if (LoadLevelHelper.LoadedLevelName.StartsWith("WorldMap"))
        {
            int levelNum = GameObject.Find("WorldMapGui").GetComponent<WorldMapGUI>().scenarioLevel;
            var cam = GameObject.Find("AutoAdjustingCamera_menu").camera;
            var boundX = cam.ViewportToWorldPoint(new Vector3(0f, 0f)).x;
            if (levelNum == 102)
            {
                xPos += boundX;
            }
            else
            {
                xPos += boundX + 500;
            }
        }
        this.dontDisplaySkip = dontDisplaySkip;
        bool changeChr = false;
        // firstDialog means no portrait exists yet, so the whole box fades in; changeChr means a
        // portrait exists under another name, so only the portrait cross-fades.
        bool firstDialog = true;
        StringSizePair text = LocalizationManager.GetLocalizedText(textID);
        this.mDisplayClickToContinue = displayClickToContinue;
        // Flags and ActionTrigerred are updated before this check, so a missing text still changes
        // them while leaving the box untouched.
        if (text != null)
        {
            AudioManager.PlaySFX("013_dialog_change_page");
            if (mTopSprite != null)
            {
                firstDialog = false;
            }
            if ((mTopSprite != null) && (mTopSprite.Name != mTopSpriteNames[(int)chr]))
            {
                changeChr = true;
            }
            this.gameObject.transform.localScale = new Vector3(1f, 1f, 1f) * text.FontScale();
            TextMesh textMesh = this.gameObject.GetComponent<TextMesh>();
            textMesh.text = text.str;

            if (mTopSprite == null)
            {
                mTopSprite = SpriteSet.InstanciateSprite(mTopSpriteNames[(int)chr]);
            }
            if (mMiddleSprite == null)
            {
                mMiddleSprite = SpriteSet.InstanciateSprite("tuto2_middle");
            }
            if (mBottomSprite == null)
            {
                mBottomSprite = SpriteSet.InstanciateSprite("tuto2_bottom");
            }
            // Text is wrapped to the body sprite's width less a 50-unit margin before its bounds
            // are measured below.
            InsertCarriageReturn(mMiddleSprite.width - 50);

            // extendY is the text half-height rounded up to a multiple of mul (2 unless hi-def),
            // and sizeY is the full height plus 37 of padding. For example, a height of 26.4
            // non-HD gives ceil(6.6)*2 = 14 and ceil(63.4) = 64.
            int mul = PlatformConfig.IsHiDef ? 1 : 2;
            MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
            int extendY = Mathf.CeilToInt(meshRenderer.bounds.extents.y / mul) * mul;
            int sizeY = Mathf.CeilToInt(meshRenderer.bounds.size.y + 37);
            this.gameObject.transform.position = new Vector3(xPos, yPos - extendY, -800f);

            // Sprite coordinates run y-down, hence yPos is negated. For example, xPos 230, body
            // width 400, extendY 14, yPos -280 and sizeY 64 give textPosX ceil(230-200-10) = 20
            // and textPosY 14+280-32+10 = 272.
            int textPosX = Mathf.CeilToInt(xPos - (mMiddleSprite.width * 0.5f) - 10);
            int textPosY = Mathf.CeilToInt(extendY - yPos - (sizeY * 0.5f) + 10);

            //Sprite.SetPosition refer to the sprite's middle point of the size of one pixel unit
            //So if the size is odd, then we have .5 added to the actual position
            //resulting to a blurring image if we don't round it using floats
            mMiddleSprite.SetSizeXY(mMiddleSprite.width, sizeY);
            // The portrait sits with its lower edge at textPosY; the body is offset 15 right and 9
            // up and stretched to sizeY, and the bottom strip is placed directly beneath it.
            mTopSprite.SetPosition(textPosX, textPosY - mTopSprite.height);
            mMiddleSprite.SetPosition(textPosX + 15, textPosY - 9);
            mBottomSprite.SetPosition(textPosX + 15, textPosY - 9 + sizeY);
            // The portrait is drawn on layer -2, below the -1 layer used by an incoming portrait,
            // so the new one stays on top during a cross-fade.
            mTopSprite.SetDrawLayer(-2);
            mMiddleSprite.SetDrawLayer(0);
            mBottomSprite.SetDrawLayer(0);
            mTopSprite.SetZ(-725);
            mMiddleSprite.SetZ(-725);
            mBottomSprite.SetZ(-725);
            // A new box starts fully transparent so the three-step tween below fades it in from
            // zero.
            if (firstDialog)
            {
                mTopSprite.SetColor(new Color(0.0f, 0.0f, 0.0f, 0.0f));
                mMiddleSprite.SetColor(new Color(0.0f, 0.0f, 0.0f, 0.0f));
                mBottomSprite.SetColor(new Color(0.0f, 0.0f, 0.0f, 0.0f));
            }
            mTopSprite.Transform();
            mMiddleSprite.Transform();
            mBottomSprite.Transform();

            mTween = gameObject.GetComponent<UnityTween>();
            TweenSpriteAlphaObject alphaStep = null;
            // On a speaker change the new portrait fades 0 to 1 while the old one fades 1 to 0,
            // both linear over 0.75 s. When the speaker is unchanged on a later page, no new tween
            // is started here.
            if (changeChr)
            {
                mTempTopSprite = SpriteSet.InstanciateSprite(mTopSpriteNames[(int)chr]);
                mTempTopSprite.SetDrawLayer(-1);
                mTempTopSprite.SetPosition(textPosX, textPosY - mTempTopSprite.height);
                mTempTopSprite.SetZ(-730);
                mTempTopSprite.hidden = false;
                mTempTopSprite.SetColor(new Color(0.0f, 0.0f, 0.0f, 0.0f));
                mTempTopSprite.Transform();
                mTween.spriteAlphas = new TweenSpriteAlphaObject[2];
                alphaStep = new TweenSpriteAlphaObject(mTempTopSprite);
                alphaStep.ease = Ease.Linear;
                alphaStep.startValue = 0.0f;
                alphaStep.tweenValue = 1.0f;
                alphaStep.totalTime = 0.75f;
                mTween.spriteAlphas[0] = alphaStep;
                alphaStep = new TweenSpriteAlphaObject(mTopSprite);
                alphaStep.ease = Ease.Linear;
                alphaStep.startValue = 1.0f;
                alphaStep.tweenValue = 0.0f;
                alphaStep.totalTime = 0.75f;
                mTween.spriteAlphas[1] = alphaStep;
                mTween.Start();
            }
            else if (firstDialog)
            {
                mTween.spriteAlphas = new TweenSpriteAlphaObject[3];
                alphaStep = new TweenSpriteAlphaObject(mTopSprite);
                alphaStep.ease = Ease.Linear;
                alphaStep.startValue = 0.0f;
                alphaStep.tweenValue = 1.0f;
                alphaStep.totalTime = 0.75f;
                mTween.spriteAlphas[0] = alphaStep;
                alphaStep = new TweenSpriteAlphaObject(mMiddleSprite);
                alphaStep.ease = Ease.Linear;
                alphaStep.startValue = 0.0f;
                alphaStep.tweenValue = 1.0f;
                alphaStep.totalTime = 0.75f;
                mTween.spriteAlphas[1] = alphaStep;
                alphaStep = new TweenSpriteAlphaObject(mBottomSprite);
                alphaStep.ease = Ease.Linear;
                alphaStep.startValue = 0.0f;
                alphaStep.tweenValue = 1.0f;
                alphaStep.totalTime = 0.75f;
                mTween.spriteAlphas[2] = alphaStep;
                mTween.Start();
            }

            // Buttons are destroyed and rebuilt on every call, so each page gets a fresh
            // ContinueScript and skip bound.
            if (mContinueButton != null)
            {
                mContinueButton.GetComponent<Button>().FreeButton();
                mSkipButton.GetComponent<Button>().FreeButton();
                GameObject.Destroy(mContinueButton);
                GameObject.Destroy(mSkipButton);
            }
            mContinueButton = GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
            mContinueButton.name = "ScenarioDisplay_continue";
            // The continue button's ContinueScript handles clicks anywhere outside the skip
            // button, not only on the button itself.
            ContinueScript continueScript = mContinueButton.AddComponent<ContinueScript>();
            Button buttonScript = mContinueButton.GetComponent<Button>();
            Vector2 buttonPos = mBottomSprite.GetPosition() + new Vector2(23, 0);
            string continueStr = "CLICK_TO_CONTINUE";
            continueStr += "_IOS";
            buttonScript.Init(
                "tuto2_button_continue_normal", "tuto2_button_continue_down", "tuto2_button_continue_rollover", "tuto2_button_continue_disable",
                buttonPos, string.Empty, 0, true, false, false, string.Empty, string.Empty,
                CreateTextLabelForButton(continueStr));
            // The button stays hidden during a fade or when the page disallows click-to-continue;
            // Update reveals it after the tween if mDisplayClickToContinue is set. In the other
            // cases mCanClickToContinue keeps its previous value.
            if (firstDialog || !displayClickToContinue || changeChr)
            {
                mCanClickToContinue = false;
                buttonScript.SetVisible(false);
            }
            mSkipButton = GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
            mSkipButton.name = "ScenarioDisplay_skip";
            mSkipButton.AddComponent<SkipScript>();
            buttonScript = mSkipButton.GetComponent<Button>();
            buttonPos = mTopSprite.GetPosition() + new Vector2(56, 134);
            buttonScript.Init("tuto2_button_skip_normal", "tuto2_button_skip_down", "tuto2_button_skip_rollover", "tuto2_button_skip_disable",
                              buttonPos, string.Empty, 0, true, false, false, string.Empty, string.Empty,
                              CreateTextLabelForButton("SKIP"));
            Vector2 skipButtonPos = buttonScript.NormalButtonSprite.GetPosition();
            // The rectangle's y is negated to match the y-flipped world coordinates that
            // ContinueScript tests clicks against.
            continueScript.SetSkipButtonBound(new Rect(skipButtonPos.x, -skipButtonPos.y, buttonScript.NormalButtonSprite.width, buttonScript.NormalButtonSprite.height));
            if (firstDialog || dontDisplaySkip || changeChr)
            {
                buttonScript.SetVisible(false);
            }

            // Putting the text one render-queue step after the body sprite's manager makes it draw
            // after the box.
            textMesh.renderer.material.renderQueue = mMiddleSprite.manager.GetRenderQueue() + 1;
        }
    }

    private static Button.TextLabel CreateTextLabelForButton(string localeID)
    {
        StringSizePair text = LocalizationManager.GetLocalizedText(localeID);
        Button.TextLabel label = new Button.TextLabel();
        label.characterSize = text.fontSize;
        label.color = new Color(43.0f / 255.0f, 43.0f / 255.0f, 38.0f / 255.0f);
        label.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
        label.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
        label.position = new Vector2(0.0f, 0.0f);
        label.pressedPositionScale = 0.9f;
        label.pressedScale = 0.9f;
        // Text is already localized above, so the button must not look it up again.
        label.textFromLocal = false;
        label.text = text.str;
        return label;
    }

    private void InsertCarriageReturn(float maxWidth)
    {
        StringUtils.WrapText(gameObject.GetComponent<TextMesh>(), maxWidth);
    }

    private void Start()
    {
        TextMesh textMesh = gameObject.GetComponent<TextMesh>();
        Vector3 position = gameObject.transform.position;
        // The text starts at z -730 with zero alpha, so it is invisible until something restores
        // its colour.
        position.z = -730;
        gameObject.transform.position = position;
        FontColor.a = 0.0f;
        textMesh.renderer.material.color = FontColor;
        ScenarioManager.RegisterBeginEvent(new ScenarioManager.ScenarioEventDelegate(OnScenarioEvent));
    }

    public void OnScenarioEvent(ScenarioManager.ScenarioEvent scenarioEvent)
    {
        ScenarioManager.ScenarioAnimationTarget.Misc target = scenarioEvent.Target as ScenarioManager.ScenarioAnimationTarget.Misc;
        if (target == null)
        {
            return;
        }
        // Only Misc targets named "dialog" are handled; the animation is placed 300 right and 30
        // down of the portrait's centre, which requires a portrait to exist.
        if (target.Target == "dialog")
        {
            TutorialAnimation tutorialAnimationPanel = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
            tutorialAnimationPanel.DisplayTutorialAnimation(mTopSprite.GetCenterPosition() + new Vector2(300, 30), scenarioEvent.AnimType);
        }
    }

    private void Update()
    {
        if (mTopSprite != null)
        {
            mTopSprite.Transform();
            mMiddleSprite.Transform();
            mBottomSprite.Transform();
            // Once completed, this block runs again every frame, re-showing the buttons each time.
            if (mTween.IsTweenCompleted())
            {
                if (!mVisible)
                {
                    mVisible = true;
                }
                // The old portrait is freed and the faded-in one takes its layer and depth, so the
                // next speaker change compares names against the new portrait.
                if (mTempTopSprite != null)
                {
                    mTopSprite.FreeSprite();
                    mTopSprite = mTempTopSprite;
                    mTopSprite.SetDrawLayer(-2);
                    mTopSprite.SetZ(-725);
                    mTempTopSprite = null;
                }
                if (mDisplayClickToContinue)
                {
                    this.mCanClickToContinue = true;
                    mContinueButton.GetComponent<Button>().SetVisible(true);
                }
                if (!dontDisplaySkip)
                {
                    mSkipButton.GetComponent<Button>().SetVisible(true);
                }
            }
        }
        // An incoming portrait is transformed separately because it is not yet one of the three
        // box sprites.
        if (mTempTopSprite != null)
        {
            mTempTopSprite.Transform();
        }
    }
}
