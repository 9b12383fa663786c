// The host's part: the scenes "city" and "menu" built in code, with the objects, components,
// children and values that Unity's scene files would hold for them.
using MISANOR.OneClickCarCreator;
using UnityEngine;
using UnityEngine.UI;
using ZENVOVIK;

public static class Scenes
{
    /// <summary>
    /// Host.LoadScene runs this with Awake held back, so every object and field below is set before
    /// any component awakes.
    /// </summary>
    public static void City()
    {
        CrowdGenerator generator = Make("CrowdGenerator", 0, 20).AddComponent<CrowdGenerator>();
        GameObject blood = Make("Blood");
        blood.AddComponent<Blood>();
        // Prefab takes Blood out of the scene and out of the Awake queue, which leaves a template
        // that gets no messages; Loot below is handled the same way.
        generator.BloodPrefab = Host.Prefab(blood);
        GameObject loot = Make("Loot");
        loot.AddComponent<Loot>();
        generator.LootPrefab = Host.Prefab(loot);
        // Eight police at (0, 30), each a MainCharacter; only the one named MainCharacter becomes
        // the player.
        for (int i = 0; i < 8; i++) generator.policeList.Add(Character("Police", 0, 30));

        MainCharacter player = Character("MainCharacter", 0, 0);
        // A child at the player's position; its PedestrianKiller is what
        // MainCharacter.OnTriggerEnter checks for.
        GameObject fists = Make("Fists", 0, 0, player.transform);
        fists.AddComponent<AudioSource>().clip = new AudioClip { name = "punch" };
        fists.AddComponent<PedestrianKiller>();
        CarController car = Make("Car", 0, -5).AddComponent<CarController>();
        car.gameObject.AddComponent<Rigidbody>();
        car.gameObject.AddComponent<BoxCollider>();
        // With the car at (0, 0, -5), the door's world position (-1, 0, -5) becomes local (-1, 0,
        // 0).
        GameObject door = Make("DoorDetector_1", -1, -5, car.transform);
        door.AddComponent<Renderer>();
        door.AddComponent<BoxCollider>().isTrigger = true;
        door.AddComponent<DoorDetector>();
        // CharacterManager reads the door counters only of cars in this list.
        Make("CharacterManager").AddComponent<CharacterManager>().carList.Add(car);
        Make("CarManagerExtended").AddComponent<CarManagerExtended>().raceTimer = 60f;
        GameObject hud = Make("HUD");
        hud.AddComponent<InGameHudManagerExtended>();
        // It must be a descendant of HUD named RaceInformation, because InGameHudManagerExtended
        // looks it up by name at Start.
        Board("RaceInformation", hud.transform);

        GameObject walker = Make("Walker");
        walker.AddComponent<BoxCollider>();
        walker.AddComponent<Animator>();
        walker.AddComponent<NavMeshAgent>();
        walker.AddComponent<AudioSource>();
        NewCityCrowd crowd = walker.AddComponent<NewCityCrowd>();
        crowd.screamList.Add(new AudioClip { name = "scream" });
        Make("BlobShadowProjector", 0, 0, walker.transform);
        Transform bone = walker.transform;
        foreach (string name in new[] { "Hips", "Spine", "Head" })
        {
            bone = Make(name, 0, 0, bone).transform;
            // This overrides Make's position so each bone sits 0.5 above its parent: Hips at y
            // 0.5, Spine at 1.0, Head at 1.5.
            bone.localPosition = 0.5f * Vector3.up;
            bone.gameObject.AddComponent<Rigidbody>();
            bone.gameObject.AddComponent<BoxCollider>();
        }
        // The walker leaves the scene; crowd still refers to its NewCityCrowd, which each
        // respawner below gets as a template.
        Host.Prefab(walker);
        // Three respawners at x 5, -5 and 45 share that one template.
        foreach (float x in new[] { 5f, -5f, 45f }) Make("CrowdRespawner", x, 5).AddComponent<CrowdRespawner>().possibleCrowdList.Add(crowd);

        Make("Ads").AddComponent<Ads>();
        GameObject screen = Make("RTT");
        screen.AddComponent<RawImage>();
        RTTManager rtt = screen.AddComponent<RTTManager>();
        rtt.camera_A = Make("CameraA").AddComponent<Camera>();
        rtt.camera_B = Make("CameraB").AddComponent<Camera>();
        GameObject keeper = Make("Keeper");
        keeper.AddComponent<DontDestroyOnLoad>();
        keeper.AddComponent<SceneConnector>().previousLevel = 1;
    }

    public static void Menu()
    {
        // Sound adds a child sound_selectionChange with an AudioSource and returns the parent, so
        // the call can be chained.
        WeaponSelectionManager selection = Sound(Make("WeaponSelectionManager")).AddComponent<WeaponSelectionManager>();
        // Four weapons, one for each entry of ConfigParameters.listOfUnlockedWeapons.
        for (int i = 0; i < 4; i++) selection.weaponList.Add(Make("Weapon" + i));
        Make("WeaponManager").AddComponent<WeaponManager>();
        GameObject hud = Make("WeaponSelectionHud");
        hud.AddComponent<WeaponSelectionHud>();
        foreach (string name in new[] { "SpeedValue", "AccelValue", "ControlValue", "ResistanceValue", "ActualTotalCash", "ActualCarPrice" }) Board(name, hud.transform);
        foreach (string name in new[] { "BackButton", "LockedCar", "UnlockButton" }) Make(name, 0, -2, hud.transform);
        Sound(Make("DifficultySelectionManager")).AddComponent<DifficultySelectionManager>();
        Make("onload").AddComponent<onload>();
    }

    /// <summary>
    /// The constructor puts the object in the scene; the parent is set first, so the position set
    /// next is in world space.
    /// </summary>
    private static GameObject Make(string name, float x = 0, float z = 0, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, 0, z);
        return g;
    }

    private static MainCharacter Character(string name, float x, float z)
    {
        GameObject g = Make(name, x, z);
        g.AddComponent<BoxCollider>();
        return g.AddComponent<MainCharacter>();
    }

    /// <summary>
    /// SetText writes to the Text on the same object, so each board carries both.
    /// </summary>
    private static void Board(string name, Transform parent)
    {
        GameObject g = Make(name, 0, 0, parent);
        g.AddComponent<Text>();
        g.AddComponent<CartoonScoreBoard2D>();
    }

    private static GameObject Sound(GameObject g)
    {
        Make("sound_selectionChange", 0, 0, g.transform).AddComponent<AudioSource>();
        return g;
    }
}
