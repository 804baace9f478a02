/*
 * Drives the gold-reward city screen: it turns the profile's gold count into a set of spot
 * sprites, plays an unlock animation for the newest one, and then waits to leave the scene. Start
 * reads and clears the save's unlock flags, picks the spot table and unlock order by SaveGameIndex
 * (0 for the first table, any other value for the second), then builds sprites through
 * InitSpriteArray and creates the labels and button. A small state machine then runs: StateWait,
 * then StateProcessUnlock, then StateWaitForClickToContinueAfterUnlock when something was just
 * unlocked, otherwise StateWaitForExit. ChangeState and Update hand the state object this
 * instance, so states read and change its fields directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class MetaGoalGUI : MonoBehaviour
{
	/// <summary>
	/// Values are indices into SpotsList[0] and into the per-spot counters built in
	/// InitSpriteArray, so they must stay in step with the order of the inner arrays there.
	/// </summary>
	private enum SpotEnum
	{
		None = -1,
		HouseA = 0,
		HouseB = 1,
		HouseC = 2,
		HouseD = 3,
		HouseE = 4,
		HouseF = 5,
		Telescope = 6,
		Statue = 7,
		Wall = 8,
		BackHouse = 9,
		Sanctuary = 10,
		Road = 11,
		Brouette = 12,
		CristalEmbellishment = 13,
		Quarry = 14,
		Windmill = 15,
		StatueDonut = 16,
		Market = 17,
		Sundial = 18,
		Parameteor = 19,
		WallPaint = 20,
		SanctuaryBanner = 21,
		EggLeaving = 22,
		// This is the Pyramid Star Unlock spot
		Maximum = EggLeaving
	}

	/// <summary>
	/// Values index SpotsList[1]; each step has exactly one entry there, so a step is either locked
	/// or unlocked.
	/// </summary>
	private enum SpotEnumDLC1
	{
		None = -1,
		Step0 = 0,
		Step1 = 1,
		Step2 = 2,
		Step3 = 3,
		Step4 = 4,
		Step5 = 5,
		Step6 = 6,
		Step7 = 7,
		Step8 = 8,
		Step9 = 9,
		Step10 = 10,
		Step11 = 11,
		Step12 = 12,
		Step13 = 13,
		Step14 = 14,
		Step15 = 15,
		// This is the Pyramid Star Unlock spot
		Maxiumum = Step15
	}

	/// <summary>
	/// Phase lengths in seconds: StateWait uses the first, StateProcessUnlock the second, and its
	/// last UNLOCK_FADE_TIME seconds are the crossfade.
	/// </summary>
	private const float WAIT_TIME_BEFORE_UNLOCK_PROCESS = 0.5f;
	private const float WAIT_TIME_DURING_UNLOCK_PROCESS = 5f;
	private const float WAIT_TIME_AFTER_UNLOCK_PROCESS = 2.5f;
	private const float UNLOCK_FADE_TIME = 1f;

	/// <summary>
	/// Disabled at creation and enabled by whichever waiting state is entered.
	/// </summary>
	private Button continueButton;
	/// <summary>
	/// Copied from the save in Start, where the saved flag is then cleared, so the animation plays
	/// only on the first visit after earning gold.
	/// </summary>
	private bool LastLevelGoldJustUnlocked;
	/// <summary>
	/// Set from the level parameters or by the second-table level-15 rule; marks the pyramid star
	/// as the spot to animate.
	/// </summary>
	private bool mGameFinishedUnlock;
	/// <summary>
	/// Number of UnlockOrder steps applied, capped in Start at the order length (41 or 16); cheat
	/// keys can move it outside that range.
	/// </summary>
	private int mUnlockCount;
	private TextLabel mUnlockCountBottomLabel;
	private TextLabel mUnlockBarCountLabel;
	private TextLabel mUnlockCountTopLabel;

	/// <summary>
	/// Image of the animated spot's previous upgrade, kept only while it crossfades out under
	/// mUnlockedSprite.
	/// </summary>
	private Sprite mPreviousSprite;
	/// <summary>
	/// Sprite of the spot reached on the last counted step when an unlock is being shown; kept out
	/// of mSprites so it can be faded separately.
	/// </summary>
	private Sprite mUnlockedSprite;
	/// <summary>
	/// Spot index reached by the last counted step, or -1 when none were counted.
	/// </summary>
	private int lastUnlocked;

	/// <summary>
	/// Starts as a no-op state so the first ChangeState has a LeaveState to call.
	/// </summary>
	private MetaGoalGUI.State mCurrentState = new StateNull();
	/// <summary>
	/// Ordinary unlocked spot sprites; ClearSprite frees exactly these.
	/// </summary>
	private HashSet<Sprite> mSprites = new HashSet<Sprite>();
	/// <summary>
	/// Locked-image sprites that get the looping alpha tween; the final pyramid image is kept out
	/// of this set.
	/// </summary>
	private HashSet<Sprite> mLockedSprites = new HashSet<Sprite>();

	/// <summary>
	/// One center per UnlockOrder step (41 entries), so index i is the spot of UnlockOrder[i];
	/// positions repeat where the same spot recurs, and the last entry serves the pyramid star.
	/// </summary>
	private readonly List<Vector2> ScarabAnimGoldPos = new List<Vector2>()
	{
		new Vector2(383f, 313f),
		new Vector2(252f, 354f),
		new Vector2(334f, 449f),
		new Vector2(116f, 445f),
		new Vector2(266f, 566f),
		new Vector2(528f, 608f),
		new Vector2(723f, 371f),
		new Vector2(702f, 474f),
		new Vector2(520f, 380f),
		new Vector2(494f, 474f),
		new Vector2(702f, 474f),
		new Vector2(723f, 371f),
		new Vector2(415f, 388f),
		new Vector2(266f, 566f),
		new Vector2(116f, 445f),
		new Vector2(633f, 365f),
		new Vector2(252f, 354f),
		new Vector2(628f, 308f),
		new Vector2(383f, 313f),
		new Vector2(383f, 313f),
		new Vector2(550f, 394f),
		new Vector2(494f, 474f),
		new Vector2(252f, 354f),
		new Vector2(116f, 445f),
		new Vector2(276f, 240f),
		new Vector2(266f, 566f),
		new Vector2(723f, 371f),
		new Vector2(648f, 230f),
		new Vector2(500f, 300f),
		new Vector2(702f, 474f),
		new Vector2(702f, 474f),
		new Vector2(480f, 530f),
		new Vector2(723f, 371f),
		new Vector2(874f, 390f),
		new Vector2(266f, 566f),
		new Vector2(116f, 445f),
		new Vector2(830f, 186f),
		new Vector2(252f, 354f),
		new Vector2(383f, 313f),
		new Vector2(436f, 224f),
		new Vector2(633f, 65f).Offset3_2(new Vector2(0, 32))
	};

	/// <summary>
	/// One center per UnlockOrderDLC1 step (16 entries); the last also serves the pyramid star.
	/// </summary>
	private readonly List<Vector2> ScarabAnimDLCGoldPos = new List<Vector2>()
	{
		new Vector2(556f, 544f),
		new Vector2(489f, 512f),
		new Vector2(629f, 521f),
		new Vector2(564f, 479f),
		new Vector2(550f, 400f),
		new Vector2(580f, 593f),
		new Vector2(572f, 488f),
		new Vector2(542f, 384f),
		new Vector2(470f, 342f),
		new Vector2(366f, 305f),
		new Vector2(622f, 316f),
		new Vector2(544f, 330f),
		new Vector2(584f, 603f),
		new Vector2(402f, 519f),
		new Vector2(564f, 363f),
		new Vector2(120f, 134f)
	};

	/// <summary>
	/// Outer index is SaveGameIndex, inner index is the spot enum value, and each array lists that
	/// spot's images in upgrade order: a spot counted k times shows entry k-1, and while k is below
	/// the array length the last entry is also drawn as the locked image.
	/// </summary>
	private readonly List<List<MetaGoalUnlock[]>> SpotsList = new List<List<MetaGoalUnlock[]>>()
	{
		new List<MetaGoalUnlock[]>
		{
			new[]
			{
				new MetaGoalUnlock("assets_state50", new Vector2(0, 0), 5),
				new MetaGoalUnlock("assets_state1", new Vector2(0, 0), 5),
				new MetaGoalUnlock("assets_state19", new Vector2(0, 0), 5),
				new MetaGoalUnlock("assets_state20", new Vector2(0, 0), 5),
				new MetaGoalUnlock("assets_state39", new Vector2(0, 0), 5),
			},
			new[]
			{
				new MetaGoalUnlock("assets_state51", new Vector2(0, 0), 3),
				new MetaGoalUnlock("assets_state2", new Vector2(0, 0), 3),
				new MetaGoalUnlock("assets_state17", new Vector2(0, 0), 3),
				new MetaGoalUnlock("assets_state23", new Vector2(0, 0), 3),
				new MetaGoalUnlock("assets_state38", new Vector2(0, 0), 3),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state52", new Vector2(0, 0), 5),
				new MetaGoalUnlock("assets_state4", new Vector2(0, 0), 5),
				new MetaGoalUnlock("assets_state15", new Vector2(0, 0), 5),
				new MetaGoalUnlock("assets_state24", new Vector2(0, 0), 5),
				new MetaGoalUnlock("assets_state36", new Vector2(0, 0), 5),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state53", new Vector2(0, 0), 6),
				new MetaGoalUnlock("assets_state5", new Vector2(0, 0), 6),
				new MetaGoalUnlock("assets_state14", new Vector2(0, 0), 6),
				new MetaGoalUnlock("assets_state26", new Vector2(0, 0), 6),
				new MetaGoalUnlock("assets_state35", new Vector2(0, 0), 6),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state54", new Vector2(0, 0), 6),
				new MetaGoalUnlock("assets_state7", new Vector2(0, 0), 6),
				new MetaGoalUnlock("assets_state12", new Vector2(0, 0), 6),
				new MetaGoalUnlock("assets_state27", new Vector2(0, 0), 6),
				new MetaGoalUnlock("assets_state33", new Vector2(0, 0), 6),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state55", new Vector2(0, 0), 5),
				new MetaGoalUnlock("assets_state8", new Vector2(0, 0), 6),
				new MetaGoalUnlock("assets_state11", new Vector2(0, 0), 5),
				new MetaGoalUnlock("assets_state30", new Vector2(0, 0), 5),
				new MetaGoalUnlock("assets_state31", new Vector2(0, 0), 5),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state37", new Vector2(0, 0), 5),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state57", new Vector2(0, 0), 5),
				new MetaGoalUnlock("assets_state34", new Vector2(0, 0), 5),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state58", new Vector2(0, 0), 7),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state3", new Vector2(0, 0), 5),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state9", new Vector2(0, 0), 6),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state10", new Vector2(0, 0), 4),
				new MetaGoalUnlock("assets_state22", new Vector2(0, 0), 4),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state13", new Vector2(0, 0), 5),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state16", new Vector2(0, 0), 6),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state18", new Vector2(0, 0), 5),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state25", new Vector2(0, 0), 2),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state28", new Vector2(0, 0), 5),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state29", new Vector2(0, 0), 5),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state32", new Vector2(0, 0), 9),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state40", new Vector2(0, 0), 4),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state6", new Vector2(0, 0), 8),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state21", new Vector2(0, 0), 7),
			}, 
			new[]
			{
				new MetaGoalUnlock("assets_state41", new Vector2(0, 0).Offset3_2(new Vector2(0, 32)), 5) // Final
			}
		},
		new List<MetaGoalUnlock[]>
		{
			new[]
			{
				new MetaGoalUnlock("constructionsteps_state1", new Vector2(0, 0), 10, new Vector2(0, -56))
			},
			new[]
			{
				new MetaGoalUnlock("constructionsteps_state2", new Vector2(0, 0), 11, new Vector2(0, -56))
			},
			new[]
			{
				new MetaGoalUnlock("constructionsteps_state3", new Vector2(0, 0), 9, new Vector2(0, -56))
			},
			new[]
			{
				new MetaGoalUnlock("constructionsteps_state4", new Vector2(0, 0), 7, new Vector2(0, -56))
			},
			new[]
			{
				new MetaGoalUnlock("constructionsteps_state5", new Vector2(0, 0), 8, new Vector2(0, -56))
			},
			new[]
			{
				new MetaGoalUnlock("constructionsteps_state6", new Vector2(0, 0), 12, new Vector2(0, -56))
			},
			new[]
			{
				new MetaGoalUnlock("constructionsteps_state7", new Vector2(0, 0), 13, new Vector2(0, -56))
			},
			new[]
			{
				new MetaGoalUnlock("constructionsteps_state8", new Vector2(0, 0), 14, new Vector2(0, -56))
			},
			new[]
			{
				new MetaGoalUnlock("constructionsteps_state9", new Vector2(0, 0), 15, new Vector2(0, -56))
			},
			new[]
			{
				new MetaGoalUnlock("constructionsteps_state10", new Vector2(0, 0), 16, new Vector2(0, -56))
			},
			new[]
			{
				new MetaGoalUnlock("constructionsteps_state11", new Vector2(0, 0), 17, new Vector2(0, -56))
			},
			new[]
			{
				new MetaGoalUnlock("constructionsteps_state12", new Vector2(0, 0), 18, new Vector2(0, -56))
			},
			new[]
			{
				new MetaGoalUnlock("constructionsteps_state13", new Vector2(0, 0), 19, new Vector2(0, -56))
			},
			new[]
			{
				new MetaGoalUnlock("constructionsteps_state14", new Vector2(0, 0), 20, new Vector2(0, -56))
			},
			new[]
			{
				new MetaGoalUnlock("constructionsteps_state15", new Vector2(0, 0), 21, new Vector2(0, -56))
			},
			new[]
			{
				new MetaGoalUnlock("constructionsteps_state16", new Vector2(0, 0), 22, new Vector2(0, -56))
			},
		}
	};
	/// <summary>
	/// Chosen in Start from SpotsList; every sprite lookup in InitSpriteArray goes through it.
	/// </summary>
	private List<MetaGoalUnlock[]> Spots = new List<MetaGoalUnlock[]>();

	// List of things that can't be destroyed by normal progression
	private readonly SpotEnum[] AlwaysVisibleIfNotReplaced = new[]
	{
		SpotEnum.HouseA,
		SpotEnum.HouseB,
		SpotEnum.HouseC,
		SpotEnum.HouseD,
		SpotEnum.HouseE,
		SpotEnum.HouseF,
		SpotEnum.Statue,
		SpotEnum.Wall
	};

	/// <summary>
	/// Step i is granted when the gold count is above i; e.g. with 3 gold HouseA, HouseB and Statue
	/// each get one upgrade, and HouseA appears four times so it can reach all five of its images.
	/// </summary>
	private readonly SpotEnum[] UnlockOrder = new[]
	{
		SpotEnum.HouseA,
		SpotEnum.HouseB,
		SpotEnum.Statue,
		SpotEnum.HouseC,
		SpotEnum.HouseD,
		SpotEnum.WallPaint,
		SpotEnum.HouseE,
		SpotEnum.HouseF,
		SpotEnum.Sanctuary,
		SpotEnum.Road,
		SpotEnum.HouseF,
		SpotEnum.HouseE,
		SpotEnum.Brouette,
		SpotEnum.HouseD,
		SpotEnum.HouseC,
		SpotEnum.CristalEmbellishment,
		SpotEnum.HouseB,
		SpotEnum.Quarry,
		SpotEnum.HouseA,
		SpotEnum.HouseA,
		SpotEnum.SanctuaryBanner,
		SpotEnum.Road,
		SpotEnum.HouseB,
		SpotEnum.HouseC,
		SpotEnum.Windmill,
		SpotEnum.HouseD,
		SpotEnum.HouseE,
		SpotEnum.StatueDonut,
		SpotEnum.Market,
		SpotEnum.HouseF,
		SpotEnum.HouseF,
		SpotEnum.Sundial,
		SpotEnum.HouseE,
		SpotEnum.BackHouse,
		SpotEnum.HouseD,
		SpotEnum.HouseC,
		SpotEnum.Telescope,
		SpotEnum.HouseB,
		SpotEnum.HouseA,
		SpotEnum.Parameteor,
		SpotEnum.EggLeaving
	};

	/// <summary>
	/// Each step upgrades a different spot exactly once.
	/// </summary>
	private readonly SpotEnumDLC1[] UnlockOrderDLC1 = new[]
	{
		SpotEnumDLC1.Step0,
		SpotEnumDLC1.Step1,
		SpotEnumDLC1.Step2,
		SpotEnumDLC1.Step3,
		SpotEnumDLC1.Step4,
		SpotEnumDLC1.Step5,
		SpotEnumDLC1.Step6,
		SpotEnumDLC1.Step7,
		SpotEnumDLC1.Step8,
		SpotEnumDLC1.Step9,
		SpotEnumDLC1.Step10,
		SpotEnumDLC1.Step11,
		SpotEnumDLC1.Step12,
		SpotEnumDLC1.Step13,
		SpotEnumDLC1.Step14,
		SpotEnumDLC1.Step15
	};

	/// <summary>
	/// Leaves the old state before entering the new one, so a state's EnterState can rely on the
	/// previous state's cleanup having run.
	/// </summary>
	private void ChangeState(State newState)
	{
		if (mCurrentState != null)
		{
			mCurrentState.LeaveState(this);
		}
		mCurrentState = newState;
		if (mCurrentState != null)
		{
			mCurrentState.EnterState(this);
		}
	}

	/// <summary>
	/// Loads the 3D background and foreground prefabs whose names end in the episode's
	/// SaveGameIndex.
	/// </summary>
	void Awake()
	{
		Resources.UnloadUnusedAssets();

		// Load episode corresponding scene 3D
		Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/BackgroundMetaGoal" + EpisodesManager.Instance.SelectedContent.SaveGameIndex))
			.name = "BackgroundScene3D";
		// Both instances are given the same object name.
		Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/ForegroundMetaGoal" + EpisodesManager.Instance.SelectedContent.SaveGameIndex))
			.name = "BackgroundScene3D";
	}

	/// <summary>
	/// Order matters: InitSpriteArray must run while PyramidAlreadyUnlocked is still false so it
	/// can mark the pyramid as lastUnlocked, and the flag is saved only afterwards.
	/// </summary>
	private void Start()
	{
		// Read and cleared in one pass so a later visit to this screen does not replay the same
		// unlock.
		LastLevelGoldJustUnlocked = SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LastLevelGoldJustUnlocked;
		SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LastLevelGoldJustUnlocked = false; // Reset LastLevelGoldJustUnlocked
		SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Save();

		ParamsObject paramsObj = LoadLevelHelper.ParamObject;
		// Consumed the same way: copied, then reset on the shared parameter object.
		mGameFinishedUnlock = paramsObj.mGameFinished;
		paramsObj.mGameFinished = false;

		// Unlock pyramid of stars in the second episode once level 15 has been completed
		if (EpisodesManager.Instance.SelectedContent.SaveGameIndex == 1
		    && ProgressManager.HighestLevelCompleted >= 15
			&& !SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.PyramidAlreadyUnlocked)
		{
			// Grants the second table's pyramid star once level 15 is done, even without arriving
			// from a finished game.
			mGameFinishedUnlock = true;
		}

		// SaveGameIndex is used directly as the index, so only values 0 and 1 have tables.
		Spots = SpotsList[EpisodesManager.Instance.SelectedContent.SaveGameIndex];

		// Caps the count at the order length, e.g. 50 gold in the first table gives 41 steps.
		if (EpisodesManager.Instance.SelectedContent.SaveGameIndex == 0)
		{
			mUnlockCount = Mathf.Min(SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.GetGoldCount(), UnlockOrder.Length);
		}
		else
		{
			mUnlockCount = Mathf.Min(SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.GetGoldCount(), UnlockOrderDLC1.Length);
		}

		// Sprites must exist before the state choice below, which hides mUnlockedSprite.
		InitSpriteArray();
		CreateGUI();

		// An unlock is animated when new gold was earned or the pyramid is being granted for the
		// first time; otherwise the screen only waits for exit.
		if (LastLevelGoldJustUnlocked || (mGameFinishedUnlock && !SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.PyramidAlreadyUnlocked))
		{
			// Persist the pyramid grant now so leaving mid-animation does not grant it again.
			if (mGameFinishedUnlock)
			{
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.PyramidAlreadyUnlocked = true;
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Save();
			}

			if (mUnlockedSprite != null)
			{
				mUnlockedSprite.SetColor(new Color(0, 0, 0, 0)); // Hidden until the unlock animation fades it in
			}
			// Starts the short pause before the unlock animation.
			ChangeState(new StateWait());
		}
		else
		{
			// Nothing new to show, so the continue button is usable at once.
			ChangeState(new StateWaitForExit());
		}

		// Manually call pulse to set the initial alpha of the locked sprites
		UpdatePulse(0f);

		// Start tween on locked spriteBrushes
		StartLockedTween();
	}

	/// <summary>
	/// Rebuilds every spot sprite from mUnlockCount and the pyramid flags, filling mSprites,
	/// mLockedSprites, mUnlockedSprite and mPreviousSprite; callers free the old sprites first,
	/// since this method only adds.
	/// </summary>
	public void InitSpriteArray()
	{
		// Maps spot index to how many upgrades it has reached; a key present with 0 means locked
		// but still drawn.
		Dictionary<int, int> count = new Dictionary<int, int>();
		// Stays -1 when no step is counted, so no sprite is singled out for animation.
		lastUnlocked = -1;

		// If episode 1
		if (EpisodesManager.Instance.SelectedContent.SaveGameIndex == 0)
		{
			// Spots that are visible from the start
			foreach (var spot in AlwaysVisibleIfNotReplaced)
			{
				// These spots start at one upgrade, so their first image shows even with zero
				// gold.
				if (!count.ContainsKey((int)spot))
				{
					count[(int)spot] = 0;
				}
				count[(int)spot]++;
			}

			// Counts every order entry so every spot gets a key, but only the first mUnlockCount
			// steps increment it.
			int step = 0;
			// Upgrade spot
			foreach (var spot in UnlockOrder)
			{
				if (!count.ContainsKey((int)spot))
				{
					count[(int)spot] = 0;
				}

				// lastUnlocked ends on the last counted step's spot, e.g. Statue (7) when
				// mUnlockCount is 3.
				if (step < mUnlockCount)
				{
					lastUnlocked = (int)spot;
					count[(int)spot]++;
				}
				step++;
			}

			// Unlock Pyramid star in episode 1
			count[(int)SpotEnum.EggLeaving] = mGameFinishedUnlock || SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.PyramidAlreadyUnlocked ? 1 : 0;
			// Overrides whatever the order gave the pyramid spot; it shows only when the pyramid
			// is granted now or was before.
			if (mGameFinishedUnlock && !SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.PyramidAlreadyUnlocked)
			{
				lastUnlocked = (int)SpotEnum.EggLeaving;
			}
		}
		else // If episode 2, there is one single progression vector
		{
			// No spot starts visible here; every step contributes one key, so all 16 spots are
			// drawn, locked or not.
			int step = 0;
			// Upgrade spot
			foreach (var spot in UnlockOrderDLC1)
			{
				if (!count.ContainsKey((int)spot))
				{
					count[(int)spot] = 0;
				}

				if (step < mUnlockCount)
				{
					lastUnlocked = (int)spot;
					count[(int)spot]++;
				}
				step++;
			}

			// Unlock Pyramid star in episode 2
			count[(int)SpotEnumDLC1.Maxiumum] = mGameFinishedUnlock || SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.PyramidAlreadyUnlocked ? 1 : 0;
			// Pyramid star becomes the animated spot only on the visit where it is first granted.
			if (mGameFinishedUnlock && !SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.PyramidAlreadyUnlocked)
			{
				lastUnlocked = (int)SpotEnumDLC1.Maxiumum;
			}
		}

		// Create all SpriteBrushes
		foreach (var pair in count)
		{
			// Locked Spot : last is always the locked version
			if (pair.Value < Spots[pair.Key].Length)
			{
				// Locked image for a spot that has not reached its last upgrade, drawn one layer
				// above the unlocked images (odd layer).
				MetaGoalUnlock spotUnlock = Spots[pair.Key][Spots[pair.Key].Length - 1];
				Sprite sprite = SpriteSet.InstanciateSprite(spotUnlock.mSpriteName);
				sprite.SetPosition(spotUnlock.mPosition);
				sprite.SetZ(spotUnlock.mZIndex);
				sprite.SetDrawLayer(spotUnlock.mDrawLayer * 2 + 1);

				// The final pyramid image gets a hidden locked sprite that is also left out of the
				// tweened set.
				if (sprite.Name != "assets_state41")
				{
					sprite.hidden = false;
					mLockedSprites.Add(sprite);
				}
				else // If this is the last one, hide it by default
				{
					sprite.hidden = true;
				}
			}

			// Unlocked Spot, only if there is something to unlock
			if (pair.Value > 0)
			{
				// Shows the image for the reached upgrade, e.g. HouseA at count 2 uses
				// Spots[0][1].
				MetaGoalUnlock spotUnlock = Spots[pair.Key][pair.Value - 1];
				Sprite sprite = SpriteSet.InstanciateSprite(spotUnlock.mSpriteName);
				sprite.hidden = false;
				sprite.SetPosition(spotUnlock.mPosition);
				sprite.SetZ(spotUnlock.mZIndex);
				sprite.SetDrawLayer(spotUnlock.mDrawLayer * 2);

				// Only the spot of the last counted step, and only when an unlock is being shown,
				// is pulled out for the crossfade and raised to the odd layer.
				if (lastUnlocked == pair.Key && (LastLevelGoldJustUnlocked || mGameFinishedUnlock))
				{
					mUnlockedSprite = sprite;
					sprite.SetDrawLayer(spotUnlock.mDrawLayer * 2 + 1);
					// A first upgrade has no earlier image, so nothing fades out beneath it.
					if (pair.Value > 1)
					{
						MetaGoalUnlock previousSpotUnlock = Spots[pair.Key][pair.Value - 2];
						mPreviousSprite = SpriteSet.InstanciateSprite(previousSpotUnlock.mSpriteName);
						mPreviousSprite.hidden = false;
						mPreviousSprite.SetPosition(previousSpotUnlock.mPosition);
						mPreviousSprite.SetZ(previousSpotUnlock.mZIndex);
						mPreviousSprite.SetDrawLayer(previousSpotUnlock.mDrawLayer * 2);
					}
				}
				else
				{
					// All other unlocked images stay in mSprites so ClearSprite can free them.
					mSprites.Add(sprite);
				}
			}
		}
	}

	private void CreateGUI()
	{
		CreateUnlockProgressLabel();
		CreateButton();
	}

	/// <summary>
	/// Builds the text for the continue button from an already localized string; textFromLocal is
	/// false because the text is final.
	/// </summary>
	private static Button.TextLabel CreateTextLabelForButton(StringSizePair locale)
	{
		Button.TextLabel textLabel = new Button.TextLabel();
		textLabel.characterSize = locale.fontSize;
		textLabel.text = locale.str;
		textLabel.color = GUIConstant.RED_GOLD_TIME;
		textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlackPauseMenu");
		textLabel.position = new Vector2(0f, 0f);
		textLabel.pressedPositionScale = 0.9f;
		textLabel.pressedScale = 0.9f;
		textLabel.textFromLocal = false;
		return textLabel;
	}

	/// <summary>
	/// Creates the continue button disabled; the state entered from Start enables it.
	/// </summary>
	private void CreateButton()
	{
		GameObject backButton = Object.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
		backButton.name = "BackButton";
		continueButton = backButton.GetComponent<Button>();
		continueButton.Init("button_main_medium_normal",
								"button_main_medium_down",
								"button_main_medium_rollover",
								"button_main_medium_disable",
								new Vector2(765f, 555f),
								string.Empty, 0, true, false, false,
								string.Empty, string.Empty,
								CreateTextLabelForButton(LocalizationManager.GetLocalizedText("CLICK_TO_CONTINUE_SHORT")));
		backButton.AddComponent<MetaGoalBackButton>();

		// Blocks input until the unlock sequence reaches a waiting state.
		continueButton.SetEnabled(false);
	}

	/// <summary>
	/// Draws the progress as a fraction: the clamped count on top, an underscore bar, and a fixed
	/// 40 below, all at one Z in front of the scene.
	/// </summary>
	private void CreateUnlockProgressLabel()
	{
		const float LABEL_Z = -830;
		Vector3 position = new Vector3(720, -586, LABEL_Z);

		GameObject go = new GameObject("UnlockTotalLabel");
		go.transform.position = position;
		mUnlockCountBottomLabel = go.AddComponent<TextLabel>();
		// Total is fixed at 40 whichever spot table is active.
		mUnlockCountBottomLabel.text = "   " + 40;
		mUnlockCountBottomLabel.characterSize = 40;
		mUnlockCountBottomLabel.textFromLocal = false;
		mUnlockCountBottomLabel.textMeshPrefab = "Prefabs/ButtonText";
		mUnlockCountBottomLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		mUnlockCountBottomLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		mUnlockCountBottomLabel.color = GUIConstant.RED_CONTINUE;
		mUnlockCountBottomLabel.WrapText = true;
		mUnlockCountBottomLabel.MaxWidth = 20;
		mUnlockCountBottomLabel.Recreate();

		go = new GameObject("UnlockTopLabel Bar");
		go.transform.position = position + new Vector3(0, 15, 0);
		mUnlockCountTopLabel = go.AddComponent<TextLabel>();
		// Clamped for display only, e.g. 45 shows as 40 and -1 as 0.
		mUnlockCountTopLabel.text = Mathf.Clamp(mUnlockCount, 0, 40).ToString();
		mUnlockCountTopLabel.characterSize = 40;
		mUnlockCountTopLabel.textFromLocal = false;
		mUnlockCountTopLabel.textMeshPrefab = "Prefabs/ButtonText";
		mUnlockCountTopLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		mUnlockCountTopLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		mUnlockCountTopLabel.color = GUIConstant.RED_CONTINUE;
		mUnlockCountTopLabel.WrapText = false;
		mUnlockCountTopLabel.MaxWidth = 0;
		mUnlockCountTopLabel.Recreate();

		go = new GameObject("Unlock Bar");
		go.transform.position = position + new Vector3(0, 10, 0);
		mUnlockBarCountLabel = go.AddComponent<TextLabel>();
		// Raised 10 units so the underscores sit between the two numbers.
		mUnlockBarCountLabel.text = "__";
		mUnlockBarCountLabel.characterSize = 40;
		mUnlockBarCountLabel.textFromLocal = false;
		mUnlockBarCountLabel.textMeshPrefab = "Prefabs/ButtonText";
		mUnlockBarCountLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		mUnlockBarCountLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		mUnlockBarCountLabel.color = GUIConstant.MY_CITY_ROCK_TEXT;
		mUnlockBarCountLabel.WrapText = false;
		mUnlockBarCountLabel.MaxWidth = 0;
		mUnlockBarCountLabel.Recreate();
	}

	/// <summary>
	/// Runs the current state first; the cheat keys below then rebuild the whole scene when the
	/// count changes.
	/// </summary>
	void Update()
	{
		mCurrentState.Update(this);

		// Q zeroes the count, W and E step it; changes are not clamped.
		if (ConfigSwitcher.IsCheatEnabled)
		{
			int oldUnlockCount = mUnlockCount;
			if (Input.GetKeyDown(KeyCode.Q))
			{
				mUnlockCount = 0;
			}
			if (Input.GetKeyDown(KeyCode.W))
			{
				mUnlockCount += 1;
			}
			if (Input.GetKeyDown(KeyCode.E))
			{
				mUnlockCount -= 1;
			}
			// Frees all four kinds of sprite before InitSpriteArray, since that method only adds
			// new ones.
			if(oldUnlockCount != mUnlockCount)
			{
				ClearSprite();

				foreach (var lockedSprite in mLockedSprites)
				{
					lockedSprite.FreeSprite();
				}
				mLockedSprites.Clear();

				if (mUnlockedSprite != null)
				{
					mUnlockedSprite.FreeSprite();
				}
				mUnlockedSprite = null;

				if (mPreviousSprite != null)
				{
					mPreviousSprite.FreeSprite();
				}
				mPreviousSprite = null;

				InitSpriteArray();

				UpdatePulse(0f);

				StartLockedTween();

				// Labels are found by the names given in CreateUnlockProgressLabel, so those names
				// must match.
				Destroy(GameObject.Find("UnlockTotalLabel"));
				Destroy(GameObject.Find("UnlockTopLabel Bar"));
				Destroy(GameObject.Find("Unlock Bar"));

				CreateUnlockProgressLabel();
			}
		}
	}

	/// <summary>
	/// Changes the count with no clamping; used by the arrow-key cheats in StateWaitForExit.
	/// </summary>
	public void ChangeUnlockCount(int variation)
	{
		mUnlockCount += variation;
	}

	/// <summary>
	/// Frees only the ordinary unlocked sprites; locked, animated and previous sprites are left
	/// alone.
	/// </summary>
	public void ClearSprite()
	{
		foreach (var sprite in mSprites)
		{
			sprite.FreeSprite();
		}
		mSprites.Clear();
	}

	/// <summary>
	/// Center shifted 50 units right, the same shift StateProcessUnlock adds to its stored centers;
	/// falls back to (512, 512) when no sprite is being animated.
	/// </summary>
	public Vector2 GetUnlockedSpriteCenterPosition()
	{
		if (mUnlockedSprite != null)
		{
			return mUnlockedSprite.GetCenterPosition() + new Vector2(50, 0);
		}
		return new Vector2(512, 512);
	}

	/// <summary>
	/// Falls back to 128 by 128 when no sprite is being animated.
	/// </summary>
	private Vector2 GetUnlockedSpriteSize()
	{
		if (mUnlockedSprite != null)
		{
			return new Vector2(mUnlockedSprite.width, mUnlockedSprite.height);
		}
		return new Vector2(128, 128);
	}

	/// <summary>
	/// Crossfades the two animated sprites: at percent 0.25 the previous image has alpha 0.75 and
	/// the new one 0.25.
	/// </summary>
	public void UpdateUnlockedSpriteAlpha(float percent)
	{
		if (mPreviousSprite != null)
		{
			mPreviousSprite.SetColor(new Color(0, 0, 0, 1 - percent));
		}
		if (mUnlockedSprite != null)
		{
			mUnlockedSprite.SetColor(new Color(0, 0, 0, percent));
		}
	}

	/// <summary>
	/// The percent argument is not read; each locked sprite is set to a color with zero alpha, the
	/// starting point for the tween.
	/// </summary>
	public void UpdatePulse(float percent)
	{
		Color color = new Color(0, 0, 0, 0);

		foreach (Sprite sprite in mLockedSprites)
		{
			sprite.SetColor(color);
		}
	}

	/// <summary>
	/// Adds a looping two-step alpha tween to each locked sprite: after a 2 s delay it moves to 0.2
	/// over 2 s, then after a 4 s delay back to 0 over 2.5 s.
	/// </summary>
	public void StartLockedTween()
	{
		foreach (Sprite sprite in mLockedSprites)
		{
			UnityTween tweens = sprite.GetGameObject().AddComponent<UnityTween>();

			// The array is sized for exactly the two steps filled below.
			tweens.spriteAlphas = new TweenSpriteAlphaObject[2];
			TweenSpriteAlphaObject spriteAlpha = new TweenSpriteAlphaObject(sprite);
			spriteAlpha.delay = 2f;
			spriteAlpha.ease = Ease.EaseInOutSine;
			spriteAlpha.totalTime = 2f;
			spriteAlpha.tweenValue = 0.2f;
			tweens.spriteAlphas[0] = spriteAlpha;

			spriteAlpha = new TweenSpriteAlphaObject(sprite);
			spriteAlpha.delay = 4f;
			spriteAlpha.ease = Ease.EaseInOutSine;
			spriteAlpha.totalTime = WAIT_TIME_AFTER_UNLOCK_PROCESS;
			spriteAlpha.tweenValue = 0f;
			tweens.spriteAlphas[1] = spriteAlpha;

			// Repeats the two steps for as long as the sprite exists.
			tweens.loopArray = true;
			tweens.Start();
		}
	}

	/// <summary>
	/// Placeholder state with no behavior, used only as the initial value of mCurrentState.
	/// </summary>
	private class StateNull : State
	{
		public void EnterState(MetaGoalGUI eh)
		{
		}
		public void Update(MetaGoalGUI eh)
		{
		}
		public void LeaveState(MetaGoalGUI eh)
		{
		}
	}

	/// <summary>
	/// Holds for WAIT_TIME_BEFORE_UNLOCK_PROCESS seconds before starting the animation.
	/// </summary>
	private class StateWait : State
	{
		private Timer stateTimer = new Timer();

		public void EnterState(MetaGoalGUI eh)
		{
			stateTimer.resetTime();
			stateTimer.startTime();
		}

		public void Update(MetaGoalGUI eh)
		{
			stateTimer.Update();
			// Strictly greater, so the state changes on the first frame after 0.5 s have passed.
			if (stateTimer.getTime() > WAIT_TIME_BEFORE_UNLOCK_PROCESS)
			{
				eh.ChangeState(new StateProcessUnlock());
			}
		}

		public void LeaveState(MetaGoalGUI eh)
		{
		}
	}

	/// <summary>
	/// Plays the scarab animation at the new spot, then fades the scarab out while the spot
	/// crossfades in, over a 5 s total.
	/// </summary>
	private class StateProcessUnlock : State
	{
		private MetaGoalAnimation metaGoalAnimation;
		private Timer stateTimer = new Timer();

		public void EnterState(MetaGoalGUI eh)
		{
			stateTimer.resetTime();
			stateTimer.startTime();

			// Depends on an object with this exact name existing in the loaded scene.
			metaGoalAnimation = GameObject.Find("MetaGoalUnlockAnimation").GetComponent<MetaGoalAnimation>();

			// Index mUnlockCount-1 is the center of the step just earned, e.g. 3 gold uses
			// ScarabAnimGoldPos[2]; the pyramid uses the last center instead.
			if (EpisodesManager.Instance.SelectedContent.SaveGameIndex == 0)
			{
				if (eh.mGameFinishedUnlock)
				{
					metaGoalAnimation.SetCenterPosition(eh.ScarabAnimGoldPos[eh.ScarabAnimGoldPos.Count - 1] + new Vector2(50, 0));
				}
				else
				{
					metaGoalAnimation.SetCenterPosition(eh.ScarabAnimGoldPos[eh.mUnlockCount - 1] + new Vector2(50, 0));
				}
			}
			else
			{
				// The pyramid star, as in the first episode, uses the last position.
				metaGoalAnimation.SetCenterPosition(eh.ScarabAnimDLCGoldPos[eh.mGameFinishedUnlock ? eh.ScarabAnimDLCGoldPos.Count - 1 : eh.mUnlockCount - 1] + new Vector2(50, 0));
			}

			// Glow size is fixed and does not come from GetUnlockedSpriteSize.
			metaGoalAnimation.SetGlowSize(new Vector2(128, 128));
			metaGoalAnimation.StartAnimation();

			// Hide the sprite for the pyramid star unlock
			bool isPyramidStar = EpisodesManager.Instance.SelectedContent.SaveGameIndex == 0
				? eh.lastUnlocked == (int)SpotEnum.EggLeaving
				: eh.lastUnlocked == (int)SpotEnumDLC1.Maxiumum;
			// Compares against the pyramid index of whichever table is active, since both enums
			// reach that spot at different values.
			if (isPyramidStar)
			{
				metaGoalAnimation.HideSprite();
			}
		}

		/// <summary>
		/// Nothing changes for the first 4 s; the last UNLOCK_FADE_TIME second runs the fade, and 5
		/// s moves on to the click wait.
		/// </summary>
		public void Update(MetaGoalGUI eh)
		{
			stateTimer.Update();
			if (stateTimer.getTime() >= WAIT_TIME_DURING_UNLOCK_PROCESS)
			{
				eh.ChangeState(new StateWaitForClickToContinueAfterUnlock());
			}
			else if (stateTimer.getTime() >= (WAIT_TIME_DURING_UNLOCK_PROCESS - UNLOCK_FADE_TIME))
			{
				// Runs from 1 down to 0; at 4.25 s percent is 0.75, so the scarab alpha is 0.75
				// and the unlocked sprite's is 0.25.
				float percent = (WAIT_TIME_DURING_UNLOCK_PROCESS - stateTimer.getTime()) / UNLOCK_FADE_TIME;
				metaGoalAnimation.SetBeetleAlpha(percent);
				eh.UpdateUnlockedSpriteAlpha(1f - percent);
				metaGoalAnimation.StopFairyDustEmission();
			}
		}

		public void LeaveState(MetaGoalGUI eh)
		{
		}
	}

	/// <summary>
	/// Shared exit logic: once Condition holds it leaves the scene, choosing the destination from
	/// how this screen was reached.
	/// </summary>
	private abstract class StateWaitForConditionAfterUnlock : State
	{
		public virtual void EnterState(MetaGoalGUI eh)
		{
		}

		/// <summary>
		/// Default of true means the exit runs on the first Update.
		/// </summary>
		protected virtual bool Condition(MetaGoalGUI eh)
		{
			return true;
		}

		public virtual void Update(MetaGoalGUI eh)
		{
			if (Condition(eh))
			{
				// Coming from a newly earned gold: may open the rate-app prompt, then returns to
				// the level flow or the world map.
				if (eh.LastLevelGoldJustUnlocked)
				{
					int rateAppFrequency = GlobalConfig.GetOrCreate().GetIntValue("RATE_APP_FREQUENCY");
					// Prompt appears when the gold count is a multiple of the configured
					// frequency, e.g. frequency 5 with 10 gold; 0 or less turns it off.
					if ((rateAppFrequency > 0) && ((SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.GetGoldCount() % rateAppFrequency) == 0))
					{
						Object.Instantiate(AssetLoader.Load<GameObject>("RateApp"));
					}

					// Returns to the level loader only when that is the scene the parameters were
					// heading to.
					if (LoadLevelHelper.ParamObject.mSceneToLoad == ("LevelLoader"))
					{
						// Back to level, and play a new one
						LoadLevelHelper.LoadLevel("LevelLoader", new List<LoadingScreenWaitableObject>(), true);
					}
					else
					{
						LoadLevelHelper.LoadWorldMap();
					}
				}
				else if (eh.mGameFinishedUnlock)
				{
					LoadLevelHelper.LoadWorldMap();
				}
			}
		}

		public virtual void LeaveState(MetaGoalGUI eh)
		{
		}
	}

	/// <summary>
	/// Holds after the animation until the continue button is clicked.
	/// </summary>
	private class StateWaitForClickToContinueAfterUnlock : StateWaitForConditionAfterUnlock
	{
		private bool clicked;

		public override void EnterState(MetaGoalGUI eh)
		{
			// Subscribes on enter and unsubscribes in LeaveState so the handler does not outlive
			// the state.
			eh.continueButton.SetEnabled(true);
			eh.continueButton.OnButtonClicked += OnClicked;
			base.EnterState(eh);
		}

		protected override bool Condition(MetaGoalGUI eh)
		{
			return clicked;
		}

		/// <summary>
		/// Removes the same handler added in EnterState.
		/// </summary>
		public override void LeaveState(MetaGoalGUI eh)
		{
			eh.continueButton.OnButtonClicked -= OnClicked;
		}

		private void OnClicked(Button button)
		{
			clicked = true;
		}
	}

	/// <summary>
	/// Leaves automatically once WAIT_TIME_AFTER_UNLOCK_PROCESS seconds have passed, with no click
	/// needed.
	/// </summary>
	private class StateWaitForExitAfterUnlock : StateWaitForConditionAfterUnlock
	{
		private Timer stateTimer = new Timer();

		public override void EnterState(MetaGoalGUI eh)
		{
			stateTimer.resetTime();
			stateTimer.startTime();
			base.EnterState(eh);
		}

		protected override bool Condition(MetaGoalGUI eh)
		{
			// Timer is advanced in Update before base.Update checks this.
			return stateTimer.getTime() > WAIT_TIME_AFTER_UNLOCK_PROCESS;
		}

		public override void Update(MetaGoalGUI eh)
		{
			stateTimer.Update();
			base.Update(eh);
		}
	}

	/// <summary>
	/// Idle state when nothing was unlocked; exit goes through the MetaGoalBackButton component on
	/// the continue button.
	/// </summary>
	private class StateWaitForExit : State
	{
		public void EnterState(MetaGoalGUI eh)
		{
			eh.continueButton.SetEnabled(true);

			// Adds the component only if missing so it is not attached twice; CreateButton has
			// already added one.
			if (eh.continueButton.gameObject.GetComponent<MetaGoalBackButton>() == null)
			{
				eh.continueButton.gameObject.AddComponent<MetaGoalBackButton>();
			}
		}

		public void Update(MetaGoalGUI eh)
		{
			if (ConfigSwitcher.IsCheatEnabled)
			{
				// Up and Down cheats change the count by one and rebuild the unlocked sprites.
				if (Input.GetKeyDown(KeyCode.UpArrow))
				{
					eh.ChangeUnlockCount(1);
					eh.ClearSprite();
					eh.InitSpriteArray();
				}
				else if (Input.GetKeyDown(KeyCode.DownArrow))
				{
					eh.ChangeUnlockCount(-1);
					eh.ClearSprite();
					eh.InitSpriteArray();
				}
			}

			// Android quit
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Escape reuses the back button's click handler.
				eh.continueButton.gameObject.GetComponent<MetaGoalBackButton>().OnButtonClicked();
			}
		}

		public void LeaveState(MetaGoalGUI eh)
		{
		}
	}

	//
	// General definition of an object to be unlocked in metagoal
	//
	private class MetaGoalUnlock
	{
		/// <summary>
		/// Image name, position, Z, draw layer and offset for one upgrade image of a spot.
		/// </summary>
		public string mSpriteName;
		public Vector2 mPosition;
		public int mZIndex;
		public int mDrawLayer;
		public Vector2 mOffset;

		/// <summary>
		/// Draw layer defaults to 0, and through the next overload the offset defaults to (0, -64).
		/// </summary>
		public MetaGoalUnlock(string spriteName, Vector2 position, int zIndex) : this(spriteName, position, zIndex, 0)
		{}

		/// <summary>
		/// Supplies the default offset (0, -64) before the full constructor.
		/// </summary>
		public MetaGoalUnlock(string spriteName, Vector2 position, int zIndex, int drawLayer) : this(spriteName, position, zIndex, drawLayer, new Vector2(0, -64))
		{}

		public MetaGoalUnlock(string spriteName, Vector2 position, int zIndex, Vector2 offset) : this(spriteName, position, zIndex, 0, offset)
		{}

		public MetaGoalUnlock(string spriteName, Vector2 position, int zIndex, int drawLayer, Vector2 offset)
		{
			mSpriteName = spriteName;
			mPosition = position;
			// Maps the depth argument to a Z further from -720 as it grows, e.g. 5 becomes -725.
			mZIndex = -720 - zIndex;
			mDrawLayer = drawLayer;
			// Offset is passed through Offset3_2 from the zero vector.
			mOffset = Vector2.zero.Offset3_2(offset);
		}
	}

	/// <summary>
	/// Hooks called by ChangeState (LeaveState, then EnterState) and by MetaGoalGUI.Update every
	/// frame.
	/// </summary>
	private interface State
	{
		void EnterState(MetaGoalGUI eh);
		void Update(MetaGoalGUI eh);
		void LeaveState(MetaGoalGUI eh);
	}
}
