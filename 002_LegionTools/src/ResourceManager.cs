using System.Globalization;
using UnityEngine;

/// <summary>
/// The resources of the level being played: one object in the level's scene.
/// </summary>
public class ResourceManager : MonoBehaviour
{
	private static ResourceManager instance;

	private int mGold;
	private int mStone;
	private int mJoy;

	public static ResourceManager Instance()
	{
		if (instance == null)
		{
			instance = new GameObject("ResourceManager").AddComponent<ResourceManager>();
		}
		return instance;
	}

	public int GetGold()
	{
		return mGold;
	}

	public int GetStone()
	{
		return mStone;
	}

	public int GetJoy()
	{
		return mJoy;
	}

	public void AddGold(int gold)
	{
		mGold += gold;
	}

	public void AddStones(int stones)
	{
		mStone += stones;
	}

	/// <summary>
	/// Joy is what the buildings of the level give; called when one changes.
	/// </summary>
	public void UpdateJoyAmount()
	{
		mJoy = 0;
		foreach (Building building in FindObjectsOfType(typeof(Building)))
		{
			if (building.GetBuildingInfo() != null)
			{
				mJoy += building.GetBuildingInfo().Joy;
			}
		}
	}

	private int mBuilders;
	private int mPriests;

	/// <summary>
	/// The level's time and how long it has run, in seconds, and how long before its end the
	/// warning starts.
	/// </summary>
	private float mTimeLimit;
	private float mTime;
	private float mWarningTime;

	/// <summary>
	/// Starts the level with the resources and the time of its data: the line of [Resources] (gold,
	/// stone, builders, priests) and the one of [Time] (the time, the warning).
	/// </summary>
	public void Init(int level)
	{
		string[] resources = LevelElementFactory.ReadSection(level, "Resources")[0];
		mGold = int.Parse(resources[0]);
		mStone = int.Parse(resources[1]);
		mBuilders = int.Parse(resources[2]);
		mPriests = int.Parse(resources[3]);
		string[] time = LevelElementFactory.ReadSection(level, "Time")[0];
		mTimeLimit = float.Parse(time[0], CultureInfo.InvariantCulture);
		mWarningTime = float.Parse(time[1], CultureInfo.InvariantCulture);
	}

	public int GetBuilders()
	{
		return mBuilders;
	}

	/// <summary>
	/// Nothing in the level makes a builder or a priest busy, so all of them are free.
	/// </summary>
	public int GetAvailableBuilders()
	{
		return mBuilders;
	}

	public int GetPriests()
	{
		return mPriests;
	}

	public int GetAvailablePriests()
	{
		return mPriests;
	}

	/// <summary>
	/// The eggs the level's nests have given, of every kind.
	/// </summary>
	public int GetAllEggCount()
	{
		ObjectiveEventManager events = ObjectiveEventManager.Instance();
		return events.GetCount("FoodEggProduced") + events.GetCount("FastEggProduced") + events.GetCount("SlowEggProduced") + events.GetCount("StoneEggProduced");
	}

	/// <summary>
	/// How much of the level's time has gone, from 0 to 1 (time over).
	/// </summary>
	public float GetProgress()
	{
		return mTime / mTimeLimit;
	}

	/// <summary>
	/// The time runs until it is over, except while a tutorial dialog is shown or once the level is
	/// completed.
	/// </summary>
	public bool IsTimeRunning()
	{
		return mTime < mTimeLimit && !ScenarioManager.ScenarioDisplayed && !ObjectiveManager.LevelCompleted;
	}

	public bool IsSoundThresholdReached()
	{
		return mTimeLimit - mTime <= mWarningTime;
	}

	private void Update()
	{
		if (IsTimeRunning())
		{
			mTime += Time.deltaTime;
		}
	}
}
