/*
 * Lazily created singleton save object under the "Test" preference key, holding a 60-entry int
 * array that InitValues zeroes.
 */
using UnityEngine;

public class SaveGameTest : SavableData
{
	#region Constructor
	public SaveGameTest()
		: base(new WSPlayerPrefs("Test"))
	{
	}
	#endregion
	
	#region Variables
	public int[] TestArray = new int[60];
	#endregion
	
	#region Singleton
	static SaveGameTest mInstance = null;
	/// <summary>
	/// Built on first access and reused afterwards.
	/// </summary>
	public static SaveGameTest Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new SaveGameTest();
			}
			return mInstance;
		}
	}
	#endregion
	
	#region Blank values
	// Blank values constructor.
	protected override void InitValues()
	{
		for (int i = 0; i < TestArray.Length; i++)
		{
			TestArray[i] = 0;
		}
	}
	#endregion
	
	public void TestKeyChange()
	{
	}
	
	public void TestReset()
	{
	}
	
	/// <summary>
	/// Logs around the two test methods, which currently do nothing.
	/// </summary>
	public void RunTestCases()
	{
		Debug.Log("Running savegame test cases, should all be true.");
		TestKeyChange();
		TestReset();
		Debug.Log("End savegame test cases");
	}
}
