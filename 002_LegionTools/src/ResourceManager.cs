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
}
