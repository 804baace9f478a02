using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's content list: the base episode, then the purchasable episode, each named by the
/// product identifier that the build configuration gives.
/// </summary>
public class EpisodesManager
{
	/// <summary>
	/// One episode of the game; SaveGameIndex is its place in ContentList and in DLCPurchased.
	/// </summary>
	public class GameContent
	{
		public readonly int SaveGameIndex;
		public readonly string ProductIdentifier;
		
		public GameContent(int saveGameIndex, string productIdentifier)
		{
			SaveGameIndex = saveGameIndex;
			ProductIdentifier = productIdentifier;
		}
		
		/// <summary>
		/// Bought, or the base episode of a build that is not freemium.
		/// </summary>
		public bool Purchased
		{	get {
				return SaveGameGlobals.Instance.DLCPurchased[SaveGameIndex] == 1
					|| (SaveGameIndex == 0 && SaveGameGlobals.Instance.isFreemium == 0);
		}	}
	}
	
	private static EpisodesManager instance;
	
	public static EpisodesManager Instance
	{	get {
			if (instance == null)
			{
				instance = new EpisodesManager();
			}
			return instance;
	}	}
	
	public readonly List<GameContent> ContentList = new List<GameContent>();
	
	private GameContent mSelectedContent;
	
	private EpisodesManager()
	{
		string[] identifiers = {
			ConfigSwitcher.BuildConfig.FreemiumProductIdentifier,
			ConfigSwitcher.BuildConfig.FirstPurchasableContent };
		foreach (string identifier in identifiers)
		{
			if (!string.IsNullOrEmpty(identifier))
			{
				ContentList.Add(new GameContent(ContentList.Count, identifier));
			}
		}
	}
	
	/// <summary>
	/// The base episode until another is selected.
	/// </summary>
	public GameContent SelectedContent
	{	get {
			return mSelectedContent ?? ContentList[0];
	}	}
	
	public void SelectContent(GameContent content)
	{
		mSelectedContent = content;
	}
}
