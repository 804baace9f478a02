using System;
using System.Collections.Generic;
using LegionTools.Tutorial;
using UnityEngine;

/// <summary>
/// Runs a level's scenario: the dialog pages of the [Scenario] section of the level's data, shown
/// one after the other in the level's ScenarioDisplay from the level's start; a click (the trigger
/// NextButtonClicked) goes to the next page, and the last one closes the dialog.
/// </summary>
public static class ScenarioManager
{
	/// <summary>
	/// True while the player is skipping the scenario.
	/// </summary>
	public static bool IsSkipping;

	private static int mLevel;

	private static bool mActive;

	/// <summary>
	/// The lines of the pages, and the page shown (-1 for none).
	/// </summary>
	private static IList<string[]> mPages = new List<string[]>();

	private static int mPage = -1;

	public delegate void ScenarioEventDelegate(ScenarioEvent scenarioEvent);

	private static ScenarioEventDelegate mBeginEvent;

	/// <summary>
	/// Chooses the scenario of that level; it starts with ActivateScenario.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
		mLevel = level;
		mActive = false;
		IsSkipping = false;
		mPage = -1;
		mBeginEvent = null;
	}

	public static void ActivateScenario()
	{
		mActive = !ConfigSwitcher.IsScenarioDisabled;
	}

	/// <summary>
	/// The level starts: an active scenario shows its first page.
	/// </summary>
	public static void StartScenario()
	{
		if (mActive)
		{
			mPages = LevelElementFactory.ReadSection(mLevel, "Scenario");
			ShowPage(0);
		}
	}

	/// <summary>
	/// True while a dialog page is shown.
	/// </summary>
	public static bool ScenarioDisplayed
	{
		get { return mPage >= 0; }
	}

	/// <summary>
	/// True when the page shown waits for a click.
	/// </summary>
	public static bool ScenarioCanContinue
	{
		get { return ScenarioDisplayed && Display().CanClickToContinue(); }
	}

	/// <summary>
	/// The handler hears each event that a page begins with, until the next level.
	/// </summary>
	public static void RegisterBeginEvent(ScenarioEventDelegate handler)
	{
		mBeginEvent += handler;
	}

	/// <summary>
	/// Ends the scenario (the dialog's Skip button).
	/// </summary>
	public static void SkipScenario()
	{
		IsSkipping = true;
		ShowPage(mPages.Count);
	}

	/// <summary>
	/// Shows that page (CHARACTER KEY, then optionally the arrow that it begins with: HUD or Misc,
	/// the target and the TutorialAnimationType); past the last page, closes the dialog.
	/// </summary>
	private static void ShowPage(int page)
	{
		GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>().HideTutorialAnimation();
		if (page >= mPages.Count)
		{
			mPage = -1;
			Display().CloseDialog();
			return;
		}
		mPage = page;
		string[] words = mPages[page];
		Display().SetText((DialogCharacter)Enum.Parse(typeof(DialogCharacter), words[0]), words[1], true, false);
		if (words.Length > 2 && mBeginEvent != null)
		{
			ScenarioEvent scenarioEvent = new ScenarioEvent();
			scenarioEvent.Target = words[2] == "HUD" ? (ScenarioAnimationTarget)new ScenarioAnimationTarget.HUD() : new ScenarioAnimationTarget.Misc();
			scenarioEvent.Target.Target = words[3];
			scenarioEvent.AnimType = (TutorialAnimationType)Enum.Parse(typeof(TutorialAnimationType), words[4]);
			mBeginEvent(scenarioEvent);
		}
	}

	private static ScenarioDisplay Display()
	{
		return GameObject.Find("ScenarioDisplay").GetComponent<ScenarioDisplay>();
	}

	/// <summary>
	/// What a page points at with its arrow: a part of the HUD or something else ("dialog").
	/// </summary>
	public class ScenarioAnimationTarget
	{
		public string Target;

		public class HUD : ScenarioAnimationTarget
		{
		}

		public class Misc : ScenarioAnimationTarget
		{
		}
	}

	public class ScenarioEvent
	{
		public ScenarioAnimationTarget Target;
		public TutorialAnimationType AnimType;
	}

	/// <summary>
	/// Something the level tells the scenario, which may wait for it.
	/// </summary>
	public class ScenarioTrigger
	{
		/// <summary>
		/// The player goes on to the next page.
		/// </summary>
		public class NextButtonClicked : ScenarioTrigger
		{
		}

		public class BuildingActionDone : ScenarioTrigger
		{
			public Building Building;

			public BuildingActionDone(Building building)
			{
				Building = building;
			}
		}

		public class ObstacleRemoved : ScenarioTrigger
		{
			/// <summary>
			/// The sprite of the obstacle, which names it in the scenario.
			/// </summary>
			public string SpriteName;

			public ObstacleRemoved(string spriteName)
			{
				SpriteName = spriteName;
			}
		}
	}

	/// <summary>
	/// NextButtonClicked turns the page shown; any other trigger is an action of the player, so the
	/// click that made it does not also turn the page (ContinueScript).
	/// </summary>
	public static void SendTrigger(ScenarioTrigger trigger)
	{
		if (!(trigger is ScenarioTrigger.NextButtonClicked))
		{
			ContinueScript.ActionTrigerred = true;
		}
		else if (ScenarioDisplayed)
		{
			ShowPage(mPage + 1);
		}
	}
}
