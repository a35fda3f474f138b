// The host's prefabs and resources, as the game's project held them: blank placeholders carrying the
// game's scripts, with the names, tags and values that the scripts look for.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds every prefab and resource the game asks for by name and stores them in EngineHost.Assets;
/// one GameObject is often placed in several lists.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Set by Register before Guis runs; Guis and Scenes.Gui both read it, so Register must come
    /// first.
    /// </summary>
    public static GameObject PrefabsListAsset;

    public static void Register()
    {
        // It stays on for every object made below and is turned off only on the last line.
        EngineHost.BuildingAssets = true;
        GameObject prefabsList = new GameObject("PrefabsList");
        PrefabsListAsset = prefabsList;
        PrefabsList list = prefabsList.AddComponent<PrefabsList>();

        // The same three streets fill PrefabsList's Street field and the LoadStreets loader.
        GameObject[] streets = { Street("Street0"), Street("Street1"), Street("Street2") };
        GameObject rail = Rail();
        GameObject ramp = Ramp();
        // The hydrant is both one of the ordinary obstacles and the tutorial's jump target: the
        // same instance is used in both places.
        GameObject jump = Obstacle("Hydrant", 0, 0, 1.5f, 1);
        // The bar is 6.25 wide, the StreetWidth that Scenes gives the game and the tutorial. It
        // spans 1.9 to 2.3 in height, so it hangs across the whole street.
        GameObject duck = Obstacle("Bar", 0, 1.9f, 6.25f, 0.4f);
        // Ordinary obstacles sit in lanes x = -2, 0 and 2. The 4-wide barriers at x = -1 and 1
        // cover -3..1 and -1..3.
        GameObject[] obstacles = { Obstacle("Bench", -2, 0, 1.5f, 1), jump, Obstacle("Trash", 2, 0, 1.5f, 1) };
        GameObject[] hard = { Obstacle("Barrier Left", -1, 0, 4, 1), Obstacle("Barrier Right", 1, 0, 4, 1) };
        // The one interactive array also fills ObstaclesInteractiveHard.
        GameObject[] interactive = { Vehicle<CarBarricadeController>("CarBarricade", 2) };
        GameObject[] cars = { Vehicle<CarController>("Car0", 0), Vehicle<CarController>("Car1", 0) };
        // SkaterCollision treats a touch with a "Car" tag as a crash, as it does with untagged
        // obstacle bodies.
        foreach (GameObject car in cars)
            car.tag = "Car";
        // One skater for each of the eight eSkaterType values, skaterBlocked included.
        GameObject[] skaters = new GameObject[8];
        for (int i = 0; i < skaters.Length; i++)
            skaters[i] = Skater((eSkaterType)i);
        // One board and one material, named Board0 to Board24, for each of the 25 eSkateboardType
        // values.
        GameObject[] skateboards = new GameObject[25];
        Material[] boardMaterials = new Material[25];
        for (int i = 0; i < skateboards.Length; i++)
        {
            skateboards[i] = Skateboard((eSkateboardType)i);
            boardMaterials[i] = new Material { name = "Board" + i };
        }
        GameObject coin = Pickup<CoinController>("Coin");
        // This is everything the LoadObjects loader holds: obstacles, barriers, the car barricade,
        // rail, ramp, bar and coin.
        List<GameObject> objects = new List<GameObject>(obstacles);
        objects.AddRange(hard);
        objects.AddRange(interactive);
        objects.AddRange(new GameObject[] { rail, ramp, duck, coin });

        Builder.Set(list, "Street", streets);
        Builder.Set(list, "StreetIntersection", new GameObject[] { Street("StreetIntersection0") });
        Builder.Set(list, "Skater", skaters);
        // The tutorial gets its own skater0 instance, which carries AnimationEventsTutorial
        // instead of AnimationEvents.
        Builder.Set(list, "SkaterTutorial", Skater(eSkaterType.skater0, true));
        Builder.Set(list, "Skateboards", skateboards);
        Builder.Set(list, "Obstacles", obstacles);
        Builder.Set(list, "ObstaclesHard", hard);
        Builder.Set(list, "ObstaclesInteractive", interactive);
        Builder.Set(list, "ObstaclesInteractiveHard", interactive);
        Builder.Set(list, "ObstaclesSkatepark", new GameObject[] { ramp, rail });
        Builder.Set(list, "Cars", cars);
        Builder.Set(list, "Coin", coin);
        Builder.Set(list, "Iman", Pickup<PowerUpController>("Iman"));
        Builder.Set(list, "Multiplicador", Pickup<PowerUpController>("Multiplicador"));
        Builder.Set(list, "Key", Pickup<PowerUpController>("Key"));
        Builder.Set(list, "ObstacleToJump", jump);
        Builder.Set(list, "ObstacleToDuck", duck);
        Builder.Set(list, "ObstacleToFisty", rail);
        Builder.Set(list, "ObstacleToJumpTrick", ramp);
        Builder.Set(list, "ObstaclesTutorial", obstacles);
        Builder.Set(list, "BoardMaterials", boardMaterials);
        // Guis runs only after PrefabsListAsset is set, since GuiContinue reads it.
        GameObject[] guis = Guis();
        Builder.Set(list, "Gui", guis);

        EngineHost.Assets["PrefabsList"] = prefabsList;
        EngineHost.Assets["LoadGuis"] = Loader("LoadGuis", guis);
        EngineHost.Assets["LoadStreets"] = Loader("LoadStreets", streets);
        EngineHost.Assets["LoadObjects"] = Loader("LoadObjects", objects.ToArray());
        EngineHost.Assets["LoadSkaters"] = Loader("LoadSkaters", skaters);

        AudioClip[] music = new AudioClip[4];
        string[] names = { "Music/1", "Music/5", "Music/6", "Music/8" };
        // Each clip is stored under its path and also kept in order for MusicManager's
        // IngameMusic.
        for (int i = 0; i < names.Length; i++)
            EngineHost.Assets[names[i]] = music[i] = new AudioClip { name = names[i] };
        GameObject musicManager = new GameObject("MusicManager");
        musicManager.AddComponent<AudioSource>();
        MusicManager manager = musicManager.AddComponent<MusicManager>();
        Builder.Set(manager, "IngameMusic", music);
        Builder.Fill(manager, false);
        EngineHost.Assets["MusicManager"] = musicManager;
        EngineHost.BuildingAssets = false;
    }

    private static GameObject Loader(string name, GameObject[] prefabs)
    {
        GameObject go = new GameObject(name);
        // A loader is just a PrefabsLoader holding one prefab list.
        Builder.Set(go.AddComponent<PrefabsLoader>(), "List", prefabs);
        return go;
    }

    private static GameObject Street(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<MeshRenderer>();
        // Every street carries a child named Limit, 60 units along z.
        Builder.Child("Limit", go.transform, new Vector3(0, 0, 60));
        return go;
    }

    // spawners place obstacles at x = 0: each one's body stands in its own lanes; the bar to duck under
    // hangs above a standing skater, as the animator that lowers a ducking one moves nothing here
    private static GameObject Obstacle(string name, float x, float y, float width, float height)
    {
        // The box's centre sits at half its height, so its bottom rests on the body's y. Body and
        // box stay untagged, and SkaterCollision counts an untagged touch as a crash. For example,
        // Bench's box spans x -2.75..-1.25 and y 0..1.
        GameObject go = new GameObject(name);
        GameObject body = Builder.Child("Body", go.transform, new Vector3(x, y, 0));
        body.AddComponent<MeshRenderer>();
        // The last flag is false for bodies, rails, ramps and vehicles, and true only for pickups
        // and the skater's collider.
        Builder.Box(body, new Vector3(0, height * 0.5f, 0), new Vector3(width, height, 1), false);
        return go;
    }

    private static GameObject Rail()
    {
        GameObject go = new GameObject("Rail");
        GameObject bar = Builder.Child("Bar", go.transform, new Vector3(0, 0.3f, 0));
        // The rail's bar is tagged Fisteable. Its 12-long box is centred at z = 6, so it runs from
        // z 0 to 12.
        bar.tag = "Fisteable";
        bar.AddComponent<MeshRenderer>();
        Builder.Box(bar, new Vector3(0, 0, 6), new Vector3(0.3f, 0.2f, 12), false);
        return go;
    }

    private static GameObject Ramp()
    {
        GameObject go = new GameObject("Ramp");
        go.tag = "Skatepark";
        go.AddComponent<MeshRenderer>();
        // The ramp's box spans x 1..3 and is 0.5 high.
        Builder.Box(go, new Vector3(2, 0.25f, 0), new Vector3(2, 0.5f, 4), false);
        return go;
    }

    private static GameObject Vehicle<T>(string name, float x) where T : Component
    {
        GameObject go = new GameObject(name);
        go.AddComponent<MeshRenderer>();
        // A vehicle's box is 1.5 tall with its centre at 0.75, so it stands on the ground. The
        // barricade is shifted to x = 2.
        go.AddComponent<Rigidbody>().mass = 1000;
        go.AddComponent<T>();
        Builder.Box(go, new Vector3(x, 0.75f, 0), new Vector3(1.8f, 1.5f, 4), false);
        return go;
    }

    private static GameObject Pickup<T>(string tag) where T : Component
    {
        GameObject go = new GameObject(tag);
        // The name and the tag are the same string, and SkaterCollision switches on that tag.
        go.tag = tag;
        go.AddComponent<MeshRenderer>();
        go.AddComponent<T>();
        Builder.Box(go, Vector3.zero, Vector3.one, true);
        return go;
    }

    private static GameObject Skateboard(eSkateboardType type)
    {
        GameObject go = new GameObject("Skateboard" + (int)type);
        go.AddComponent<MeshRenderer>();
        Skateboard board = go.AddComponent<Skateboard>();
        board._skateboardType = type;
        // Values from Hoverboard0 (index 19) on are hoverboards; skateboardBlocked (18) still
        // counts as a skateboard.
        board._boardType = type >= eSkateboardType.Hoverboard0 ? eBoardType.hoverboard : eBoardType.skateboard;
        return go;
    }

    /// <summary>
    /// Indexed by eSkaterType, one pair for each of the eight skaters.
    /// </summary>
    private static readonly string[][] s_skaterNames =
    {
        new[] { "Danny", "Rookie" }, new[] { "Big", "Tony" }, new[] { "Lisa", "Flip" }, new[] { "Timmy", "Kid" },
        new[] { "Rob", "Pro" }, new[] { "Nina", "Style" }, new[] { "Marty", "McFly" }, new[] { "???", "Locked" }
    };

    // the tuning an inspector would hold: speed, technique, hang time and balance differ a little
    private static GameObject Skater(eSkaterType type, bool tutorial = false)
    {
        int i = (int)type;
        GameObject go = new GameObject("Skater" + i);
        Skater skater = go.AddComponent<Skater>();
        go.AddComponent<Rigidbody>().mass = 70;
        skater._nombre = s_skaterNames[i][0];
        skater._nombre2 = s_skaterNames[i][1];
        skater._skaterType = type;
        // Only skater6 rides a hoverboard.
        skater._boardType = type == eSkaterType.skater6 ? eBoardType.hoverboard : eBoardType.skateboard;
        Builder.Set(skater, "_accelerationX", 40f);
        // Speed varies with i % 4: skater5 gets a minimum of 11 and a maximum of 31.
        Builder.Set(skater, "_minVeloxityZ", 10f + i % 4);
        Builder.Set(skater, "_maxVeloxityZ", 30f + i % 4);
        Builder.Set(skater, "_maxVeloxityY", 8f);
        Builder.Set(skater, "_maxPositionY", 3f);
        Builder.Set(skater, "_maxWheelAngle", 30f);
        Builder.Set(skater, "_AirVelocityX", 3f);
        Builder.Set(skater, "_SkaterBalance", 0.01f);
        Builder.Set(skater, "_AccelerationAngunlar", 0.05f);
        Builder.Set(skater, "_TimeToArriveTrick", 0.8f);
        // The trick reward cycles 10, 15, 20. Each star rating is 1 to 5, shifted by one per stat:
        // skater0 gets 1, 2, 3, 4 and skater4 gets 5, 1, 2, 3.
        Builder.Set(skater, "_RecompensaTrick", 10f + 5 * (i % 3));
        Builder.Set(skater, "_speedStars", 1 + i % 5);
        Builder.Set(skater, "_TechniqueStars", 1 + (i + 1) % 5);
        Builder.Set(skater, "_HangtimeStars", 1 + (i + 2) % 5);
        Builder.Set(skater, "_BalanceStars", 1 + (i + 3) % 5);

        // the ragdoll's parts hang under its own object and fall only when it takes over
        GameObject ragdoll = Builder.Child("Ragdoll", go.transform, Vector3.zero);
        ragdoll.AddComponent<AnimatorToRagdoll>();
        foreach (string part in new[] { "_Head", "_Skate" })
        {
            // The head bone sits 1.7 up and the skate 0.1 up. Each bone is stored in the skater's
            // field of the same name.
            GameObject bone = Builder.Child(part, ragdoll.transform, new Vector3(0, part == "_Head" ? 1.7f : 0.1f, 0));
            bone.AddComponent<Rigidbody>().isKinematic = true;
            Builder.Set(skater, part, bone);
        }
        // The lines below read _collider, _Shadow and _animation, which are not set in this
        // method, so they depend on this Fill.
        Builder.Fill(skater, false);

        Transform collider = Builder.Get<Transform>(skater, "_collider");
        collider.tag = "Skater";
        // The collider is tagged "Skater", and its 1.6-tall box is centred 1 up, so it runs from
        // 0.2 to 1.8.
        Builder.Box(collider.gameObject, new Vector3(0, 1, 0), new Vector3(0.6f, 1.6f, 0.6f), true);
        Builder.Set(collider.gameObject.AddComponent<SkaterCollision>(), "_skater", skater);
        Builder.Add<ShadowTransparent>(Builder.Get<GameObject>(skater, "_Shadow"), false);
        Animator animator = Builder.Get<Animator>(skater, "_animation");
        animator.runtimeAnimatorController = SkaterAnimations();
        if (tutorial)
            Builder.Set(animator.gameObject.AddComponent<AnimationEventsTutorial>(), "_skateboard", skater);
        else
            Builder.Set(animator.gameObject.AddComponent<AnimationEvents>(), "_skater", skater);
        return go;
    }

    // the skater's clips: the crouch calls CrouchEnd at its end, the jumps that Skater plays JumpEnd
    private static RuntimeAnimatorController SkaterAnimations()
    {
        string[] states = { "crouch", "jump0", "jumpFisty", "jump1", "jump2", "jump3", "jump4" };
        RuntimeAnimatorController controller = new RuntimeAnimatorController();
        controller.animationClips = new AnimationClip[states.Length];
        for (int i = 0; i < states.Length; i++)
        {
            // The crouch ends at 0.5 s and each jump at 0.8 s.
            AnimationEvent end = new AnimationEvent { functionName = i == 0 ? "CrouchEnd" : "JumpEnd", time = i == 0 ? 0.5f : 0.8f };
            controller.animationClips[i] = new AnimationClip { name = states[i], events = new[] { end } };
        }
        return controller;
    }

    /// <summary>
    /// Each GUI stands at Builder.GuiPosition. The skip names are fields that Fill leaves out, such
    /// as _GuiTable or _guiContinue.
    /// </summary>
    private static GameObject Gui<T>(string name, out T gui, params string[] skip) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.position = Builder.GuiPosition;
        gui = go.AddComponent<T>();
        Builder.Fill(gui, true, skip);
        return go;
    }

    private static GameObject[] Guis()
    {
        GuiMainMenu mainMenu;
        GuiSkaterSelection skaterSelection;
        GuiTableSelection tableSelection;
        GuiStore store;
        GuiOptions options;
        GuiHud hud;
        GuiHudTutorial hudTutorial;
        GuiContinue guiContinue;
        GuiGameOver gameOver;
        PackOffer packs;
        List<GameObject> guis = new List<GameObject>();
        guis.Add(Gui("GuiMainMenu", out mainMenu));
        guis.Add(Gui("GuiSkaterSelection", out skaterSelection, "_GuiTable"));
        foreach (string stars in new[] { "_starsSpeed", "_starsTechnique", "_starsHangtime", "_starsBalance" })
            Builder.Add<StarsHandler>(Builder.Get<GameObject>(skaterSelection, stars), false);
        guis.Add(Gui("GuiTableSelection", out tableSelection));
        // the buy button and the price stand on the padlock of an item for sale
        Builder.Under(skaterSelection, "_candado", "btn_buy", "_valor");
        Builder.Under(tableSelection, "_candado", "btn_buy", "_valor");

        guis.Add(Gui("GuiStore", out store));
        foreach (string upgrade in new[] { "btn_buyIman", "btn_buyMultiplicador" })
        {
            GameObject button = Builder.Get<GameObject>(store, upgrade);
            // Each upgrade bar gets five Level children, one for each of the five prices that
            // Scenes sets on the power-up upgrades.
            UpgradeLevelBar bar = button.AddComponent<UpgradeLevelBar>();
            GameObject[] levels = new GameObject[5];
            for (int i = 0; i < levels.Length; i++)
                levels[i] = Builder.Child("Level" + (i + 1), button.transform, Vector3.zero);
            Builder.Set(bar, "_levels", levels);
            Builder.Fill(bar, false);
        }
        // Pack buttons go under _ContenedorPacks; the rest of the store's buttons go under _Store.
        Builder.Under(store, "_ContenedorPacks", "btn_backPacks", "btn_buykeyPackOne", "btn_buykeyPackTwo", "btn_buykeyPackThree", "btn_buykeyPackFour");
        Builder.Under(store, "_Store", "btn_buycoins1", "btn_buycoins2", "btn_buycoins3", "btn_buycoins4", "btn_buyIman",
            "btn_buyMultiplicador", "btn_buykey", "btn_buykeyPack", "btn_removeads", "btn_unlockall", "btn_full", "text_anypurchase");

        GameObject optionsObject = Gui("GuiOptions", out options);
        // the marks of the chosen language, English first, as ok_buttons and ok_gestures mark the input
        GameObject lenguage = Builder.Child("LenguageSelector", optionsObject.transform, Vector3.zero);
        Builder.Set(lenguage.AddComponent<ButtonLenguageSelector>(), "_buttons",
            new GameObject[] { Builder.Button("mark_English", lenguage.transform), Builder.Button("mark_Español", lenguage.transform) });
        guis.Add(optionsObject);

        GameObject hudObject = Gui("GuiHud", out hud);
        // The HUD carries the "GuiHud" tag as well as its name.
        hudObject.tag = "GuiHud";
        Builder.Add<LabelsHud>(hudObject, true);
        Builder.Add<IndicadorIman>(hudObject, true);
        Builder.Under(hud, "_directionButtons", "btn_left", "btn_right");
        Builder.Under(hud, "MeterBalance", "PointerBalance");
        guis.Add(hudObject);

        guis.Add(Gui("GuiHudTutorial", out hudTutorial));
        Builder.Get<GameObject>(hudTutorial, "_indicadorIcons").AddComponent<Animation>();
        Builder.Get<GameObject>(hudTutorial, "_indicadorTilt").AddComponent<Animation>();
        Builder.Under(hudTutorial, "_directionButtons", "btn_left", "btn_right");
        Builder.Under(hudTutorial, "MeterBalance", "PointerBalance");
        // All five tutorial indicators start inactive.
        foreach (string hidden in new[] { "_indicadorDrag", "_indicadorIcons", "_indicadorTilt", "_iman", "_icons" })
            Builder.Get<GameObject>(hudTutorial, hidden).SetActive(false);

        // GuiContinue is built by hand because its _prefabs field must hold the PrefabsList before
        // Fill runs.
        GameObject continueObject = new GameObject("GuiContinue");
        continueObject.transform.position = Builder.GuiPosition;
        guiContinue = continueObject.AddComponent<GuiContinue>();
        Builder.Set(guiContinue, "_prefabs", PrefabsListAsset.GetComponent<PrefabsList>());
        Builder.Fill(guiContinue, true);
        guis.Add(continueObject);

        guis.Add(Gui("GuiGameOver", out gameOver));
        Builder.Under(gameOver, "_buttons", "btn_retry", "btn_menu", "btn_leaderboard");
        // GuiPacks leaves its _guiContinue field for Fill to skip.
        guis.Add(Gui("GuiPacks", out packs, "_guiContinue"));
        return guis.ToArray();
    }
}
