using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The save data shared by all profiles, and the loaded profiles by slot.
/// </summary>
public class SaveGameGlobals : SavableData
{
	#region Constructor
	private SaveGameGlobals()
		: base(new WSPlayerPrefs("Globals"))
	{
		Profiles = new Dictionary<int, SaveGameProfile>();
	}
	#endregion
	
	#region Singleton
	static SaveGameGlobals mInstance = null;
	/// <summary>
	/// Loaded on first use; SaveGames.Init loads it again with its profiles.
	/// </summary>
	public static SaveGameGlobals Instance
	{
		get
		{
			if (mInstance == null)
			{
				Reload();
			}
			return mInstance;
		}
	}
	
	/// <summary>
	/// Reads the global record again, then the profile of each named slot.
	/// </summary>
	internal static void Reload()
	{
		mInstance = new SaveGameGlobals();
		mInstance.Load();
		for (int i = 0; i < mInstance.ProfileNames.Length; i++)
		{
			if (!string.IsNullOrEmpty(mInstance.ProfileNames[i]))
			{
				SaveGameProfile profile = new SaveGameProfile(mInstance.ProfileNames[i]);
				profile.Index = i;
				mInstance.Profiles[i] = profile;
			}
		}
		SaveGameProfile current;
		mInstance.Profiles.TryGetValue(mInstance.CurrentProfileIndex, out current);
		mInstance.CurrentProfile = current;
	}
	#endregion
	
	#region Members
	/// <summary>
	/// Language name; empty until one is chosen.
	/// </summary>
	public string Language = string.Empty;
	
	/// <summary>
	/// 1 for each bought content, by its save-game index.
	/// </summary>
	public int[]  DLCPurchased = new int[2];
	
	/// <summary>
	/// 1 on a freemium build, from ConfigSwitcher.BuildConfig.isFreemium.
	/// </summary>
	public int    isFreemium;
	
	/// <summary>
	/// Slot of the current profile, also the slot a first profile goes to.
	/// </summary>
	public int    CurrentProfileIndex;
	
	public int    PlayerWantsGameCenter;
	
	public int    HasRatedGame;
	
	/// <summary>
	/// Profile name by slot, empty for a free slot; taken from Profiles on Save.
	/// </summary>
	public string[] ProfileNames = new string[4];
	
	public Dictionary<int, SaveGameProfile> Profiles { get; private set; }
	
	/// <summary>
	/// Null when the current slot holds no profile.
	/// </summary>
	public SaveGameProfile CurrentProfile { get; set; }
	#endregion
	
	#region Blank values
	protected override void InitValues()
	{
		Language = string.Empty;
		for (int i = 0; i < DLCPurchased.Length; i++)
		{
			DLCPurchased[i] = 0;
		}
		isFreemium = ConfigSwitcher.BuildConfig.isFreemium ? 1 : 0;
		CurrentProfileIndex = 0;
		PlayerWantsGameCenter = 0;
		HasRatedGame = 0;
		for (int i = 0; i < ProfileNames.Length; i++)
		{
			ProfileNames[i] = string.Empty;
		}
	}
	#endregion
	
	/// <summary>
	/// A profile still named "_" is not listed.
	/// </summary>
	public override void Save()
	{
		for (int i = 0; i < ProfileNames.Length; i++)
		{
			SaveGameProfile profile;
			ProfileNames[i] = Profiles.TryGetValue(i, out profile) && profile.ProfileName != "_" ? profile.ProfileName : string.Empty;
		}
		base.Save();
	}
	
	/// <summary>
	/// Hands the player's settings to the LORVOZA service as tags.
	/// </summary>
	public void PushTags()
	{
		LORVOZAConfig.SetString("Language", Language);
		LORVOZAConfig.SetInt("isFreemium", isFreemium);
		for (int i = 0; i < DLCPurchased.Length; i++)
		{
			LORVOZAConfig.SetInt("DLCPurchased" + i, DLCPurchased[i]);
		}
		LORVOZAConfig.SetInt("PlayerWantsGameCenter", PlayerWantsGameCenter);
		LORVOZAConfig.SetInt("HasRatedGame", HasRatedGame);
	}

	/// <summary>
	/// The music and sound volume steps (AudioManager).
	/// </summary>
	public int MusicVolume = 10;

	public int SoundVolume = 10;
}
