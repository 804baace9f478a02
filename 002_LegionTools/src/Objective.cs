using UnityEngine;

/// <summary>
/// One objective of the level: an event of the level (ObjectiveEventManager) to happen a number of
/// times.
/// </summary>
public class Objective
{
	private string mEventName;

	public int FirstRequiredValue;

	/// <summary>
	/// The locale key of its text; "_PLU" is added for a count over 1.
	/// </summary>
	public string Description;

	/// <summary>
	/// Its line in the HUD.
	/// </summary>
	public TextMesh textMesh;

	public Objective(string eventName, int requiredValue, string description)
	{
		mEventName = eventName;
		FirstRequiredValue = requiredValue;
		Description = description;
	}

	public bool IsCompleted()
	{
		return ObjectiveEventManager.Instance().GetCount(mEventName) >= FirstRequiredValue;
	}
}
