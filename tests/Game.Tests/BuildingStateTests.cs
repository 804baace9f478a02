/*
 * Tests how a building moves through its construction, destroy, upgrade and egg-harvest states.
 * Each test places real Building components in the hosted scene and switches state through
 * BuildingStateMachine or Building.SwitchState. It then advances simulated time with UnityHost and
 * checks state IDs, sprite alpha and visibility, resources, achievement reports seen by
 * GameCenterBinding, objective counts and saved profile counters. The helpers look up live objects
 * by name, so each assertion reads whatever parts the current state has spawned or removed. The
 * constructor resets shared managers and the scenario flag before every test, on top of the saved
 * profile from SavedProfileTests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BuildingStateTests : SavedProfileTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one. Clearing
    /// ContinueScript.ActionTrigerred lets the rock test see the flag set by its own removal and by
    /// nothing earlier.
    /// </summary>
    public BuildingStateTests()
    {
        SpriteSet.Init();
        AudioManager.Init();
        CharacterManager.OnLevelWasLoaded(-1);
        ContinueScript.ActionTrigerred = false;
    }

    /// <summary>
    /// Each call adds a new GameObject and initialises it from the loader's info for the type at
    /// height 200. Tests that need two buildings pass different x values.
    /// </summary>
    static Building Place(BuildingTypeID type, float x)
    {
        Building building = new GameObject("Building").AddComponent<Building>();
        building.Init(BuildingsInfoLoader.GetBuildingInfo(type), new Vector2(x, 200));
        return building;
    }

    /// <summary>
    /// Only the pending building type is set, so the transition timer fields keep their defaults.
    /// The upgrade test sets them itself when it needs a running rent timer.
    /// </summary>
    static StandardTransitionData To(BuildingTypeID type)
    {
        return new StandardTransitionData { myPendingBuildingInfos = type };
    }

    static BuildingStateID StateOf(Building building)
    {
        return building.GetCurrentState().GetBuildingStateID();
    }

    /// <summary>
    /// The live sprite parts of that name.
    /// </summary>
    static GameObject[] Parts(string name)
    {
        // The `o &&` test uses Unity's overloaded bool, so objects already destroyed but still
        // listed are skipped. When no part has the name the array is empty, which is what the
        // Assert.Empty checks rely on.
        return UnityHost.Objects().Where(o => o && o.name == name).ToArray();
    }

    static float Alpha(string name)
    {
        // Reads only the first part's first vertex colour. It throws if no part of that name is
        // alive, so call it only while the part should exist.
        return Parts(name)[0].GetComponent<MeshFilter>().mesh.colors[0].a;
    }

    static bool Shown(string name)
    {
        // True if any part of the name renders. It is also false when no such part exists, so the
        // tests pair it with Parts when that difference matters.
        return Parts(name).Any(o => o.GetComponent<MeshRenderer>().enabled);
    }

    static bool Reported(string idAndPercent)
    {
        // This is a prefix match on the recorded call, so "BuildingsBuilt 0.4" matches a report of
        // that achievement whose percentage text starts with 0.4.
        return GameCenterBinding.Calls.Any(c => c.StartsWith("reportAchievement game.achievement." + idAndPercent));
    }

    static void Harvest(Building egg, BuildingStateID from)
    {
        // The egg is first put into the state it is harvested from, because the outcome depends on
        // that state. A harvest from Wait_Egg_Mature pays food, while one from Idle_Egg_StartUp
        // gives nothing.
        egg.SwitchState(from);
        egg.SwitchState(BuildingStateID.HarvestEgg);
    }

    [Fact]
    public void AConstructionFadesTheBuildingInThenItGoesIdleWithItsEffectAndPayload()
    {
        Building building = Place(BuildingTypeID.BuildSite, 300);
        // As the later checks show, the first IncomePayload value arrives as gold and the second
        // as stone when the state ends.
        building.Payload = new IncomePayload(10, 0);
        BuildingStateMachine.SwitchState(BuildingStateFamilyID.Construction, building, To(BuildingTypeID.Market));
        Assert.True(Shown("construction_smoke"));

        // At 1 s the market has faded halfway in but the site only a quarter out, so the two fades
        // run at different rates. The idle check waits until 2.1 s, past the end of the build.
        UnityHost.RunSeconds(1f);
        Assert.Equal(0.5f, Alpha("market"), 0.02f);
        Assert.Equal(0.75f, Alpha("building_site"), 0.02f);

        UnityHost.RunSeconds(1.1f);
        Assert.Equal(BuildingTypeID.Market, building.GetBuildingInfo().buildingTypeID);
        Assert.Equal(BuildingStateID.Idle_Default, StateOf(building));
        // The trader's timer starts at 90% of TimeBeforeDeal (100 s).
        Assert.Equal(0.9f, building.GetCurrentState().GetProgress(), 0.005f);
        Assert.Equal(1f, Alpha("market"));
        Assert.True(Shown("market"));
        Assert.Empty(Parts("building_site"));
        Assert.Equal(10, ResourceManager.Instance().GetGold());
        Assert.True(Reported("BuildingsBuilt 0.4"));
        // The completion effect spawns two parts, both with their renderers off by this point,
        // placed at z -1.
        GameObject[] effect = Parts("construction_complete");
        Assert.Equal(2, effect.Length);
        Assert.All(effect, part => Assert.False(part.GetComponent<MeshRenderer>().enabled));
        Assert.Equal(-1f, effect[0].transform.position.z);

        // The smoke plays its outro, then goes.
        UnityHost.RunSeconds(0.5f);
        Assert.Empty(Parts("construction_smoke"));
    }

    [Fact]
    public void ADemolitionTakesTheSpeedUpTimesTheCurrentBuildTimeThenTheBuildingIsTheNewOne()
    {
        // Sprucing the characters is what applies the 0.75 speed-up factor. Without it the
        // demolition would take the full 2 s, and the 1.6 s check below would still find
        // Destroy_Default.
        CharacterManager.Instance().SpruceAllCharacters(SpruceType.SpruceType_FirstSet);
        Building house = Place(BuildingTypeID.House01_State1, 300);
        house.Payload = new IncomePayload(0, 5);
        BuildingStateMachine.SwitchState(BuildingStateFamilyID.Destroy, house, To(BuildingTypeID.BuildSite));
        Assert.Equal(BuildingStateID.Destroy_Default, StateOf(house));

        // 0.75 x the house's 2 s (the build site's own build time is 0).
        UnityHost.RunSeconds(1.4f);
        Assert.Equal(BuildingStateID.Destroy_Default, StateOf(house));
        // 1.4 s is still under 0.75 x 2 = 1.5 s, and 1.6 s is past it, so the state switch happens
        // between the two checks.
        UnityHost.RunSeconds(0.2f);
        Assert.Equal(BuildingStateID.Idle_BuildSite, StateOf(house));
        Assert.Equal(BuildingTypeID.BuildSite, house.GetBuildingInfo().buildingTypeID);
        Assert.Equal(5, ResourceManager.Instance().GetStone());
        // The old house parts are checked only after one more frame, since they are still present
        // on the frame of the switch.
        UnityHost.RunFrame();
        Assert.Empty(Parts("house01_state1"));
        Assert.True(Shown("building_site"));
        // The achievement counters reach the profile only after this save, so BuildingsDestroyed
        // is read afterwards.
        AchievementManager.Instance().SaveAchievementsToProfile();
        Assert.Equal(1, profile.BuildingsDestroyed);
    }

    [Fact]
    public void DemolishingAnEmbellishmentFadesItsBrokenIconTakesAwayItsJoyAndIsNoDestroyedBuilding()
    {
        using MetricsServer server = new MetricsServer { Echo = false }.Start();
        // The client config lists only the EmbelishDestroyed event, and the host map sends the
        // metrics host to the local server's port. That lets the test see the event arrive.
        server.ClientConfig["metrics"] = new List<object> { (long)Metrics.Event.EmbelishDestroyed };
        UnityHost.HostMap["metrics.example"] = "127.0.0.1:" + server.Port;
        Building crystal = Place(BuildingTypeID.Crystal, 300);
        EmbellishFunctionnality embellishment;
        Assert.True(BaseFunctionnality.GetThisFunctionnality(crystal.BuildingFunctionnality, out embellishment));
        // The crystal is marked broken before joy is recomputed, and the joy still comes to 20.
        // Breaking the embellishment does not remove its joy; only the demolition does.
        embellishment.IsBroken = true;
        ResourceManager.Instance().UpdateJoyAmount();
        Assert.Equal(20, ResourceManager.Instance().GetJoy());
        crystal.Payload = new IncomePayload(0, 0);
        // Destroying toward an embellishment site chooses the Destroy_Embellish state rather than
        // Destroy_Default.
        BuildingStateMachine.SwitchState(BuildingStateFamilyID.Destroy, crystal, To(BuildingTypeID.EmbelishSite));
        Assert.Equal(BuildingStateID.Destroy_Embellish, StateOf(crystal));

        UnityHost.RunSeconds(1.5f);
        // An alpha of 0.25 at 1.5 s matches the broken icon fading from 1 over 2 s: 1 − 1.5 / 2 =
        // 0.25.
        Assert.Equal(0.25f, Alpha("icon_embelishment_broken"), 0.02f);
        UnityHost.RunSeconds(0.6f);
        Assert.Equal(BuildingTypeID.EmbelishSite, crystal.GetBuildingInfo().buildingTypeID);
        Assert.Equal(0, ResourceManager.Instance().GetJoy());
        Assert.Empty(Parts("icon_embelishment_broken"));
        Assert.True(Shown("embelish_site"));
        AchievementManager.Instance().SaveAchievementsToProfile();
        // Demolishing an embellishment is not counted in BuildingsDestroyed, unlike the house
        // demolition above.
        Assert.Equal(0, profile.BuildingsDestroyed);
        string destroyed = ((int)Metrics.Event.EmbelishDestroyed).ToString();
        // RunUntil keeps ticking until the local server has the event. Assert.Single then checks
        // that the event was sent exactly once.
        Assert.True(UnityHost.RunUntil(() => server.ReceivedOf("event").Any(e => e["event"] == destroyed), 100));
        Assert.Single(server.ReceivedOf("event"), e => e["event"] == destroyed);
    }

    [Fact]
    public void AnUpgradingHouseKeepsEarningRentFasterWithJoyAndCarriesItIntoIdle()
    {
        CharacterManager.Instance().SpruceAllCharacters(SpruceType.SpruceType_FirstSet);
        // A crystal placed before the joy update supplies the 20 joy used in the rent rate below.
        Place(BuildingTypeID.Crystal, 100);
        ResourceManager.Instance().UpdateJoyAmount();
        Building house = Place(BuildingTypeID.House01_State1, 300);
        house.Payload = new IncomePayload(0, 0);
        StandardTransitionData rent = To(BuildingTypeID.House01_State2);
        // The rent timer is active and already 18 s in when the upgrade starts, so the upgrade
        // state must go on advancing it.
        rent.myTransitionTimerActive = true;
        rent.myTransitionTimerValue = 18f;
        BuildingStateMachine.SwitchState(BuildingStateFamilyID.Upgrade, house, rent);

        // 0.75 x the new house's 4 s. Joy 20 of 100 with a modifier of 0.5: the rent runs at 1.1.
        UnityHost.RunSeconds(1.5f);
        Building.BaseBuildingState upgrade = house.GetCurrentState();
        Assert.Equal(BuildingStateID.Upgrade_Default, upgrade.GetBuildingStateID());
        Assert.Same(BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.House01_State2), upgrade.GetPendingBuildingInfo());
        // With the spruce speed-up the upgrade lasts 0.75 x 4 = 3 s, so 1.5 s is halfway.
        Assert.Equal(0.5f, upgrade.GetProgress(), 0.005f);
        Assert.Equal(0.5f, Alpha("house01_state2"), 0.02f);
        // The rent has gone 18 + 1.5 x 1.1 = 19.65 s of its 20 s cycle.
        Assert.Equal(19.65f / 20f, upgrade.GetRentProgress(), 0.005f);

        // 18 + 3 x 1.1 = 21.3, less the 20 s cycle: 1.3 s into the new house's 16 s cycle.
        Assert.True(UnityHost.RunUntil(() => StateOf(house) == BuildingStateID.Idle_Default, 100));
        // Only the 1.3 s left over after the old cycle wrapped is carried into the new house's 16
        // s cycle.
        Assert.Equal(1.3f / 16f, house.GetCurrentState().GetProgress(), 0.005f);
        Assert.True(Shown("house01_state2"));
        Assert.True(Reported("BuildingsBuilt 0.4"));
    }

    [Fact]
    public void ADugTreasureOpensWhenTheTimerEndsThenPaysAndTellsWhatItGave()
    {
        // English must be loaded for the override text "Treasure! +50 gold" to match, and the
        // locale loads over several frames.
        Application.systemLanguage = SystemLanguage.English;
        LocalizationManager.Init();
        Assert.True(UnityHost.RunUntil(LocalizationManager.IsLocaleInitialized, 10));
        Building treasure = Place(BuildingTypeID.Treasure, 300);
        TreasureFunctionnality chest;
        BaseFunctionnality.GetThisFunctionnality(treasure.BuildingFunctionnality, out chest);
        // With TreasureFood set to 50, opening the chest adds 50 gold and sets the field back to
        // 0, as the checks below show.
        chest.TreasureFood = 50;
        // No transition data is passed, so the treasure takes the upgrade path on its own.
        BuildingStateMachine.SwitchState(BuildingStateFamilyID.Upgrade, treasure);
        // The current sprite is read through reflection on the private field mCurrentSprite. The
        // test breaks if that field is renamed.
        Sprite sprite = (Sprite)typeof(Building).GetField("mCurrentSprite", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(treasure);
        Assert.True(sprite.IsAnimPlaying("idleclosed_bottom"));

        // By 2.1 s the closed idle animation has given way to the opening one while the state is
        // still Upgrade_DigTreasure. The state goes idle within the next 0.7 s.
        UnityHost.RunSeconds(2.1f);
        Assert.True(sprite.IsAnimPlaying("opening_bottom"));
        Assert.Equal(BuildingStateID.Upgrade_DigTreasure, StateOf(treasure));
        UnityHost.RunSeconds(0.7f);
        Assert.Equal(BuildingStateID.Idle_Default, StateOf(treasure));
        Assert.Equal(50, ResourceManager.Instance().GetGold());
        Assert.Equal(0, chest.TreasureFood);
        string text = (string)typeof(Building).GetField("mOverrideBuildingInfoText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(treasure);
        Assert.Equal("Treasure! +50 gold", text);
        // A floating "+50" text object is spawned alongside the building's info text.
        Assert.Contains(UnityHost.Objects(), o => o && o.GetComponent<TextMesh>() != null && o.GetComponent<TextMesh>().text == "+50");
        Assert.True(Reported("TreasuresOpened 0.5"));
        Assert.Equal(1, ObjectiveEventManager.Instance().GetCount("TreasurePlantFound"));
    }

    [Fact]
    public void AHarvestedEggFadesToANestThenToABuildSiteAndPaysItsFood()
    {
        Building egg = Place(BuildingTypeID.FoodEgg, 300);
        // A freshly placed egg begins in Idle_Egg_StartUp.
        Assert.Equal(BuildingStateID.Idle_Egg_StartUp, StateOf(egg));
        Harvest(egg, BuildingStateID.Wait_Egg_Mature);
        Assert.True(Shown("construction_smoke"));

        // 3 s: harvesting to 2 s, the nest fades in to 2.5 s, then the build site to 3 s.
        UnityHost.RunSeconds(2.25f);
        // 2.25 s is the midpoint of the nest's fade from 2 s to 2.5 s. The nest is half in and the
        // egg half out at the same moment.
        Assert.Equal(0.5f, Alpha("nest"), 0.02f);
        Assert.Equal(0.5f, Alpha("foodegg_state0"), 0.02f);
        UnityHost.RunSeconds(0.5f);
        // 2.75 s is the midpoint of the build site's fade from 2.5 s to 3 s. By then the egg's
        // parts are gone.
        Assert.Equal(0.5f, Alpha("building_site"), 0.02f);
        Assert.Empty(Parts("foodegg_state0"));
        UnityHost.RunSeconds(0.3f);
        Assert.Equal(BuildingStateID.Idle_BuildSite, StateOf(egg));
        Assert.Equal(BuildingTypeID.BuildSite, egg.GetBuildingInfo().buildingTypeID);
        // No payload was set, yet a mature food egg pays 100 gold of its own.
        Assert.Equal(100, ResourceManager.Instance().GetGold());
        Assert.True(Reported("EggsHarvested 1"));
        Assert.Equal(1, ObjectiveEventManager.Instance().GetCount("FoodEggProduced"));
        // The smoke and nest parts are still there on the frame of the switch. They are checked
        // one frame later.
        UnityHost.RunFrame();
        Assert.Empty(Parts("construction_smoke"));
        Assert.Empty(Parts("nest"));
        Assert.True(Shown("building_site"));
    }

    [Fact]
    public void AnEggGivesTheMountsOfItsKindOrNothingWhenHarvestedBeforeItWasReady()
    {
        // A big cavern in the level is what lets the mounts from the egg change its look: by 3.7 s
        // its sprite is the FirstSet one.
        Place(BuildingTypeID.BigCavern, 500);
        Building unknown = Place(BuildingTypeID.FastUnknownEgg, 300);
        // Harvesting the unknown egg during growth still sprucing the characters into the first
        // set.
        Harvest(unknown, BuildingStateID.Wait_Egg_Growth);
        UnityHost.RunSeconds(3.1f);
        Assert.Equal(SpruceType.SpruceType_FirstSet, CharacterManager.Instance().GetCurrentSpruceType());
        Assert.NotEmpty(Parts("top_icon_brown_mamoth"));
        UnityHost.RunSeconds(0.6f);
        Assert.Empty(Parts("bigcavern_state1"));
        Assert.Equal(1f, Alpha("bigcavern_FirstSet"));

        // Harvested at start-up: nothing, in 0.75 x 3 s now that the characters ride mammoths.
        Building empty = Place(BuildingTypeID.StoneEgg, 100);
        // After the first set is applied, the 0.75 speed-up shortens the 3 s harvest to 2.25 s, so
        // 2.3 s is enough.
        Harvest(empty, BuildingStateID.Idle_Egg_StartUp);
        UnityHost.RunSeconds(2.3f);
        Assert.Equal(BuildingStateID.Idle_BuildSite, StateOf(empty));
        Assert.Equal(0, ResourceManager.Instance().GetStone());
        Assert.NotEmpty(Parts("icon_egg_nothing"));
        Assert.Equal(1, ObjectiveEventManager.Instance().GetCount("StoneEggProduced"));
        AchievementManager.Instance().SaveAchievementsToProfile();
        // Both harvests happened before maturity, one in growth and one at start-up, so both count
        // as too early.
        Assert.Equal(2, profile.EggsHarvestedTooEarly);
    }

    [Fact]
    public void ARemovedRockEndsHiddenAndTellsTheScenario()
    {
        Building rock = Place(BuildingTypeID.Rock, 300);
        rock.Payload = new IncomePayload(0, 20);
        // Without transition data, destroying a rock picks the Destroy_Obstacle state.
        BuildingStateMachine.SwitchState(BuildingStateFamilyID.Destroy, rock);
        Assert.Equal(BuildingStateID.Destroy_Obstacle, StateOf(rock));
        Assert.Equal(2, Parts("c1_rock_a").Length);
        Assert.True(Shown("construction_smoke"));

        UnityHost.RunSeconds(2.1f);
        Assert.Equal(BuildingStateID.Idle_Default, StateOf(rock));
        Assert.Equal(20, ResourceManager.Instance().GetStone());
        Assert.True(ContinueScript.ActionTrigerred);
        Assert.Equal(1, ObjectiveEventManager.Instance().GetCount("RockDemolished"));
        UnityHost.RunFrame();
        // The rock stays in Idle_Default instead of becoming a site. A single part is left, hidden
        // at alpha 0, one frame after the switch.
        Assert.Single(Parts("c1_rock_a"));
        Assert.False(Shown("c1_rock_a"));
        Assert.Equal(0f, Alpha("c1_rock_a"));
        Assert.Empty(Parts("construction_smoke"));
        AchievementManager.Instance().SaveAchievementsToProfile();
        Assert.Equal(1, profile.RocksCleared);

        // An obstacle that is no rock, removed the same way, demolishes no rock.
        Building plant = Place(BuildingTypeID.CarnivorousPlant, 600);
        plant.Payload = new IncomePayload(0, 0);
        // The obstacle state is entered directly, skipping the state machine's family choice. This
        // shows the rock objective depends on the building type, not on the state.
        plant.SwitchState(BuildingStateID.Destroy_Obstacle);
        UnityHost.RunSeconds(2.1f);
        Assert.Equal(BuildingStateID.Idle_Default, StateOf(plant));
        Assert.Equal(1, ObjectiveEventManager.Instance().GetCount("RockDemolished"));
    }

    [Fact]
    public void FeedingANomadIgnoresTheSpeedUpAndPlaysItsLoopUntilFed()
    {
        // The characters are spruced so that a speed-up is available. The timing below shows the
        // nomad ignores it: the plant is still being fed at 1.5 s and idle only by 2.1 s.
        CharacterManager.Instance().SpruceAllCharacters(SpruceType.SpruceType_SecondSet);
        Building plant = Place(BuildingTypeID.CarnivorousPlant, 300);
        plant.Payload = new IncomePayload(0, 0);
        BuildingStateMachine.SwitchState(BuildingStateFamilyID.Destroy, plant);
        Assert.Equal(BuildingStateID.Destroy_Nomad, StateOf(plant));
        // The looping source is taken before time runs, so the test can later check that it was
        // destroyed.
        AudioSource loop = GameObject.Find("AudioManager").GetComponents<AudioSource>().Single(s => s.loop);

        UnityHost.RunSeconds(1.5f);
        Assert.Equal(BuildingStateID.Destroy_Nomad, StateOf(plant));
        UnityHost.RunSeconds(0.6f);
        Assert.Equal(BuildingStateID.Idle_Default, StateOf(plant));
        Assert.False(Shown("plant"));
        Assert.True(Reported("NomadsCleared 0.6"));
        Assert.Equal(1, ObjectiveEventManager.Instance().GetCount("CarnivorousPlantFed"));
        UnityHost.RunSeconds(0.2f);
        // Unity's bool conversion on the AudioSource is false once the component is destroyed, so
        // this checks that the loop was removed 0.2 s after feeding.
        Assert.False(loop);
    }

    [Fact]
    public void ASavedDemolitionRestoredIntoAnotherBuildingGoesOnFromTheSamePoint()
    {
        Building house = Place(BuildingTypeID.House01_State1, 300);
        BuildingStateMachine.SwitchState(BuildingStateFamilyID.Destroy, house, To(BuildingTypeID.BuildSite));
        // Without a speed-up the demolition takes 2 s, so the state is serialised at a progress of
        // 0.5 / 2 = 0.25.
        UnityHost.RunSeconds(0.5f);
        string saved = house.GetCurrentState().Serialize();
        Object.Destroy(house.gameObject);

        // A different building of the same type, at another x, receives the saved state after the
        // first one is destroyed.
        Building restored = Place(BuildingTypeID.House01_State1, 600);
        restored.Payload = new IncomePayload(0, 0);
        restored.RestoreState(saved);
        Assert.Equal(BuildingStateID.Destroy_Default, StateOf(restored));
        Assert.Equal(0.25f, restored.GetCurrentState().GetProgress(), 0.005f);
        // The restored timer resumes at 0.5 s, so it is still demolishing at 1.9 s and done by 2.1
        // s.
        UnityHost.RunSeconds(1.4f);
        Assert.Equal(BuildingStateID.Destroy_Default, StateOf(restored));
        UnityHost.RunSeconds(0.2f);
        Assert.Equal(BuildingTypeID.BuildSite, restored.GetBuildingInfo().buildingTypeID);
        Assert.Equal(BuildingStateID.Idle_BuildSite, StateOf(restored));
    }
}
