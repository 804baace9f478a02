/*
 * Tracks player progress toward achievements and sends it to GameCenterBinding as percentages. One
 * persistent MonoBehaviour, reached through Instance(), builds a dictionary from AchievementID to
 * tracker objects in Start, and seeds the counters from the current save profile. Gameplay code
 * calls the Event and On methods. These either add to counters through UpdateCountAchievement or
 * make trackers recompute progress from profile data. Each tracker then calls back into
 * ReportAchievement, which drops IDs outside SupportedAchievement and forwards the rest. Counters
 * live in memory and reach the profile only when SaveAchievementsToProfile runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AchievementManager : MonoBehaviour {

	/// <summary>
	/// Filter used by ReportAchievement: progress for an ID outside this set is computed but never
	/// forwarded.
	/// </summary>
	private HashSet<AchievementID> SupportedAchievement;
	private static AchievementManager _instance;
	public AchievementManager()
	{
		// Filled at construction, before Start or Instance() runs, so the filter is in place
		// before any tracker can report.
		SupportedAchievement = new HashSet<AchievementID>();
		SupportedAchievement.Add (AchievementID.Chapter1Complete);
		SupportedAchievement.Add (AchievementID.Chapter2Complete);
		SupportedAchievement.Add (AchievementID.Chapter3Complete);
		SupportedAchievement.Add (AchievementID.Chapter4Complete);
		SupportedAchievement.Add (AchievementID.FirstGold);
		SupportedAchievement.Add (AchievementID.AllGold);
		SupportedAchievement.Add (AchievementID.PlayTimeRank1);
		SupportedAchievement.Add (AchievementID.CollectedMoneyRank2);
		SupportedAchievement.Add (AchievementID.CollectedMaterialRank2);
		SupportedAchievement.Add (AchievementID.TotalJoyRank1);
		SupportedAchievement.Add (AchievementID.BuildingsBuilt);
		SupportedAchievement.Add (AchievementID.NomadsCleared);
		SupportedAchievement.Add (AchievementID.TreasuresOpened);
		SupportedAchievement.Add (AchievementID.EggsHarvested);
        SupportedAchievement.Add(AchievementID.ThievesCatched);
        SupportedAchievement.Add(AchievementID.TempleWithdraw);
        SupportedAchievement.Add(AchievementID.MountUpgradesDone);
        SupportedAchievement.Add(AchievementID.AnimalsClicked);
	}

	/// <summary>
	/// Builds the tracker dictionary once. It can be reached both through Instance() and through
	/// Unity's own Start call, and the guard below makes the second call a no-op.
	/// </summary>
	void Start () {
		// Without this guard, a second call would rebuild every tracker from the profile, losing
		// unsaved in-memory counts, and would subscribe the finish handler a second time.
		if (AchievementList != null) return; // Instance() already ran it
		// Keeps the manager and its in-memory counters alive across scene loads, since counters
		// reach the profile only on SaveAchievementsToProfile.
		DontDestroyOnLoad (gameObject);
		// Each CountAchievement copies its starting amount from the profile now, plus a target and
		// a setter lambda that writes the amount back later. Profile changes made after this point
		// are not re-read. For example, BuildingsBuilt starts at the profile's BuildingsBuilt
		// value and reports 100% at 250.
		AchievementList = new Dictionary<AchievementID, Achievement>
		{
			{AchievementID.Chapter1Complete, new AchievementChapter(AchievementID.Chapter1Complete, 1)},
			{AchievementID.Chapter2Complete, new AchievementChapter(AchievementID.Chapter2Complete, 2)},
		    {AchievementID.Chapter3Complete, new AchievementChapter(AchievementID.Chapter3Complete, 3)},
			{AchievementID.Chapter4Complete, new AchievementChapter(AchievementID.Chapter4Complete, 4)},
		    {AchievementID.FirstSpecialBuilding, new SingleEvent(AchievementID.FirstSpecialBuilding)},
			{AchievementID.FirstGold, new AchievementFirstScarab()},
			{AchievementID.HalfGold, new AchievementGoldScarab(AchievementID.HalfGold, 0, 43, 22)},
			{AchievementID.AllGold, new AchievementGoldScarab(AchievementID.AllGold, 0, 40, 40)},
			{AchievementID.AllGoldBonus, new AchievementGoldScarab(AchievementID.AllGoldBonus, 40, 43, 3)},
			{AchievementID.Chapter1Gold, new AchievementGoldChapter(AchievementID.Chapter1Gold, 1)},
			{AchievementID.Chapter2Gold, new AchievementGoldChapter(AchievementID.Chapter2Gold, 2)},
			{AchievementID.Chapter3Gold, new AchievementGoldChapter(AchievementID.Chapter3Gold, 3)},
			{AchievementID.Chapter4Gold, new AchievementGoldChapter(AchievementID.Chapter4Gold, 4)},
		    {AchievementID.ImprovedTime, new SingleEvent(AchievementID.ImprovedTime)},
		    {AchievementID.ThatWasClose, new AchievementThatWasClose(5)},
		    {AchievementID.PlayTimeRank1, new CountAchievement(AchievementID.PlayTimeRank1, SaveGameGlobals.Instance.CurrentProfile.PlayTimeRank1, 18000, amount => SaveGameGlobals.Instance.CurrentProfile.PlayTimeRank1 = amount)},
			{AchievementID.CollectedMoneyRank1, new CountAchievement(AchievementID.CollectedMoneyRank1, SaveGameGlobals.Instance.CurrentProfile.CollectedMoneyRank1, 500000, amount =>SaveGameGlobals.Instance.CurrentProfile.CollectedMoneyRank1 = amount)},
			{AchievementID.CollectedMoneyRank2, new CountAchievement(AchievementID.CollectedMoneyRank2, SaveGameGlobals.Instance.CurrentProfile.CollectedMoneyRank2, 1000000, amount => SaveGameGlobals.Instance.CurrentProfile.CollectedMoneyRank2 = amount)},
			{AchievementID.CollectedMaterialRank1, new CountAchievement(AchievementID.CollectedMaterialRank1, SaveGameGlobals.Instance.CurrentProfile.CollectedMaterialRank1, 250000, amount => SaveGameGlobals.Instance.CurrentProfile.CollectedMaterialRank1 = amount)},
			{AchievementID.CollectedMaterialRank2, new CountAchievement(AchievementID.CollectedMaterialRank2, SaveGameGlobals.Instance.CurrentProfile.CollectedMaterialRank2, 500000, amount => SaveGameGlobals.Instance.CurrentProfile.CollectedMaterialRank2 = amount)},
			{AchievementID.TopJoy, new AchievementReachAmount(AchievementID.TopJoy, 100)},
			{AchievementID.TotalJoyRank1, new CountAchievement(AchievementID.TotalJoyRank1, SaveGameGlobals.Instance.CurrentProfile.TotalJoyRank1, 1000, amount => SaveGameGlobals.Instance.CurrentProfile.TotalJoyRank1 = amount)},
			{AchievementID.BuildingsBuilt, new CountAchievement(AchievementID.BuildingsBuilt, SaveGameGlobals.Instance.CurrentProfile.BuildingsBuilt, 250, amount => SaveGameGlobals.Instance.CurrentProfile.BuildingsBuilt = amount)},
			{AchievementID.BuildingsDestroyed, new CountAchievement(AchievementID.BuildingsDestroyed, SaveGameGlobals.Instance.CurrentProfile.BuildingsDestroyed, 100, amount => SaveGameGlobals.Instance.CurrentProfile.BuildingsDestroyed = amount)},
			{AchievementID.RocksCleared, new CountAchievement(AchievementID.RocksCleared, SaveGameGlobals.Instance.CurrentProfile.RocksCleared, 200, amount => SaveGameGlobals.Instance.CurrentProfile.RocksCleared = amount)},
			{AchievementID.CharactersHired, new CountAchievement(AchievementID.CharactersHired, SaveGameGlobals.Instance.CurrentProfile.CharactersHired, 50, amount => SaveGameGlobals.Instance.CurrentProfile.CharactersHired = amount)},
			{AchievementID.NomadsCleared, new CountAchievement(AchievementID.NomadsCleared, SaveGameGlobals.Instance.CurrentProfile.NomadsCleared, 150, amount => SaveGameGlobals.Instance.CurrentProfile.NomadsCleared = amount)},
			{AchievementID.NomadsMoneySpent, new CountAchievement(AchievementID.NomadsMoneySpent, SaveGameGlobals.Instance.CurrentProfile.NomadsMoneySpent, 250000, amount => SaveGameGlobals.Instance.CurrentProfile.NomadsMoneySpent = amount)},
			{AchievementID.TreasuresOpened, new CountAchievement(AchievementID.TreasuresOpened, SaveGameGlobals.Instance.CurrentProfile.TreasuresOpened, 200, amount => SaveGameGlobals.Instance.CurrentProfile.TreasuresOpened = amount)},
			{AchievementID.EggsHarvested, new CountAchievement(AchievementID.EggsHarvested, SaveGameGlobals.Instance.CurrentProfile.EggsHarvested, 100, amount => SaveGameGlobals.Instance.CurrentProfile.EggsHarvested = amount)},
			{AchievementID.EggsHarvestedTooEarly, new CountAchievement(AchievementID.EggsHarvestedTooEarly, SaveGameGlobals.Instance.CurrentProfile.EggsHarvestedTooEarly, 10, amount => SaveGameGlobals.Instance.CurrentProfile.EggsHarvestedTooEarly = amount)},
			{AchievementID.EggsLost, new CountAchievement(AchievementID.EggsLost, SaveGameGlobals.Instance.CurrentProfile.EggLost, 1, amount => SaveGameGlobals.Instance.CurrentProfile.EggLost = amount)},
			{AchievementID.ThievesCatched, new CountAchievement(AchievementID.ThievesCatched, SaveGameGlobals.Instance.CurrentProfile.ThievesCatched, 150, amount => SaveGameGlobals.Instance.CurrentProfile.ThievesCatched = amount)},
			{AchievementID.EmbellishBuilt, new CountAchievement(AchievementID.EmbellishBuilt, SaveGameGlobals.Instance.CurrentProfile.EmbellishBuilt, 25, amount => SaveGameGlobals.Instance.CurrentProfile.EmbellishBuilt = amount)},
			{AchievementID.EmbellishMaintained, new CountAchievement(AchievementID.EmbellishMaintained, SaveGameGlobals.Instance.CurrentProfile.EmbellishMaintained, 50, amount => SaveGameGlobals.Instance.CurrentProfile.EmbellishMaintained = amount)},
			{AchievementID.EmbellishBroken, new CountAchievement(AchievementID.EmbellishBroken, SaveGameGlobals.Instance.CurrentProfile.EmbellishBroken, 10, amount => SaveGameGlobals.Instance.CurrentProfile.EmbellishBroken = amount)},
			{AchievementID.TempleWithdraw, new CountAchievement(AchievementID.TempleWithdraw, SaveGameGlobals.Instance.CurrentProfile.TempleWithdraw, 200, amount => SaveGameGlobals.Instance.CurrentProfile.TempleWithdraw = amount)},
		    {AchievementID.MarketSmallDeal, new AchievementMarketDeal(AchievementID.MarketSmallDeal, (stones, choice) => {return choice == 0;}, SaveGameGlobals.Instance.CurrentProfile.MarketSmallDeal, 30, amount => SaveGameGlobals.Instance.CurrentProfile.MarketSmallDeal = amount)},
            {AchievementID.MarketBigDeal, new AchievementMarketDeal(AchievementID.MarketBigDeal, (stones, choice) => {return choice == 2;}, SaveGameGlobals.Instance.CurrentProfile.MarketBigDeal, 30, amount => SaveGameGlobals.Instance.CurrentProfile.MarketBigDeal = amount)},
		    {AchievementID.MountUpgradesDone, new CountAchievement(AchievementID.MountUpgradesDone, SaveGameGlobals.Instance.CurrentProfile.MountUpgradesDone, 25, amount => SaveGameGlobals.Instance.CurrentProfile.MountUpgradesDone = amount)},
			{AchievementID.CrocodileCleared, new CountAchievement(AchievementID.CrocodileCleared, SaveGameGlobals.Instance.CurrentProfile.CrocodilesCleared, 50, amount => SaveGameGlobals.Instance.CurrentProfile.CrocodilesCleared = amount)},
		    {AchievementID.PurrPurrKitty, new CountAchievement(AchievementID.PurrPurrKitty, SaveGameGlobals.Instance.CurrentProfile.PurrPurrKitty, 5, amount => SaveGameGlobals.Instance.CurrentProfile.PurrPurrKitty = amount)},
			{AchievementID.ClickedAllAnimals, new AchievementClickedAllAnimals()},
			{AchievementID.AnimalsClicked, new CountAchievement(AchievementID.AnimalsClicked, SaveGameGlobals.Instance.CurrentProfile.AnimalsClicked, 25, amount => SaveGameGlobals.Instance.CurrentProfile.AnimalsClicked = amount)},
			{AchievementID.WatchedCredits, new SingleEvent(AchievementID.WatchedCredits)},
			{AchievementID.DLCCompleted, new AchievementDLCCompleted()},
		    {AchievementID.DLCGold, new AchievementDLCGold()},
			{AchievementID.BuildEveryEmbelish, new AchievementBuildEveryEmbelish()},
			{AchievementID.HiddenTreasures, new CountAchievement(AchievementID.HiddenTreasures, SaveGameGlobals.Instance.CurrentProfile.HiddenTreasures, 5, amount => SaveGameGlobals.Instance.CurrentProfile.HiddenTreasures = amount)},
			{AchievementID.NomadDLC, new AchievementNomadDLC()},
			{AchievementID.ThiefDLC, new AchievementThiefDLC()},
			{AchievementID.TopMoney, new AchievementReachAmount(AchievementID.TopMoney, 5)},
			{AchievementID.BridgesBuilt, new CountAchievement(AchievementID.BridgesBuilt, SaveGameGlobals.Instance.CurrentProfile.BridgesBuilt, 5, amount => SaveGameGlobals.Instance.CurrentProfile.BridgesBuilt = amount)},
			{AchievementID.TotalJoyRank2, new CountAchievement(AchievementID.TotalJoyRank2, SaveGameGlobals.Instance.CurrentProfile.CollectedMoreJoy, 5, amount => SaveGameGlobals.Instance.CurrentProfile.CollectedMoreJoy = amount)},
			{AchievementID.TotalDeals, new CountAchievement(AchievementID.TotalDeals, SaveGameGlobals.Instance.CurrentProfile.TotalDeals, 5, amount => SaveGameGlobals.Instance.CurrentProfile.TotalDeals = amount)},
			{AchievementID.MoneyTakenFromThieves, new CountAchievement(AchievementID.MoneyTakenFromThieves, SaveGameGlobals.Instance.CurrentProfile.MoneyTakenFromThieves, 5, amount => SaveGameGlobals.Instance.CurrentProfile.MoneyTakenFromThieves = amount)}
		};
		// Subscribes once, because the guard above stops later Start calls before reaching here.
		GameCenterManager.reportAchievementFinished += this.OnReportAchievementFinished;
	}
	
	public void Update () {
	
	}

	/// <summary>
	/// Member names double as service IDs: ReportAchievement sends the configured prefix plus
	/// ToString() of the value, so renaming a member changes the reported ID. Numbering starts at 0
	/// and runs in declaration order.
	/// </summary>
	public enum AchievementID
	{
		Chapter1Complete = 0,
		Chapter2Complete,
		Chapter3Complete,
		Chapter4Complete,
		FirstSpecialBuilding,
		FirstGold,
		HalfGold,
		AllGold,
		AllGoldBonus,
		Chapter1Gold,
		Chapter2Gold,
		Chapter3Gold,
		Chapter4Gold,
		ImprovedTime,
		ThatWasClose,
		PlayTimeRank1,
		CollectedMoneyRank1,
		CollectedMoneyRank2,
		CollectedMaterialRank1,
		CollectedMaterialRank2,
		TotalJoyRank1,
		TopJoy,
		BuildingsBuilt,
		BuildingsDestroyed,
		RocksCleared,
		CharactersHired,
		NomadsCleared,
		NomadsMoneySpent,
		TreasuresOpened,
		EggsHarvested,
		EggsHarvestedTooEarly,
		EggsLost,
		ThievesCatched,
		EmbellishBuilt,
		EmbellishMaintained,
		EmbellishBroken,
		TempleWithdraw,
		MarketSmallDeal,
		MarketBigDeal,
		MountUpgradesDone,
		CrocodileCleared,
		PurrPurrKitty,
		ClickedAllAnimals,
		AnimalsClicked,
		WatchedCredits,
		BuildEveryEmbelish,
		NomadDLC,
		ThiefDLC,
		DLCCompleted,
		DLCGold,
		HiddenTreasures,
		TopMoney,
		BridgesBuilt,
		MoneyTakenFromThieves,
		TotalDeals,
		TotalJoyRank2
	}
	
	/// <summary>
	/// Base tracker. ReportProgress and SaveToProfile do nothing unless overridden, so
	/// SaveAchievementsToProfile and the event methods can call them on every entry regardless of
	/// type.
	/// </summary>
	private class Achievement
	{
		public AchievementID ID { get; private set; }
		public Achievement(AchievementID id)
		{
			ID = id;
		}
		
		public virtual void ReportProgress()
		{
		}

		public virtual void SaveToProfile()
		{
			// Empty
		}
	}
	
	/// <summary>
	/// Tracker for a running total that is clamped to a target and reported as a percentage of it.
	/// </summary>
	private class CountAchievement : Achievement
	{
		/// <summary>
		/// Setter supplied in Start that copies the amount into the matching profile field.
		/// </summary>
		private SaveToProfileVisitor saveToProfileVisitor;
		
		public delegate void SaveToProfileVisitor(int amount);
		
		public int amount { get; private set; }
		public int amountNeeded { get; private set; }
		
		public CountAchievement(AchievementID id, int amount, int amountNeeded, SaveToProfileVisitor saveToProfileVisitor) : base(id)
		{
			this.amount = amount;
			this.amountNeeded = amountNeeded;
			this.saveToProfileVisitor = saveToProfileVisitor;
		}
		
		/// <summary>
		/// Integer division is avoided by casting first. For example, 100 of 250 gives 40. Because
		/// AddToCount clamps, the result never exceeds 100 after any increment.
		/// </summary>
		public override void ReportProgress()
		{
			Instance().ReportAchievement(ID, (float)amount/amountNeeded*100);
		}
		
		/// <summary>
		/// Only the upper bound is clamped. A negative toAdd lowers the amount, and nothing stops
		/// it from going below zero.
		/// </summary>
		public void AddToCount(int toAdd)
		{
			amount += toAdd;
            if (amount > amountNeeded)
			{
				amount = amountNeeded;
			}
		}

		/// <summary>
		/// Pushes the in-memory amount into the profile. Persisting it still requires the profile's
		/// own Save, which SaveAchievementsToProfile performs afterward.
		/// </summary>
		public override void SaveToProfile()
		{
			saveToProfileVisitor(amount);
		}
	}
	
	/// <summary>
	/// Counts only those completed market trades whose starting choice matched a condition, so one
	/// trade can advance the small-deal or the big-deal counter depending on the choice.
	/// </summary>
	private class AchievementMarketDeal : CountAchievement
	{
		public delegate bool MarketCondition(int stones, int choice);
		
		/// <summary>
		/// Holds the result of the most recent DealStarted. It is not reset after a report, so it
		/// stays as set until the next DealStarted call.
		/// </summary>
		private bool conditionMet = false;
		private MarketCondition marketCondition;
		
		public AchievementMarketDeal(AchievementID id, MarketCondition marketCondition, int amount, int amountNeeded, SaveToProfileVisitor saveToProfileVisitor) : base(id, amount, amountNeeded, saveToProfileVisitor)
		{
			this.marketCondition = marketCondition;
		}
		
		/// <summary>
		/// Must run before ReportProgress for the same trade, because ReportProgress reads only the
		/// stored flag. The conditions set in Start use only choice: 0 for small and 2 for big.
		/// </summary>
		public void DealStarted(int stones, int choice)
		{
			conditionMet = marketCondition(stones, choice);
		}
		
		/// <summary>
		/// Reached through EventOnMarketTradeDone. It adds one to the count and reports only when
		/// the stored condition held, and does nothing otherwise.
		/// </summary>
		public override void ReportProgress()
		{
			if (conditionMet)
			{
				AddToCount(1);
				base.ReportProgress();
			}
		}
	}
	
	private class AchievementFirstScarab : Achievement
	{
		public AchievementFirstScarab() : base(AchievementID.FirstGold)
		{
			
		}
		
		/// <summary>
		/// Counts gold flags equal to 1 across every episode in the profile and reports 100 as soon
		/// as there is at least one. With zero flags it reports nothing, not 0%.
		/// </summary>
		public override void ReportProgress()
		{
			int needed = 1;
			int amount = 0;
			foreach (var episode in SaveGameGlobals.Instance.CurrentProfile.Episodes)
			{
				int[] goldArray = episode.Value.Gold;
				foreach (int isGold in goldArray)
				{
					if (isGold == 1)
					{
						amount++;
					}
				}
			}
			if (amount >= needed)
			{
				Instance().ReportAchievement(ID, 100);
			}
		}
	}
	
	/// <summary>
	/// Reports 100 on every trigger, with no stored state, so repeated triggers simply report
	/// completion again.
	/// </summary>
	private class SingleEvent : Achievement
	{
		public SingleEvent(AchievementID id) : base(id)
		{
			
		}
		
		public override void ReportProgress()
		{
			Instance().ReportAchievement(ID, 100);
		}
	}

	private class AchievementThatWasClose : Achievement
	{
		public float seconds;
		
		public AchievementThatWasClose(float tolerance) : base(AchievementID.ThatWasClose)
		{
			seconds = tolerance;
		}
		
		/// <summary>
		/// Reports when the finish time is under the gold time by less than the tolerance. With the
		/// tolerance of 5 from Start and goldtime 120: time 117 gives 3 and reports, time 115 gives
		/// 5 and does not, and time 121 gives -1 and does not.
		/// </summary>
		public void TryBeatingAchieve(int time, int goldtime)
		{
			int FullTime = goldtime - time;
            if (FullTime < seconds && FullTime >= 0)
			{
				ReportProgress();
			}
		}
		
		public override void ReportProgress()
		{
			Instance().ReportAchievement(ID, 100);
		}
	}
	
	private class AchievementClickedAllAnimals : Achievement
	{
		/// <summary>
		/// The array allocated here is replaced in the constructor by the profile's array. Because
		/// arrays are references, the flags set below change that profile array directly.
		/// </summary>
		private int[] animalsClicked = new int[4];

		public AchievementClickedAllAnimals() : base(AchievementID.ClickedAllAnimals)
		{
			LoadFromSave();
		}
		
		/// <summary>
		/// The profile's ClickedAllAnimals must hold at least four entries, because
		/// UpdateAchievement writes up to index 3.
		/// </summary>
		public void LoadFromSave()
		{
			animalsClicked = SaveGameGlobals.Instance.CurrentProfile.ClickedAllAnimals;
		}
		
		public override void SaveToProfile()
		{
			SaveGameGlobals.Instance.CurrentProfile.ClickedAllAnimals = animalsClicked;
		}
		
		/// <summary>
		/// Maps each known animal name to one flag slot. An unrecognized name changes no flag but
		/// still triggers a report of the current progress.
		/// </summary>
		public void UpdateAchievement(string animal)
		{
            switch (animal)
            {
                case "stegosaurus":
				    animalsClicked[0] = 1;
				    break;
                case "hippopotame":
				    animalsClicked[1] = 1;
				    break;
                case "fennec":
				    animalsClicked[2] = 1;
				    break;
                case "dodo":
				    animalsClicked[3] = 1;
				    break;
			}
			ReportProgress();
		}
		
		/// <summary>
		/// Progress is the share of slots set to 1, using the array's actual length. For example, 3
		/// flags of 4 give 75.
		/// </summary>
		public override void ReportProgress()
		{
			float amount = 0;
			for (int i = 0;i < animalsClicked.Length; i++)
			{
				if (animalsClicked[i] == 1)
				{
					amount++;
				}
			}
			float progress = amount/animalsClicked.Length*100f;
			Instance().ReportAchievement(ID, progress);
		}
	}
	
	private class AchievementBuildEveryEmbelish : Achievement
	{
		/// <summary>
		/// As with the animal flags, this array is replaced by the profile's own array at
		/// construction, so six slots are needed for the indices written below.
		/// </summary>
		private int[] emblishBuilt = new int[6];
		
		public AchievementBuildEveryEmbelish() : base(AchievementID.BuildEveryEmbelish)
		{
			LoadFromSave();
		}
		
		public void LoadFromSave()
		{
			emblishBuilt = SaveGameGlobals.Instance.CurrentProfile.BuildEveryEmbelish;
		}
		
		public override void SaveToProfile()
		{
			SaveGameGlobals.Instance.CurrentProfile.BuildEveryEmbelish = emblishBuilt;
		}
		
		/// <summary>
		/// Each recognized building type sends its own metrics event and sets one slot. Other types
		/// fall through without a flag change, but progress is still reported.
		/// </summary>
		public void UpdateAchievement(BuildingTypeID EmbelishID)
		{
			switch (EmbelishID)
			{
			case BuildingTypeID.EmbelishMin:
				MetricsManagerScript.Trigger(Metrics.Event.CampFireBuilt);
				emblishBuilt[0] = 1;
				break;
			case BuildingTypeID.Crystal:
				MetricsManagerScript.Trigger(Metrics.Event.CrystalBuilt);
				emblishBuilt[1] = 1;
				break;
			case BuildingTypeID.Statue:
				MetricsManagerScript.Trigger(Metrics.Event.StatueBuilt);
				emblishBuilt[2] = 1;
				break;
			case BuildingTypeID.Fountain:
				MetricsManagerScript.Trigger(Metrics.Event.FountainBuilt);
				emblishBuilt[3] = 1;
				break;
			case BuildingTypeID.EmbelishMax:
				MetricsManagerScript.Trigger(Metrics.Event.GearsBuilt);
				emblishBuilt[4] = 1;
				break;
			case BuildingTypeID.MusicalHorn:
				MetricsManagerScript.Trigger(Metrics.Event.MusicalHornBuilt);
				emblishBuilt[5] = 1;
				break;
			}
			ReportProgress();
		}
		
		/// <summary>
		/// For example, 2 of 6 slots set gives about 33.3.
		/// </summary>
		public override void ReportProgress()
		{
			float amount = 0;
			for (int i = 0;i < emblishBuilt.Length; i++)
			{
				if (emblishBuilt[i] == 1)
				{
					amount++;
				}
			}
			float progress = amount/emblishBuilt.Length*100f;
			Instance().ReportAchievement(ID, progress);
		}
	}

	private class AchievementChapter : Achievement
	{
		public int chapter;
		public AchievementChapter(AchievementID id, int chapter) : base(id)
		{
			this.chapter = chapter;
		}
		
		/// <summary>
		/// Counts only the unbroken run of completed levels from the chapter's first level. Levels
		/// completed after a gap do not count until the gap is filled.
		/// </summary>
		public override void ReportProgress()
		{
			// Returns the inclusive first and last level indices of the chapter in the default
			// episode. LevelCompleted must be long enough to index max.
			int[] chapterMinMax = ProgressManager.Episodes[ProgressManager.DefaultEpisodeProductIdentifier].GetChapterMinMax(chapter);
			int min = chapterMinMax[0];
			int max = chapterMinMax[1];
			float total = max - min + 1;
			
			int[] level = SaveGameGlobals.Instance.CurrentProfile.Episodes[ProgressManager.DefaultEpisodeProductIdentifier].LevelCompleted;
			bool go_on = true;
			int i;
			// On the first uncompleted level, break leaves i pointing at it. If every level is
			// completed, the loop ends with i at max + 1.
			for (i = min; go_on && i <= max; i++)
			{
				if (level[i] == 0)
				{
					go_on = false;
					break;
				}
			}
			// With min 10, max 19 and levels 10 to 13 completed, the loop stops at i = 14. That
			// gives done 13, amount 4 and total 10, so progress is 40. If all levels are
			// completed, amount equals total and progress is 100.
			float done = i - 1;
			
			float amount = done - min + 1;
			
			float progress = amount/total*100;
			Instance().ReportAchievement(ID, progress);
		}
	}
	
	private class AchievementGoldChapter : Achievement
	{
		public int chapter;
		public AchievementGoldChapter(AchievementID id, int chapter) : base(id)
		{
			this.chapter = chapter;
		}
		
		/// <summary>
		/// Unlike AchievementChapter, this counts every gold flag in the chapter's inclusive range,
		/// gaps included. For example, 7 gold flags among 10 levels gives 70.
		/// </summary>
		public override void ReportProgress()
		{
			int[] chapterMinMax = ProgressManager.Episodes[ProgressManager.DefaultEpisodeProductIdentifier].GetChapterMinMax(chapter);
			int min = chapterMinMax[0];
			int max = chapterMinMax[1];
			float total = max - min + 1;
			
			int[] gold = SaveGameGlobals.Instance.CurrentProfile.Episodes[ProgressManager.DefaultEpisodeProductIdentifier].Gold;
			float amount = 0;
			for (int i = min; i <= max; i++)
			{
				if (gold[i] == 1)
				{
					amount++;
				}
			}
			
			float progress = amount/total*100;
			Instance().ReportAchievement(ID, progress);
		}
	}
	
	private class AchievementDLCCompleted : Achievement
	{
		public AchievementDLCCompleted() : base(AchievementID.DLCCompleted)
		{
			
		}
		
		/// <summary>
		/// Same contiguous-completion rule as AchievementChapter, applied to chapter 1 of the first
		/// purchasable episode. If the profile has no entry for that episode, nothing is reported.
		/// </summary>
		public override void ReportProgress()
		{
			if (SaveGameGlobals.Instance.CurrentProfile.Episodes.ContainsKey(ConfigSwitcher.BuildConfig.FirstPurchasableContent))
			{
				int[] chapterMinMax = ProgressManager.Episodes[ConfigSwitcher.BuildConfig.FirstPurchasableContent].GetChapterMinMax(1);
				int min = chapterMinMax[0];
				int max = chapterMinMax[1];
				float total = max - min + 1;
				
				int[] level = SaveGameGlobals.Instance.CurrentProfile.Episodes[ConfigSwitcher.BuildConfig.FirstPurchasableContent].LevelCompleted;
				bool go_on = true;
				int i;
				for (i = min; go_on && i <= max; i++)
				{
					if (level[i] == 0)
					{
						go_on = false;
						break;
					}
				}
				float done = i - 1;
				
				float amount = done - min + 1;
				
				float progress = amount/total*100;
				Instance().ReportAchievement(ID, progress);
			}
		}
	}
	
	private class AchievementDLCGold : Achievement
	{
		public AchievementDLCGold() : base(AchievementID.DLCGold)
		{
			
		}
		
		/// <summary>
		/// Counts gold flags in chapter 1 of the first purchasable episode, gaps included. If the
		/// profile lacks that episode, nothing is reported.
		/// </summary>
		public override void ReportProgress()
		{
			if (SaveGameGlobals.Instance.CurrentProfile.Episodes.ContainsKey(ConfigSwitcher.BuildConfig.FirstPurchasableContent))
			{
				int[] chapterMinMax = ProgressManager.Episodes[ConfigSwitcher.BuildConfig.FirstPurchasableContent].GetChapterMinMax(1);
				int min = chapterMinMax[0];
				int max = chapterMinMax[1];
				float total = max - min + 1;
				
				int[] gold = SaveGameGlobals.Instance.CurrentProfile.Episodes[ConfigSwitcher.BuildConfig.FirstPurchasableContent].Gold;
				float amount = 0;
				for (int i = min; i <= max; i++)
				{
					if (gold[i] == 1)
					{
						amount++;
					}
				}
				
				float progress = amount/total*100;
				Instance().ReportAchievement(ID, progress);
			}
		}
	}
	
	/// <summary>
	/// Counts gold flags in an inclusive index window of the freemium episode and measures them
	/// against a separate target. Unlike the DLC trackers, it assumes the freemium episode is
	/// present in the profile.
	/// </summary>
	private class AchievementGoldScarab : Achievement
	{
		private int min;
		private int max;
		private int amountNeeded;
		
		public AchievementGoldScarab(AchievementID id, int min, int max, int amountNeeded) : base(id)
		{
			this.min = min;
			this.max = max;
			this.amountNeeded = amountNeeded;
		}
		
		public override void ReportProgress()
		{
			int[] scarabArray = SaveGameGlobals.Instance.CurrentProfile.Episodes[ConfigSwitcher.BuildConfig.FreemiumProductIdentifier].Gold;
			float amount = 0;
			// Both ends are included. AllGoldBonus, for example, looks at indices 40 through 43,
			// which is four slots.
			for (int i = min; i <= max; i++)
			{
				if (scarabArray[i] == 1)
				{
					amount++;
				}
			}
			// Clamping caps progress at 100. For AllGoldBonus, four gold flags count as 3 of 3,
			// while two gold flags give about 66.7.
			if (amount > amountNeeded)
			{
				amount = amountNeeded;
			}
			float progress = amount/amountNeeded*100;
			Instance().ReportAchievement(ID, progress);
		}
	}
	
	private class AchievementNomadDLC : Achievement
	{
		public AchievementNomadDLC() : base(AchievementID.NomadDLC)
		{
			
		}
		
		/// <summary>
		/// Reports only 0 or 100, based on one fixed LevelCompleted index of the first purchasable
		/// episode. It reports 0 explicitly while that level is incomplete, and nothing if the
		/// episode is missing.
		/// </summary>
		public override void ReportProgress()
		{
			if (SaveGameGlobals.Instance.CurrentProfile.Episodes.ContainsKey(ConfigSwitcher.BuildConfig.FirstPurchasableContent))
			{
				int[] levelsArray = SaveGameGlobals.Instance.CurrentProfile.Episodes[ConfigSwitcher.BuildConfig.FirstPurchasableContent].LevelCompleted;
				float progress = 0;
				if (levelsArray[6] == 1)
				{
					progress = 100;
				}
				Instance().ReportAchievement(AchievementID.NomadDLC, progress);
			}
		}
	}
	
	private class AchievementThiefDLC : Achievement
	{
		public AchievementThiefDLC() : base(AchievementID.ThiefDLC)
		{
			
		}
		
		/// <summary>
		/// Same scheme as AchievementNomadDLC, with a different fixed level index.
		/// </summary>
		public override void ReportProgress()
		{
			if (SaveGameGlobals.Instance.CurrentProfile.Episodes.ContainsKey(ConfigSwitcher.BuildConfig.FirstPurchasableContent))
			{
				int[] levelsArray = SaveGameGlobals.Instance.CurrentProfile.Episodes[ConfigSwitcher.BuildConfig.FirstPurchasableContent].LevelCompleted;
				float progress = 0;
				if (levelsArray[13] == 1)
				{
					progress = 100;
				}
				Instance().ReportAchievement(AchievementID.ThiefDLC, progress);
			}
		}
	}
	
	/// <summary>
	/// Tracks the latest absolute value rather than a running total. Progress is not clamped, so
	/// with toreach 100 a value of 150 reports 150.
	/// </summary>
	private class AchievementReachAmount : Achievement
	{
		public float toreach;
		public float amount;
		public AchievementReachAmount(AchievementID id, int toreach) : base(id)
		{
			this.toreach = toreach;
		}
		
		/// <summary>
		/// Replaces the stored value and reports right away, so each update sends one report.
		/// </summary>
		public void UpdateAmount(float amount)
		{
			this.amount = amount;
			ReportProgress();
		}
		public override void ReportProgress()
		{
			Instance().ReportAchievement(ID, amount/toreach*100);
		}
	}
	
	/// <summary>
	/// Null until Start runs. Methods that index it rely on Instance() having run Start first.
	/// </summary>
	private Dictionary<AchievementID, Achievement> AchievementList;
	private Queue<string> achievementQueue = new Queue<string>();
	/// <summary>
	/// Prefixed IDs already passed to OnReportAchievementFinished in the editor. This makes that
	/// call happen at most once per ID for the life of this manager.
	/// </summary>
	private HashSet<string> AchievementWasDisplayed = new HashSet<string>();
	
	/// <summary>
	/// Last percentage read back from GameCenterBinding for each ID, keyed by the enum name without
	/// the prefix. It is refreshed on each report before the new progress is sent.
	/// </summary>
	private Dictionary<string, float> achievementProgressFromGC = new Dictionary<string, float>();

	void OnReportAchievementFinished(string achievementNameWithPrefix)
	{
	}

	/// <summary>
	/// Shared path for every counter. It adds toAdd, clamps at the target and reports. An ID that
	/// is missing or is not a counter only logs an error. AchievementMarketDeal entries also pass
	/// the type check.
	/// </summary>
	public void UpdateCountAchievement(AchievementID id, int toAdd)
	{
		if (AchievementList.ContainsKey(id))
		{
			if (AchievementList[id] is CountAchievement)
			{
				(AchievementList[id] as CountAchievement).AddToCount(toAdd);
				AchievementList[id].ReportProgress();
			} else
			{
				Debug.LogError(id.ToString() + " is not a count achievement, please make sure you are using the right achievement or update function");
			}
		} else
		{
			Debug.LogError(id.ToString() + " is not in the achievement list, this may be a bug, make sure it is in the achievement list");
		}
	}

	/// <summary>
	/// Takes the manager a scene made, or lazily creates one on a new GameObject. Start is called
	/// directly so AchievementList exists before this returns to a caller that uses it straight away.
	/// </summary>
	public static AchievementManager Instance()
	{
		if (_instance == null)
		{
			_instance = (AchievementManager)FindObjectOfType(typeof(AchievementManager));
			if (_instance == null)
			{
				GameObject newGameObject = new GameObject ("AchievementManager");
				_instance = newGameObject.AddComponent<AchievementManager>();
			}
			// Start is public to this call even though Unity also calls it. Its guard makes
			// whichever call comes second do nothing.
			_instance.Start ();
		}
		return _instance;
	}

	/// <summary>
	/// Final step for every tracker. It drops unsupported IDs, records the service's current
	/// percentage, then sends the new one under the configured prefix plus the enum name.
	/// </summary>
	public void ReportAchievement(AchievementID id, float progress)
	{
		if (!SupportedAchievement.Contains (id)) {
			return;
		}

		if (ConfigSwitcher.IsShowingGameCenterDebug)
		{
			Debug.Log("REPORTED ACHIEVEMENT ID : " + id.ToString() + " PROGRESS: " + progress);
		}
		// This read happens before the report below, so the cache holds the value as it stood
		// before this update.
		achievementProgressFromGC [id.ToString ()] = GameCenterBinding.getAchievementPercent (ConfigSwitcher.BuildConfig.AchievementPrefix + id.ToString());

		GameCenterBinding.reportAchievement (ConfigSwitcher.BuildConfig.AchievementPrefix + id.ToString(), progress);
		// In the editor only, the first report at 100 or above for an ID also calls the finish
		// handler directly. Reports below 100, or repeats, skip it.
		if (Application.isEditor && !AchievementWasDisplayed.Contains(ConfigSwitcher.BuildConfig.AchievementPrefix + id.ToString()) && progress >= 100)
		{
			AchievementWasDisplayed.Add(ConfigSwitcher.BuildConfig.AchievementPrefix + id.ToString());
			OnReportAchievementFinished(ConfigSwitcher.BuildConfig.AchievementPrefix + id.ToString());
		}
	}
	
	/// <summary>
	/// Sets the animal's flag, which reports the all-animals progress, then adds one to the total
	/// click counter.
	/// </summary>
	public void EventOnAnimalClicked(string animal)
	{
		(AchievementList[AchievementID.ClickedAllAnimals] as AchievementClickedAllAnimals).UpdateAchievement(animal);
		UpdateCountAchievement(AchievementID.AnimalsClicked, 1);
		MetricsManagerScript.Trigger(Metrics.Event.AnimalClicked);
	}

	/// <summary>
	/// Every tracker writes its state into the profile first, and only then is the profile saved.
	/// Counters that are not saved this way are lost when the manager goes away. Tracker types
	/// without an override write nothing.
	/// </summary>
	public void SaveAchievementsToProfile()
	{
		foreach(Achievement achievement in AchievementList.Values)
		{
			achievement.SaveToProfile();
		}
		SaveGameGlobals.Instance.CurrentProfile.Save();
	}

	public void EventOnThiefBeaten()
	{
		UpdateCountAchievement(AchievementID.ThievesCatched, 1);
	}

	public void EventOnRockDestroyed()
	{
		UpdateCountAchievement(AchievementID.RocksCleared, 1);
	}
	
	/// <summary>
	/// Advances two counters: one for the nomad cleared and one by the building's GoldCost. For
	/// example, a cost of 300 adds 300 toward the 250000 target.
	/// </summary>
	public void EventOnNomadPayed(Building sender)
	{
		UpdateCountAchievement(AchievementID.NomadsCleared, 1);
		UpdateCountAchievement(AchievementID.NomadsMoneySpent, sender.GetBuildingInfo().GoldCost);
	}
	
	public void EventOnDealWithPort()
	{
		UpdateCountAchievement(AchievementID.TotalDeals, 1);
	}
	
	public void EventOnBridgeBuilt()
	{
		UpdateCountAchievement(AchievementID.BridgesBuilt, 1);
	}
	
	public void EventOnCrocodileCleared()
	{
		UpdateCountAchievement(AchievementID.CrocodileCleared, 1);
	}

	public void EventOnWorkerOrPriestIncrease()
	{
		UpdateCountAchievement(AchievementID.CharactersHired, 1);
	}

	public void EventOnBankWithdrawal()
	{
		UpdateCountAchievement(AchievementID.TempleWithdraw, 1);
	}

	public void EventMountUpgradeCompleted()
	{
		UpdateCountAchievement(AchievementID.MountUpgradesDone, 1);
	}
	
	/// <summary>
	/// Counts every building type. Only Market and smoker also trigger a metrics event.
	/// </summary>
	public void EventOnBuildingsBuilt(BuildingInfo info)
	{
		UpdateCountAchievement(AchievementID.BuildingsBuilt, 1);
		if (info.buildingTypeID == BuildingTypeID.Market)
		{
			MetricsManagerScript.Trigger(Metrics.Event.MarketBuild);
		} else if (info.buildingTypeID == BuildingTypeID.smoker)
		{
			MetricsManagerScript.Trigger(Metrics.Event.CATAPULT_SMOKE_BUILT);
		}
	}
	
	/// <summary>
	/// Counts toward the embellishment total and also marks the type in the build-every-type flags,
	/// which reports its own progress.
	/// </summary>
	public void OnEmbelishBuilt(BuildingTypeID ID)
	{
		UpdateCountAchievement(AchievementID.EmbellishBuilt, 1);
		(AchievementList [AchievementID.BuildEveryEmbelish] as AchievementBuildEveryEmbelish).UpdateAchievement(ID);
	}

	public void OnEmbelishRepaired()
	{
		UpdateCountAchievement(AchievementID.EmbellishMaintained, 1);
	}

	public void OnEmbelishBroken()
	{
		UpdateCountAchievement(AchievementID.EmbellishBroken, 1);
	}

	public void EventOnTreasureOpened(Building sender)
	{
		UpdateCountAchievement(AchievementID.TreasuresOpened, 1);
	}

	/// <summary>
	/// gold is an increment that advances both money counters, each clamped to its own target of
	/// 500000 or 1000000. TotalGold is treated as an absolute value for TopMoney.
	/// </summary>
	public void EventOnGoldIncrease(int gold, int TotalGold)
	{
		UpdateCountAchievement(AchievementID.CollectedMoneyRank1, gold);
		UpdateCountAchievement(AchievementID.CollectedMoneyRank2, gold);
		(AchievementList[AchievementID.TopMoney] as AchievementReachAmount).UpdateAmount (TotalGold);
	}

	public void EventOnStonesIncrease(int stones)
	{
		UpdateCountAchievement(AchievementID.CollectedMaterialRank1, stones);
		UpdateCountAchievement(AchievementID.CollectedMaterialRank2, stones);
	}
	
	/// <summary>
	/// The same joy value is added to two running totals and also set as the absolute value for
	/// TopJoy.
	/// </summary>
	public void EventOnJoyUpdate(int joy)
	{
		UpdateCountAchievement(AchievementID.TotalJoyRank1, joy);
		UpdateCountAchievement(AchievementID.TotalJoyRank2, joy);
		(AchievementList[AchievementID.TopJoy] as AchievementReachAmount).UpdateAmount (joy);
	}

	/// <summary>
	/// Only buildings that are neither embellishments nor obstacles advance the destroyed counter.
	/// Embellishments send a metrics event only. Obstacles that are not embellishments do nothing.
	/// </summary>
	public void EventOnBuildingDestroyed(Building sender)
	{
        if (!sender.GetBuildingInfo().IsEmbelish && !sender.GetBuildingInfo().IsObstacle)
		{
			UpdateCountAchievement(AchievementID.BuildingsDestroyed, 1);
			MetricsManagerScript.Trigger(Metrics.Event.BuildingDestroyed);
		} else if (sender.GetBuildingInfo().IsEmbelish)
		{
			MetricsManagerScript.Trigger(Metrics.Event.EmbelishDestroyed);
		}
	}

	public void EventOnEggHarvested()
	{
		UpdateCountAchievement(AchievementID.EggsHarvested, 1);
	}
	
	public void EventOnEggHarvestedTooEarly()
	{
		UpdateCountAchievement(AchievementID.EggsHarvestedTooEarly, 1);
	}

	public void EventOnEggLost()
	{
		UpdateCountAchievement(AchievementID.EggsLost, 1);
	}
	
	/// <summary>
	/// Each gold tracker recomputes from the profile's gold flags. The new flag must already be
	/// written to the profile before this call, or it will only be counted on a later call.
	/// </summary>
	public void EventOnScarabObtained()
	{
		AchievementList[AchievementID.FirstGold].ReportProgress();
		AchievementList[AchievementID.Chapter1Gold].ReportProgress();
		AchievementList[AchievementID.Chapter2Gold].ReportProgress();
		AchievementList[AchievementID.Chapter3Gold].ReportProgress();
		AchievementList[AchievementID.Chapter4Gold].ReportProgress();
		AchievementList[AchievementID.DLCGold].ReportProgress();
		AchievementList[AchievementID.HalfGold].ReportProgress();
		AchievementList[AchievementID.AllGold].ReportProgress();
		AchievementList[AchievementID.AllGoldBonus].ReportProgress();
		MetricsManagerScript.Trigger(Metrics.Event.GoldScarabObtained);
	}
	
	/// <summary>
	/// Seconds are truncated toward zero before being counted, so 95.8 adds 95 toward the 18000
	/// target.
	/// </summary>
	public void EventOnLevelCompleted(float timeInSeconds)
	{
		UpdateCountAchievement(AchievementID.PlayTimeRank1, (int)timeInSeconds);
	}

	public void EventOnGotGold(int time, int goldtime)
	{
		(AchievementList[AchievementID.ThatWasClose] as AchievementThatWasClose).TryBeatingAchieve(time,goldtime);
	}

	/// <summary>
	/// Recomputes chapter and DLC progress from LevelCompleted, so the profile must already record
	/// the finished level. FirstSpecialBuilding fires whenever at least one Catapult_State4
	/// building is returned.
	/// </summary>
	public void EventOnLevelCompleted()
	{
		AchievementList[AchievementID.Chapter1Complete].ReportProgress();
		AchievementList[AchievementID.Chapter2Complete].ReportProgress();
		AchievementList[AchievementID.Chapter3Complete].ReportProgress();
		AchievementList[AchievementID.Chapter4Complete].ReportProgress();
		AchievementList[AchievementID.DLCCompleted].ReportProgress();
		AchievementList[AchievementID.NomadDLC].ReportProgress();
		AchievementList[AchievementID.ThiefDLC].ReportProgress();
		if (BuildingManager.Instance().GetBuildingsOfType(BuildingTypeID.Catapult_State4, false).Count > 0)
		{
			AchievementList[AchievementID.FirstSpecialBuilding].ReportProgress();
		}
	}
	
	/// <summary>
	/// Must be called before EventOnMarketTradeDone for the same trade, because it sets the flags
	/// that decide which deal counter advances.
	/// </summary>
	public void OnEventStartedMarketDeal(int stones, int choice)
	{
		(AchievementList[AchievementID.MarketBigDeal] as AchievementMarketDeal).DealStarted(stones, choice);
		(AchievementList[AchievementID.MarketSmallDeal] as AchievementMarketDeal).DealStarted(stones, choice);
	}
	
	/// <summary>
	/// Each deal tracker adds one only if its stored condition held. The total deal count advances
	/// on every trade.
	/// </summary>
	public void EventOnMarketTradeDone(Building sender)
	{
		AchievementList[AchievementID.MarketBigDeal].ReportProgress();
		AchievementList[AchievementID.MarketSmallDeal].ReportProgress();
		UpdateCountAchievement(AchievementID.TotalDeals, 1);
	}
	
	/// <summary>
	/// Reports completion on every call.
	/// </summary>
	public void EventOnWatchedCredits()
	{
		AchievementList [AchievementID.WatchedCredits].ReportProgress ();
	}
	/// <summary>
	/// Reports completion on every call.
	/// </summary>
	public void EventOnBeatTime()
	{
		AchievementList [AchievementID.ImprovedTime].ReportProgress ();
	}

	public void EventOnKittyPurr()
	{
		UpdateCountAchievement(AchievementID.PurrPurrKitty, 1);
		MetricsManagerScript.Trigger(Metrics.Event.CatClicked);
	}

	/// <summary>
	/// Adds the amount of money taken, not a count of events, so 3 coins already reach the target
	/// of 5 most of the way.
	/// </summary>
	public void EventOnThiefMoneyTaken(int money)
	{
		UpdateCountAchievement(AchievementID.MoneyTakenFromThieves, money);
	}
}
