/// <summary>
/// A lazily created singleton whose investigation methods do nothing: suspects are never stored, no
/// character is ever under investigation, and the previous target is always null.
/// </summary>
public class BigBrother
{
	//Singleton
	private static BigBrother mInstance = null;
	public static BigBrother Instance()
	{
		if(mInstance == null)
		{
			mInstance = new BigBrother() ;
		}
		return mInstance;
	}	
		
	public void Reset()
	{		
	}
	
	public void AddCharacterToSuspectList(Character Suspect, int TargetedBuildingID)
	{
	}

	public void RemoveCharacterToSuspectList(Character Suspect)
	{
	}
	
	public bool IsAlreadyUnderInvestation(Character Suspect)
	{
		return false;
	}	
		
	public Building GetTerroristPreviouslyTarget(Character Terrorist)
	{		
		return null;
	}
}
