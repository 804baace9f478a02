/*
 * Drives a loading screen as a small state machine: Start copies settings from a scene object
 * named LoadingScreenParams, builds the tip and label text, and enters a tips state that polls a
 * LoadingTimer object. Each frame Update lets the current state refresh its progress and then
 * advance, and averages five percentage fields into one progress value. When the timer reports
 * done, the state starts the additive level load and clears itself. A follow-up coroutine then
 * either prepares the level start or removes the loading visuals, hides the activity view and
 * destroys the loading screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
	/// <summary>
	/// Each method receives the owning screen so a state can write its percentage fields and call
	/// back into it; ChangeState calls LeaveState on the old state before EnterState on the new
	/// one.
	/// </summary>
	public interface ILoadingState
	{
		void Update(LoadingScreen ls);

		void EnterState(LoadingScreen ls);

		void LeaveState(LoadingScreen ls);

		void UpdateProgress(LoadingScreen ls);
	}

	public class TipsLoadingState : LoadingScreen.ILoadingState
	{
		/// <summary>
		/// Found by name in EnterState; while it is null, Update and UpdateProgress do nothing.
		/// </summary>
		private LoadingScreenWaitableObject mLoadingTimer;

		public void Update(LoadingScreen ls)
		{
			if (this.mLoadingTimer != null && this.mLoadingTimer.IsDoneLoading())
			{
				// Loading starts before ChangeState(null), so LeaveState's 100 percent and the
				// timer's destruction come after the level load call; after that no state is
				// current and this method is no longer called.
				ls.startFinalLevelLoading();
				ls.ChangeState(null);
			}
		}

		public void EnterState(LoadingScreen ls)
		{
			this.mLoadingTimer = GameObject.Find("LoadingTimer").GetComponent<LoadingScreenWaitableObject>();
		}

		public void LeaveState(LoadingScreen ls)
		{
			// Pins the tips share at 100 because UpdateProgress stops running once this state is
			// left.
			ls.mTipsPercent = 100f;
			UnityEngine.Object.Destroy(this.mLoadingTimer.gameObject);
		}

		public void UpdateProgress(LoadingScreen ls)
		{
			if (this.mLoadingTimer != null)
			{
				ls.mTipsPercent = this.mLoadingTimer.GetProgress();
			}
		}
	}

	public LoadingScreen.ILoadingState mCurrentLoadingState;

	public IList<LoadingScreenWaitableObject> mWaitableObjects = new List<LoadingScreenWaitableObject>();

	public string mNextLevel;

	private float mProgress;

	public float mAssetBundlePercent;

	public float mDefaultTexturesPercent;

	public float mSpecificTexturesPercent;

	public float mTipsPercent;

	public float mFinalLevelLoading;

	public bool mLoadDefaultTextures;

	private Sprite mActivityIndicator;

	private AsyncOperation mFinalLoading;

	public bool mIsLevelLoader = true;

	public float GetProgress()
	{
		return this.mProgress;
	}

	private void Awake()
	{
		// Named so the cinematic branch of OnLevelWasLoadedLaterSync can find and destroy it by
		// name.
		GameObject background = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/BackgroundLoadingScreen")) as GameObject;
		background.name = "BackgroundLoadingScreen";
	}

	private void Start()
	{
		LoadingScreenParams loadingParams = GameObject.Find("LoadingScreenParams").GetComponent<LoadingScreenParams>();
		this.mIsLevelLoader = loadingParams.isLevelLoader;
		this.mWaitableObjects = loadingParams.WaitableObjectsList;
		this.mNextLevel = loadingParams.NextLevel;
		this.mLoadDefaultTextures = loadingParams.loadDefaultTexture;
		this.mProgress = 0f;
		// Destroy takes effect at the end of the frame, so loadingParams.LoadingText is still
		// readable in DisplayTips below.
		UnityEngine.Object.Destroy(loadingParams.gameObject);
		this.ChangeState(new LoadingScreen.TipsLoadingState());
		EtceteraWrapper.showActivityView(LocalizationManager.GetLocalizedText("ACTIVITY_VIEW").str, false);
		this.DisplayTips(loadingParams.LoadingText);
	}

	private void Update()
	{
		if (this.mActivityIndicator != null)
		{
			this.mActivityIndicator.Transform();
		}
		if (this.mCurrentLoadingState != null)
		{
			// Progress is sampled before Update may end the state, so the timer's last value is
			// recorded before LeaveState overwrites it with 100.
			this.mCurrentLoadingState.UpdateProgress(this);
			this.mCurrentLoadingState.Update(this);
		}
		if (this.mFinalLoading != null)
		{
			// AsyncOperation.progress runs from 0 to 1, so 0.9 becomes 90.
			this.mFinalLevelLoading = this.mFinalLoading.progress * 100f;
		}
		// Equal-weighted mean of five percentages; for example tips 100, final level 50 and the
		// other three 0 give 150 / 5 = 30.
		this.mProgress = (this.mSpecificTexturesPercent + this.mAssetBundlePercent + this.mDefaultTexturesPercent + this.mFinalLevelLoading + this.mTipsPercent) / 5f;
	}

	private void DisplayTips(string text)
	{
		if (text.Length > 0)
		{
			// Expects "title|text"; a non-empty string with no '|' makes the tipParts[1] read below
			// throw.
			string[] tipParts = text.Split(new char[]
			{
				'|'
			});
			// The title sits 4 units above this anchor and the body 30 below, both at depth -800
			// on layer 11.
			Vector2 tipPosition = new Vector2(240f, -215f);
			GameObject tipTitle = LocalizationManager.CreateTextMeshFromLocale(tipParts[0], "TextLithosBlack");
			tipTitle.renderer.material.color = new Color(0f, 0f, 0f, 1f);
			tipTitle.name = "TIP_TITLE";
			tipTitle.transform.position = new Vector3(tipPosition.x, tipPosition.y + 4.000001f, -800f);
			tipTitle.layer = 11;
			tipTitle.transform.localScale = 1.2f * tipTitle.transform.localScale;
			GameObject tipText = LocalizationManager.CreateTextMeshFromLocale(tipParts[1], "TextLithosBlack");
			tipText.renderer.material.color = new Color(0f, 0f, 0f, 1f);
			tipText.name = "TIP_TEXT";
			tipText.transform.position = new Vector3(tipPosition.x, tipPosition.y - 30f, -800f);
			tipText.transform.localScale = 1.2f * tipText.transform.localScale;
			tipText.layer = 11;
			// Wraps the body to a width of 485.
			StringUtils.WrapText(tipText.GetComponent<TextMesh>(), 485f);
		}
		GameObject loadingLabel = LocalizationManager.CreateTextMeshFromLocale("LOADING", "TextLithosBlack");
		loadingLabel.renderer.material.color = GUIConstant.RED_CONTINUE;
		loadingLabel.name = "LOADING";
		loadingLabel.transform.position = new Vector3(575f, -502f, -800f);
		loadingLabel.layer = 11;
		string continueKey = "LOADING_CONTINUE";
		// Builds the key LOADING_CONTINUE_IOS.
		continueKey += "_IOS";
		GameObject clickLabel = LocalizationManager.CreateTextMeshFromLocale(continueKey, "TextLithosBlack");
		clickLabel.renderer.material.color = GUIConstant.RED_CONTINUE;
		clickLabel.name = "TIP_CLICK";
		// Created with its renderer off, so it starts invisible.
		clickLabel.renderer.enabled = false;
		clickLabel.transform.position = new Vector3(525f, -502f, -800f);
		clickLabel.layer = 11;
	}

	/// <summary>
	/// Either the old or the new state may be null; passing null ends the state machine, leaving
	/// Update to compute progress only.
	/// </summary>
	public void ChangeState(LoadingScreen.ILoadingState newState)
	{
		if (this.mCurrentLoadingState != null)
		{
			this.mCurrentLoadingState.LeaveState(this);
		}
		this.mCurrentLoadingState = newState;
		if (this.mCurrentLoadingState != null)
		{
			this.mCurrentLoadingState.EnterState(this);
		}
	}

	private IEnumerator loadLevel()
	{
		// Each manager gets -1 before the additive load starts; loadLevelSync repeats this list
		// and also resets EclipseHandler.
		RouteEngine.OnLevelWasLoaded(-1);
		CharacterManager.OnLevelWasLoaded(-1);
		ObjectiveManager.OnLevelWasLoaded(-1);
		ZManager.OnLevelWasLoaded(-1);
		RayCasterManager.OnLevelWasLoaded(-1);
		AudioManager.OnLevelWasLoaded(-1);
		BuildingManager.OnLevelWasLoaded(-1);
		SpriteSet.OnLevelWasLoaded(-1);
		this.mFinalLoading = Application.LoadLevelAdditiveAsync(this.mNextLevel);
		// Resumes once the async load finishes; mFinalLoading stays set, so Update keeps reading
		// its progress.
		yield return this.mFinalLoading;
		UnityEngine.Object.Destroy(GameObject.Find("ProgressTracker"));
		UnityEngine.Object.Destroy(GameObject.Find("Loading-AutoAdjustingCamera"));
		yield return new WaitForSeconds(0f);
		ScenarioManager.OnLevelWasLoaded(LoadLevelHelper.ParamObject.mLevelToLoad);
		ScenarioManager.ActivateScenario();
		EtceteraWrapper.hideActivityView();
		// Destroying this object ends the coroutine, so this stays the last step.
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	private IEnumerator OnLevelWasLoadedLater()
	{
		yield return new WaitForSeconds(0f);
		// Scenario activation runs only when this screen loads a level, as copied from
		// LoadingScreenParams in Start.
		if (this.mIsLevelLoader)
		{
			ScenarioManager.OnLevelWasLoaded(LoadLevelHelper.ParamObject.mLevelToLoad);
			ScenarioManager.ActivateScenario();
		}
		EtceteraWrapper.hideActivityView();
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	private IEnumerator OnLevelWasLoadedLaterSync()
	{
		yield return new WaitForSeconds(0f);
		UnityEngine.Object.Destroy(GameObject.Find("ProgressTracker"));
		UnityEngine.Object.Destroy(GameObject.Find("Loading-AutoAdjustingCamera"));
		// With no CinematicParamObject the level is prepared paused: time is frozen, the pause is
		// activated and a LevelStarter object is created; otherwise only the loading tween and
		// background are removed.
		if (GameObject.Find("CinematicParamObject") == null)
		{
			Camera camera = GameObject.Find("AutoAdjustingCamera").GetComponent<Camera>();
			camera.cullingMask = 1073747968;
			LevelElementFactory.LoadDecor(LoadLevelHelper.ParamObject.mLevelToLoad);
			Time.timeScale = 0f;
			PauseManager.Instance().ActivatePause(false);
			new GameObject("LevelStarter").AddComponent<LevelStarter>();
		}
		else
		{
			UnityEngine.Object.Destroy(GameObject.Find("Loading-Tween"));
			UnityEngine.Object.Destroy(GameObject.Find("BackgroundLoadingScreen"));
		}
		EtceteraWrapper.hideActivityView();
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	private void loadLevelSync()
	{
		RouteEngine.OnLevelWasLoaded(-1);
		CharacterManager.OnLevelWasLoaded(-1);
		ObjectiveManager.OnLevelWasLoaded(-1);
		ZManager.OnLevelWasLoaded(-1);
		RayCasterManager.OnLevelWasLoaded(-1);
		AudioManager.OnLevelWasLoaded(-1);
		BuildingManager.OnLevelWasLoaded(-1);
		SpriteSet.OnLevelWasLoaded(-1);
		EclipseHandler.OnLevelWasLoaded(-1);
		// Scenario setup follows directly after this call, and the remaining cleanup runs in
		// OnLevelWasLoadedLaterSync after a yield.
		Application.LoadLevelAdditive(this.mNextLevel);
		ScenarioManager.OnLevelWasLoaded(LoadLevelHelper.ParamObject.mLevelToLoad);
		ScenarioManager.ActivateScenario();
		base.StartCoroutine(this.OnLevelWasLoadedLaterSync());
	}

	private void startFinalLevelLoading()
	{
		this.loadLevelSync();
	}
}
