using System.Collections.Generic;

/// <summary>
/// One player profile: its achievement counters and saved-game state, and one
/// SaveGameProfileEpisode per episode. Its records are kept under the profile name.
/// </summary>
public class SaveGameProfile : SavableData
{
	#region Constructors
	/// <summary>
	/// "_" is the name of a profile whose name is not chosen yet. The default episode is loaded
	/// and made current; the purchasable one is loaded if it was saved.
	/// </summary>
	public SaveGameProfile(string name) : base(new WSPlayerPrefs(name + "/Profile"))
	{
		mProfileName = name;
		Episodes = new Dictionary<string, SaveGameProfileEpisode>();
		Load();
		string purchasable = ConfigSwitcher.BuildConfig.FirstPurchasableContent;
		if (purchasable.Length > 0 && new WSPlayerPrefs(name + "/Episodes/" + purchasable).HasRecord)
		{
			SetCurrentEpisode(purchasable);
		}
		SetCurrentEpisode(ConfigSwitcher.BuildConfig.FreemiumProductIdentifier);
	}
	#endregion
	
	#region Members
	// Saved game to resume; "None" when there is none.
	public string GameSaved = "None";
	public bool   IsValidResume;
	public int    GameStateLevelToLoad;
	/// <summary>
	/// Index into the episodes' content list.
	/// </summary>
	public int    GameStateEpisodeToLoad;
	public bool   WentToPurchaseScreen;
	
	// Achievement counters
	public int PlayTimeRank1;
	public int CollectedMoneyRank1;
	public int CollectedMoneyRank2;
	public int CollectedMaterialRank1;
	public int CollectedMaterialRank2;
	public int TotalJoyRank1;
	public int BuildingsBuilt;
	public int BuildingsDestroyed;
	public int RocksCleared;
	public int CharactersHired;
	public int NomadsCleared;
	public int NomadsMoneySpent;
	public int TreasuresOpened;
	public int EggsHarvested;
	public int EggsHarvestedTooEarly;
	public int EggLost;
	public int ThievesCatched;
	public int EmbellishBuilt;
	public int EmbellishMaintained;
	public int EmbellishBroken;
	public int TempleWithdraw;
	public int MarketSmallDeal;
	public int MarketBigDeal;
	public int MountUpgradesDone;
	public int CrocodilesCleared;
	public int PurrPurrKitty;
	public int AnimalsClicked;
	public int HiddenTreasures;
	public int BridgesBuilt;
	public int CollectedMoreJoy;
	public int TotalDeals;
	public int MoneyTakenFromThieves;
	
	// Achievement flags, 0 or 1: one per animal, one per embellishment type.
	public int[] ClickedAllAnimals = new int[4];
	public int[] BuildEveryEmbelish = new int[6];
	
	private string mProfileName;
	
	/// <summary>
	/// Slot of the profile in SaveGameGlobals.Profiles.
	/// </summary>
	public int Index { get; set; }
	
	/// <summary>
	/// A new name moves the profile's records to it.
	/// </summary>
	public string ProfileName
	{
		get { return mProfileName; }
		set
		{
			Preferences.Move(value + "/Profile");
			foreach (KeyValuePair<string, SaveGameProfileEpisode> episode in Episodes)
			{
				episode.Value.OnProfileNameChanged(value, episode.Key);
			}
			mProfileName = value;
		}
	}
	
	/// <summary>
	/// Keyed by episode product identifier.
	/// </summary>
	public Dictionary<string, SaveGameProfileEpisode> Episodes { get; private set; }
	
	public SaveGameProfileEpisode CurrentEpisode { get; private set; }
	#endregion
	
	/// <summary>
	/// Loads the episode's record the first time it is asked for.
	/// </summary>
	public void SetCurrentEpisode(string productIdentifier)
	{
		SaveGameProfileEpisode episode;
		if (!Episodes.TryGetValue(productIdentifier, out episode))
		{
			episode = new SaveGameProfileEpisode(mProfileName, productIdentifier);
			Episodes.Add(productIdentifier, episode);
		}
		CurrentEpisode = episode;
	}
	
	#region Blank values
	protected override void InitValues()
	{
		GameSaved = "None";
		IsValidResume = false;
		GameStateLevelToLoad = 0;
		GameStateEpisodeToLoad = 0;
		WentToPurchaseScreen = false;
		PlayTimeRank1 = 0;
		CollectedMoneyRank1 = 0;
		CollectedMoneyRank2 = 0;
		CollectedMaterialRank1 = 0;
		CollectedMaterialRank2 = 0;
		TotalJoyRank1 = 0;
		BuildingsBuilt = 0;
		BuildingsDestroyed = 0;
		RocksCleared = 0;
		CharactersHired = 0;
		NomadsCleared = 0;
		NomadsMoneySpent = 0;
		TreasuresOpened = 0;
		EggsHarvested = 0;
		EggsHarvestedTooEarly = 0;
		EggLost = 0;
		ThievesCatched = 0;
		EmbellishBuilt = 0;
		EmbellishMaintained = 0;
		EmbellishBroken = 0;
		TempleWithdraw = 0;
		MarketSmallDeal = 0;
		MarketBigDeal = 0;
		MountUpgradesDone = 0;
		CrocodilesCleared = 0;
		PurrPurrKitty = 0;
		AnimalsClicked = 0;
		HiddenTreasures = 0;
		BridgesBuilt = 0;
		CollectedMoreJoy = 0;
		TotalDeals = 0;
		MoneyTakenFromThieves = 0;
		for (int i = 0; i < ClickedAllAnimals.Length; i++)
		{
			ClickedAllAnimals[i] = 0;
		}
		for (int i = 0; i < BuildEveryEmbelish.Length; i++)
		{
			BuildEveryEmbelish[i] = 0;
		}
	}
	#endregion
	
	/// <summary>
	/// Removes the profile's records, its episodes' too.
	/// </summary>
	public void Delete()
	{
		Preferences.Delete();
		foreach (SaveGameProfileEpisode episode in Episodes.Values)
		{
			episode.Preferences.Delete();
		}
	}
}
