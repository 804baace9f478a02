/*
 * Drives the step after an episode is entered. Awake spawns the loading background and a localized
 * red "LOADING" label. Start then shows a native activity view and picks where to go next: the
 * first unlocked cinematic not yet played, otherwise the MetaGoal scene when the last level's gold
 * was just unlocked, otherwise the world map. OnDisable hides the activity view again. Unity runs
 * Awake before Start, so the loading visuals are up before any level load begins.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public class EpisodeInitState : MonoBehaviour
{
	/// <summary>
	/// Walks cinematics from 1 up to HighestCinematicPlayable in ascending order and plays the
	/// lowest-numbered unplayed one. It returns true only when it started one. With cinematics
	/// disabled or an episode of zero cinematics it returns false, so Start falls through to the
	/// map.
	/// </summary>
	private static bool PlayNonPlayedUnlockedAnimation()
	{
		if (ProgressManager.CurrentProgress.episode.MaxCinematics == 0)
		{
			return false;
		}
		if (!ConfigSwitcher.IsCinematicDisabled)
		{
			for (int i = 1; i <= ProgressManager.CurrentProgress.HighestCinematicPlayable; i++)
			{
				if (!ProgressManager.CurrentProgress.IsCinematicPlayed(i))
				{
					// The rating prompt is armed only for cinematics after the first, and only
					// when isFreemium is 0.
					if (i != 1 && SaveGameGlobals.Instance.isFreemium == 0)
					{
						RatingPromptLauncher.ShowPromptRatingOnNextWorldMap = true;
					}
					LoadLevelHelper.PlayCinematic(i);
					return true;
				}
			}
		}
		return false;
	}

	public EpisodeInitState()
	{
	}

	public void Awake()
	{
		UnityEngine.Object backgroundPrefab = AssetLoader.Load<GameObject>("Prefabs/BackgroundLoadingScreen");
		UnityEngine.Object backgroundInstance = UnityEngine.Object.Instantiate(backgroundPrefab);
		backgroundInstance.name = "BackgroundLoadingScreen";

		// Load loading message.
		GameObject loadingText = LocalizationManager.CreateTextMeshFromLocale("LOADING", "TextLithosBlack");
		loadingText.renderer.material.color = GUIConstant.RED_CONTINUE;
		loadingText.name = "LOADING";
		loadingText.transform.position = new Vector3(575, -502, -800);
		loadingText.layer = 11;
	}

	[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
	public void Start()
	{
		EtceteraWrapper.showActivityView(LocalizationManager.GetLocalizedText("ACTIVITY_VIEW").str, false);
		// Returning after a cinematic skips the unlock update and the level load below; the
		// cinematic takes over instead.
		if (PlayNonPlayedUnlockedAnimation())
		{
			MetricsManagerScript.Trigger(Metrics.Event.LEVEL_CINEMATIC_CHOSEN);
			return;
		}
		WorldMapPageHandler.Instance().UpdateCinematicUnlockValue();
		if (ProgressManager.CurrentProgress.LastLevelGoldJustUnlocked)
		{
			LoadLevelHelper.LoadLevel("MetaGoal");
			return;
		}
		LoadLevelHelper.LoadLevel("WorldMap");
	}

	[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
	public void OnDisable()
	{
		EtceteraWrapper.hideActivityView();
	}
}
