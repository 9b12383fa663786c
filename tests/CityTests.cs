/*
 * Drives the city and menu scenes through the Game helper and the command runner, then checks ads,
 * crowd pooling, police, wanted level, walker behaviour, car kills, render-to-texture and HUD
 * timing. Each test starts with Game.Load, which reseeds Random and gives config a fresh folder,
 * so random choices repeat between runs. Game.Run then advances frames or injects input and
 * trigger contacts, and the asserts read the singletons and components in between.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using MISANOR.OneClickCarCreator;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENVOVIK;

public class CityTests
{
    /// <summary>
    /// Matches exact names over the objects Host.Objects lists, so clones carry the "(Clone)"
    /// suffix; the array keeps Host's order, which tests rely on when they index into it, as with
    /// blood[1].
    /// </summary>
    private static GameObject[] All(string name) => Host.Objects.Where(g => g.name == name).ToArray();

    /// <summary>
    /// Returns the AudioSource's own played list rather than a snapshot, so it reflects sounds
    /// recorded up to the moment it is read; an empty list means nothing played.
    /// </summary>
    private static List<string> Played(string name) => Game.Get<AudioSource>(name).played;

    [Fact]
    public void Ads_SetUpThenAnAdAtOnceAndEvery300Seconds()
    {
        // The ad counter is static and grows across tests, so expectations are offsets from the
        // value read before loading.
        int asked = Appodeal.adsAskedFor;
        Game.Load(Scenes.City);
        Host.Frame(1f);
        // Three ad types are set up and the screen is kept awake; Unity's SleepTimeout.NeverSleep
        // is -1.
        Assert.Equal(3, Appodeal.adTypes);
        Assert.Equal(-1, Screen.sleepTimeout);
        Assert.Equal(asked + 1, Appodeal.adsAskedFor);
        // After 1 + 290 = 291 simulated seconds there is still only the first ad; 20 more seconds
        // (311 s) bring a second, which puts the repeat between 291 and 311 s.
        for (int i = 0; i < 290; i++) Host.Frame(1f);
        Assert.Equal(asked + 1, Appodeal.adsAskedFor);
        for (int i = 0; i < 20; i++) Host.Frame(1f);
        Assert.Equal(asked + 2, Appodeal.adsAskedFor);
    }

    [Fact]
    public void DontDestroyOnLoad_ObjectOutlivesASceneLoad()
    {
        Game.Load(Scenes.City);
        Game.Run("run 0.1");
        // Last() picks the final Keeper in Host's order if more than one is listed.
        GameObject keeper = All("Keeper").Last();
        GameObject car = Program.Find("Car");
        Host.LoadScene(Scenes.Menu);
        // Unity's bool conversion is false for destroyed objects: the keeper survives the menu
        // load while the city's car does not.
        Assert.True(keeper);
        Assert.Contains(keeper, Host.Objects);
        Assert.False(car);
    }

    [Fact]
    public void DoorDetector_MarksItsCarForTheMainCharacterOnly_AndEnterCarDrivesIt()
    {
        Game.Load(Scenes.City);
        Game.Run("run 0.1");
        CarController car = Game.Get<CarController>("Car");
        // The detector's renderer starts disabled, so the trigger volume is not drawn.
        Assert.False(Game.Get<Renderer>("DoorDetector_1").enabled);
        // Only the main character counts; a police character staying in the trigger leaves the
        // counter at 0.
        Game.Run("stay DoorDetector_1 Police");
        Assert.Equal(0, car.mainCharacterNearCounter);
        Game.Run("stay DoorDetector_1 MainCharacter");
        Assert.Equal(1, car.mainCharacterNearCounter);
        // After a frame with no contact the counter falls back to 0, so it reflects current
        // contacts only.
        Game.Run("run 0.1");
        Assert.Equal(0, car.mainCharacterNearCounter);
        // -1 means no car is being driven.
        Assert.Equal(-1, CharacterManager.CHARACTER_MANAGER.GetActualDrivedCarIndex());
        // EnterCar held while the main character stays at the door switches to driving car 0,
        // whose transform then stands in as the main character's transform.
        Game.Run("press EnterCar; stay DoorDetector_1 MainCharacter; run 0.1");
        Assert.Equal(0, CharacterManager.CHARACTER_MANAGER.GetActualDrivedCarIndex());
        Assert.Same(car.transform, CharacterManager.CHARACTER_MANAGER.GetActualMainCharacterTransform());
    }

    [Fact]
    public void StoreTransform_SavesAndLoadsLocalAndWorldPoses()
    {
        // Parent at (1,2,3) plus child local (1,0,0) puts the child at world (2,2,3); both
        // snapshots are taken before anything changes.
        Transform parent = new GameObject("Parent").transform;
        parent.position = new Vector3(1, 2, 3);
        Transform child = new GameObject("Child").transform;
        child.parent = parent;
        child.localPosition = new Vector3(1, 0, 0);
        child.localScale = new Vector3(2, 2, 2);
        StoreTransform local = child.SaveLocal(), world = child.SaveWorld();
        child.localPosition = Vector3.zero;
        child.localScale = new Vector3(1, 1, 1);
        child.LoadLocal(local);
        Assert.Equal(new Vector3(1, 0, 0), child.localPosition);
        Assert.Equal(new Vector3(2, 2, 2), child.localScale);
        // With the parent at the origin the restored local pose would sit at world (1,0,0);
        // LoadWorld, reached through the snapshot's own transform, moves it back to (2,2,3).
        parent.position = Vector3.zero;
        world.transform.LoadWorld(world);
        Assert.Equal(new Vector3(2, 2, 3), child.position);
    }

    [Fact]
    public void CrowdGenerator_PoolsNineHiddenMarks_ReusedInARing()
    {
        Game.Load(Scenes.City);
        Game.Run("run 0.1");
        GameObject[] blood = All("Blood(Clone)"), loot = All("Loot(Clone)");
        // Each pool holds nine inactive instances after load, and loot is parented under _LOOT.
        Assert.Equal(9, blood.Length);
        Assert.Equal(9, loot.Length);
        Assert.All(blood.Concat(loot), g => Assert.False(g.activeSelf));
        Assert.Equal("_LOOT", loot[0].transform.parent.name);
        // Ten calls for nine slots: x = 0..8 fill slots 0..8 and the tenth call (x = 9) wraps to
        // slot 0.
        for (int i = 0; i < 10; i++) CrowdGenerator.CROWD_GENERATOR.ShowNewBlood(new Vector3(i, 0, 0), true);
        Assert.All(blood.Concat(loot), g => Assert.True(g.activeSelf));
        Assert.Equal(new Vector3(9, 0, 0), blood[0].transform.position);
        Assert.Equal(new Vector3(9, 0, 0), loot[0].transform.position);
        // With false only blood is placed: the ring index still advances to slot 1, so blood[1]
        // moves to x = 20 while loot[1] keeps x = 1 from the first round.
        CrowdGenerator.CROWD_GENERATOR.ShowNewBlood(new Vector3(20, 0, 0), false);
        Assert.Equal(new Vector3(20, 0, 0), blood[1].transform.position);
        Assert.Equal(new Vector3(1, 0, 0), loot[1].transform.position);
    }

    [Fact]
    public void Police_StarLevelsEnableTheirSlots_RevivedAtTheGenerator_OnlyWithAMainCharacter()
    {
        Game.Load(Scenes.City);
        Game.Run("run 0.1");
        CrowdGenerator generator = CrowdGenerator.CROWD_GENERATOR;
        List<MainCharacter> police = generator.policeList;
        // All eight police slots start inactive.
        Assert.All(police, p => Assert.False(p.gameObject.activeSelf));
        // Star level 2 activates slots 1 and 2 only, placing them at the generator's position.
        generator.EnablePolicesByStarLevel(2);
        Assert.Equal(new[] { false, true, true, false, false, false, false, false }, police.Select(p => p.gameObject.activeSelf));
        Assert.Equal(generator.transform.position, police[1].transform.position);
        // After police slot 1 is killed with fists, enabling level 2 again revives it.
        Game.Run("press Attack; enter Police#2 Fists");
        Assert.True(police[1].GetDied());
        generator.EnablePolicesByStarLevel(2);
        Assert.False(police[1].GetDied());
        // Level 3 activates seven of the eight slots.
        generator.EnablePolicesByStarLevel(3);
        Assert.Equal(7, police.Count(p => p.gameObject.activeSelf));
        generator.DisableAllPolice();
        Assert.All(police, p => Assert.False(p.gameObject.activeSelf));
        // Without a main character, enabling a level leaves the police inactive, shown here by
        // slot 0.
        Object.Destroy(Program.Find("MainCharacter"));
        generator.EnablePolicesByStarLevel(1);
        Assert.False(police[0].gameObject.activeSelf);
    }

    [Fact]
    public void WantedLevel_KillsRaiseStarsAndCallPolice_OnlyStarThreeWithoutPoliceClearsIt()
    {
        Game.Load(Scenes.City);
        Game.Run("run 0.1");
        CharacterManager manager = CharacterManager.CHARACTER_MANAGER;
        List<MainCharacter> police = CrowdGenerator.CROWD_GENERATOR.policeList;
        for (int star = 1; star <= 3; star++)
        {
            // Five kills per star: the first four leave the level at star - 1 and the fifth raises
            // it, e.g. kills 6 to 9 keep star 1 and kill 10 gives star 2.
            for (int i = 0; i < 4; i++) manager.NewKill();
            Assert.Equal(star - 1, manager.starLevel);
            manager.NewKill();
            Assert.Equal(star, manager.starLevel);
            // Each new star activates a police slot: index 0 for star 1, 1 for star 2, 3 for star
            // 3.
            Assert.True(police[new[] { 0, 1, 3 }[star - 1]].gameObject.activeSelf);
            if (star == 3) break;
            // At stars 1 and 2, a frame with no police active leaves the level unchanged.
            CrowdGenerator.CROWD_GENERATOR.DisableAllPolice();
            Game.Run("run 0.1");
            Assert.Equal(star, manager.starLevel);
        }
        // The sixteenth kill does not go past star 3, and star 3 holds while its police are
        // active.
        manager.NewKill();
        Assert.Equal(3, manager.starLevel);
        Game.Run("run 0.1");
        Assert.Equal(3, manager.starLevel);
        // Only at star 3 does a frame with no police active reset both the level and the kill
        // count to 0.
        CrowdGenerator.CROWD_GENERATOR.DisableAllPolice();
        Game.Run("run 0.1");
        Assert.Equal(0, manager.starLevel);
        Assert.Equal(0, manager.actualKills);
    }

    [Fact]
    public void Activation_WalkersNearThePlayerOrTheDrivenCarAreActive()
    {
        Game.Load(Scenes.City);
        Game.Run("run 0.1");
        // Walker 1 spawns in range of the player and is active, while walker 3 is out of range and
        // inactive.
        GameObject near = Program.Find("Walker(Clone)#1"), far = Program.Find("Walker(Clone)#3");
        Assert.True(near.activeSelf);
        Assert.False(far.activeSelf);
        Game.Run("press EnterCar; stay DoorDetector_1 MainCharacter; run 0.1");
        // Once a car is driven, range follows the car: parked at (60,0,5) it deactivates walker 1
        // and activates walker 3 within 0.3 s.
        Program.Find("Car").transform.position = new Vector3(60, 0, 5);
        Game.Run("run 0.3");
        Assert.False(near.activeSelf);
        Assert.True(far.activeSelf);
    }

    [Fact]
    public void CrowdRespawner_PlacesAWalkerAtItsSpotThenIsGone_AnEmptyListLogsItsNote()
    {
        Game.Load(Scenes.City);
        // Loading spawns three walkers under _CROWD_CONTAINER, and the respawner removes itself.
        GameObject[] walkers = All("Walker(Clone)");
        Assert.Equal(3, walkers.Length);
        Assert.Empty(All("CrowdRespawner"));
        Assert.All(walkers, w => Assert.Equal("_CROWD_CONTAINER", w.transform.parent.name));
        // The third walker stands at its spawn spot, which is also stored as basePosition.
        Assert.Equal(new Vector3(45, 0, 5), walkers[2].transform.position);
        Assert.Equal(new Vector3(45, 0, 5), walkers[2].GetComponent<NewCityCrowd>().basePosition);

        // Console.Out is swapped for a StringWriter around the load so the logged note can be
        // read, then restored before asserting.
        TextWriter output = System.Console.Out;
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        // A respawner with no crowd defined logs its note, spawns nothing and still removes
        // itself.
        Host.LoadScene(() => new GameObject("CrowdRespawner").AddComponent<CrowdRespawner>());
        System.Console.SetOut(output);
        Assert.Contains("NOTE: You need to define city crowd in CrowdRespawner", log.ToString());
        Assert.Empty(All("CrowdRespawner"));
        Assert.Empty(All("Walker(Clone)"));
    }

    [Fact]
    public void Walker_WandersIdleOrWalkingThroughAgentAndAnimator()
    {
        Game.Load(Scenes.City);
        NewCityCrowd walker = Game.Get<NewCityCrowd>("Walker(Clone)#1");
        NavMeshAgent agent = walker.GetComponent<NavMeshAgent>();
        Animator animator = walker.GetComponent<Animator>();
        bool walked = false;
        // Twenty half-second samples (10 s): speed is only 0 with the idle state or 1 with the
        // walk state, at least one sample must be walking, and the walker ends away from its base.
        for (int i = 0; i < 20; i++)
        {
            Game.Run("run 0.5");
            Assert.True(agent.speed == 0f || agent.speed == 1f);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName(agent.speed == 0f ? "Idle_Combat_Base" : "Move_Walk225"));
            walked |= agent.speed == 1f;
        }
        Assert.True(walked);
        Assert.NotEqual(walker.basePosition, walker.transform.position);
    }

    [Fact]
    public void Flee_ACarNearAfterTheSafeTimeMakesTheWalkerRun()
    {
        Game.Load(Scenes.City);
        NavMeshAgent agent = Game.Get<NavMeshAgent>("Walker(Clone)#1");
        // A car contact 0.1 s after load falls within the safe time and causes no flight; the same
        // contact 2.4 s later sets speed 6 and the sprint state.
        Game.Run("run 0.1; enter Car Walker(Clone)#1; run 0.3");
        Assert.NotEqual(6f, agent.speed);
        Game.Run("run 2; enter Car Walker(Clone)#1; run 0.3");
        Assert.Equal(6f, agent.speed);
        Assert.True(Game.Get<Animator>("Walker(Clone)#1").GetCurrentAnimatorStateInfo(0).IsName("Move_Sprint450"));
        Transform walker = Program.Find("Walker(Clone)#1").transform;
        // Held at (5,0,5) and stepped one second at a time, the walker drops out of the speed-6
        // flight within 31 seconds.
        for (int i = 0; i < 31; i++)
        {
            walker.position = new Vector3(5, 0, 5);
            Game.Run("run 1");
        }
        Assert.NotEqual(6f, agent.speed);
    }

    [Fact]
    public void KillerDeath_DuringTheBodyAttack_OrFromAKillerThatNeedsNone()
    {
        Game.Load(Scenes.City);
        // Fists touching a walker without Attack held kill nothing and play no sound.
        Game.Run("run 0.1; enter Walker(Clone)#1 Fists");
        Assert.Empty(Played("Walker(Clone)#1"));
        // With Attack held the contact plays punch and scream, shows one pooled blood and one
        // loot, and turns the bones into a ragdoll moving with positive x and z velocity.
        Game.Run("press Attack; enter Walker(Clone)#1 Fists; run 0.1");
        Assert.Equal(new[] { "punch" }, Played("Fists"));
        Assert.Equal(new[] { "scream" }, Played("Walker(Clone)#1"));
        Assert.Single(All("Blood(Clone)"), g => g.activeSelf);
        Assert.Single(All("Loot(Clone)"), g => g.activeSelf);
        Rigidbody[] bones = Program.Find("Walker(Clone)#1").transform.GetComponentsInChildren<Rigidbody>();
        Assert.All(bones, b => Assert.False(b.isKinematic));
        Assert.All(bones, b => Assert.True(b.velocity.x > 0 && b.velocity.z > 0));

        // With needsToLookCharacterState off, the fists kill even with Attack released.
        Game.Get<PedestrianKiller>("Fists").needsToLookCharacterState = false;
        Game.Run("release Attack; enter Walker(Clone)#2 Fists");
        Assert.Equal(new[] { "scream" }, Played("Walker(Clone)#2"));
    }

    [Fact]
    public void CarDeath_AFastCarKills_OnlyTheDrivenOneScores()
    {
        Game.Load(Scenes.City);
        // At speed 6 the car passes without a kill, but at 10 it kills, so the threshold lies
        // between them.
        Game.Run("run 0.1; speed Car 6 0 0; enter Walker(Clone)#1 Car");
        Assert.Empty(Played("Walker(Clone)#1"));
        Game.Run("speed Car 10 0 0; enter Walker(Clone)#1 Car");
        Assert.Single(Played("Walker(Clone)#1"));
        // A kill by an undriven car shows no race message and adds no killed-people count or cash.
        Assert.False(Program.Find("RaceInformation").activeSelf);
        Assert.Equal(0, CarManagerExtended.CAR_MANAGER_EXTENDED.actualKilledPeople);
        Assert.Equal(0, ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);

        // A kill by the driven car shows one of four race messages, adds 10 s to the race timer,
        // and adds one to both kill counts and one point of cash.
        Game.Run("press EnterCar; stay DoorDetector_1 MainCharacter; run 0.1");
        float timer = CarManagerExtended.CAR_MANAGER_EXTENDED.raceTimer;
        Game.Run("enter Walker(Clone)#2 Car");
        Assert.True(Program.Find("RaceInformation").activeSelf);
        Assert.Contains(Game.Get<Text>("RaceInformation").text, new[] { "That was amazing...", "Get away from me or Die... Haha", "Haha.. I am having fun", "Awesomeness..." });
        Assert.Equal(timer + 10f, CarManagerExtended.CAR_MANAGER_EXTENDED.raceTimer);
        Assert.Equal(1, CarManagerExtended.CAR_MANAGER_EXTENDED.actualKilledPeople);
        Assert.Equal(1, CharacterManager.CHARACTER_MANAGER.actualKills);
        Assert.Equal(1, ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);
    }

    [Fact]
    public void Resurrect_ByROrLeavingThePlayersRange_InTheRestPoseWhereItLies()
    {
        Game.Load(Scenes.City);
        GameObject walker = Program.Find("Walker(Clone)#1");
        Game.Run("run 0.1; press Attack; enter Walker(Clone)#1 Fists; run 0.5");
        Assert.False(walker.GetComponent<Collider>().enabled);
        Vector3 lying = walker.transform.position;
        // Index 2 among the walker's transforms is used as the hips bone and is displaced to
        // (3,0,0), so the test can see resurrection reset it.
        Transform hips = walker.transform.GetComponentsInChildren<Transform>()[2];
        hips.localPosition = new Vector3(3, 0, 0);
        // R resurrects: the collider is back on, the hips are kinematic at local (0, 0.5, 0), and
        // the walker is within 0.5 of where it lay.
        Game.Run("key R; run 0.1");
        Assert.True(walker.GetComponent<Collider>().enabled);
        Assert.True(hips.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(0.5f * Vector3.up, hips.localPosition);
        Assert.True(Vector3.Distance(lying, walker.transform.position) < 0.5f);

        Game.Run("enter Walker(Clone)#1 Fists; run 0.5");
        Assert.False(walker.GetComponent<Collider>().enabled);
        // Moving the player to (-100,0,0) leaves the dead walker out of range; within 0.3 s it is
        // deactivated and reset the same way.
        Program.Find("MainCharacter").transform.position = new Vector3(-100, 0, 0);
        Game.Run("run 0.3");
        Assert.False(walker.activeSelf);
        Assert.True(walker.GetComponent<Collider>().enabled);
        Assert.True(hips.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void PedestrianKiller_AddsATriggerBoxAndAKinematicBodyWhenMissing()
    {
        Game.Load(Scenes.City);
        // The fists get a trigger BoxCollider and a kinematic Rigidbody.
        Assert.True(Game.Get<BoxCollider>("Fists").isTrigger);
        Assert.True(Game.Get<Rigidbody>("Fists").isKinematic);
        // A killer that already has a Rigidbody keeps only that one, and its isKinematic stays
        // false.
        GameObject killer = new GameObject("Killer");
        Rigidbody body = killer.AddComponent<Rigidbody>();
        killer.AddComponent<PedestrianKiller>();
        Assert.Equal(new[] { body }, killer.GetComponents<Rigidbody>());
        Assert.False(body.isKinematic);
    }

    [Fact]
    public void RTTManager_CameraAIntoTheImage_CameraBFarAway()
    {
        Game.Load(Scenes.City);
        Game.Run("run 0.1");
        // CameraA renders into a 1024x512 texture that the RTT image shows, and CameraB is parked
        // at TOO_FAR_POSITION.
        RenderTexture texture = Game.Get<Camera>("CameraA").targetTexture;
        RawImage image = Game.Get<RawImage>("RTT");
        Assert.Equal((1024, 512), (texture.width, texture.height));
        Assert.Same(texture, image.texture);
        Assert.True(image.enabled);
        Assert.Equal(BasicDefines.TOO_FAR_POSITION, Program.Find("CameraB").transform.position);
        Host.LoadScene(Scenes.Menu);
        // Loading the menu destroys the texture.
        Assert.False(texture);
    }

    [Fact]
    public void RandomPointOnNavMesh_APointNearTheCentre_FalseAndZeroWhenNone()
    {
        // Seeded so the sampled point repeats: a centre 5 units above the mesh still yields a
        // point at y = 0 within radius 3, while one 500 above yields none, returning false with a
        // zero point.
        Random.InitState(1);
        Assert.True(RandomPointOnNavMesh.RandomPoint(new Vector3(10, 5, 10), 3f, out Vector3 point));
        Assert.Equal(0f, point.y);
        Assert.True(Vector3.Distance(point, new Vector3(10, 0, 10)) <= 3f);
        Assert.False(RandomPointOnNavMesh.RandomPoint(new Vector3(10, 500, 10), 3f, out point));
        Assert.Equal(Vector3.zero, point);
    }

    [Fact]
    public void Hud_RaceInformationShownForItsSecondsThenHidden()
    {
        Game.Load(Scenes.City);
        Game.Run("run 0.1");
        // Shown for 1 s: still visible at 0.9 s and hidden by 1.1 s.
        InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("Go", 1f);
        Game.Run("run 0.9");
        Assert.True(Program.Find("RaceInformation").activeSelf);
        Assert.Equal("Go", Game.Get<Text>("RaceInformation").text);
        Game.Run("run 0.2");
        Assert.False(Program.Find("RaceInformation").activeSelf);
    }

    [Fact]
    public void RaceTimer_CountsDownToZero()
    {
        Game.Load(Scenes.City);
        // The timer starts at 60, reads 59 after one second (to two decimals), and after 61 s in
        // all it stops at 0 instead of going negative.
        Game.Run("run 1");
        Assert.Equal(59f, CarManagerExtended.CAR_MANAGER_EXTENDED.raceTimer, 2);
        Game.Run("run 60");
        Assert.Equal(0f, CarManagerExtended.CAR_MANAGER_EXTENDED.raceTimer);
    }
}
