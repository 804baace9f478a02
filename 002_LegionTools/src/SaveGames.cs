/// <summary>
/// Loads the save games and switches and deletes profiles.
/// </summary>
public static class SaveGames
{
	/// <summary>
	/// Loads the global save and every saved profile; the saved current profile is current again.
	/// </summary>
	public static void Init()
	{
		SaveGameGlobals.Reload();
	}
	
	public static int GetCurrentProfile()
	{
		return SaveGameGlobals.Instance.CurrentProfileIndex;
	}
	
	/// <summary>
	/// The slot becomes current even when it holds no profile; then there is no current profile.
	/// </summary>
	public static void SetCurrentProfile(int index)
	{
		SaveGameProfile profile;
		SaveGameGlobals.Instance.Profiles.TryGetValue(index, out profile);
		SaveGameGlobals.Instance.CurrentProfileIndex = index;
		SaveGameGlobals.Instance.CurrentProfile = profile;
		SaveGameGlobals.Instance.Save();
	}
	
	/// <summary>
	/// Removes the slot's profile and its records; the current slot is left without a profile.
	/// </summary>
	public static void DeleteProfile(int index)
	{
		SaveGameProfile profile;
		if (!SaveGameGlobals.Instance.Profiles.TryGetValue(index, out profile))
		{
			return;
		}
		profile.Delete();
		SaveGameGlobals.Instance.Profiles.Remove(index);
		if (SaveGameGlobals.Instance.CurrentProfile == profile)
		{
			SaveGameGlobals.Instance.CurrentProfile = null;
		}
		SaveGameGlobals.Instance.Save();
	}
}
