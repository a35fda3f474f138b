// The host's scenes, as the game's Unity scenes held them: the objects the scripts find by name,
// with their components and the values an inspector would hold.
using Market;
using UnityEngine;

/// <summary>
/// Registers a builder for each scene and makes the objects and inspector values the scripts expect
/// to find.
/// </summary>
public static class Scenes
{
    public const string Loading = "SceneLoading";

    // Main's Reset switch, a start option
    public static bool ResetGame;

    public static void Register()
    {
        // Each builder runs when its scene loads; Host.Start loads the Loading scene first.
        EngineHost.Scenes[Loading] = BuildLoading;
        EngineHost.Scenes["SceneSkateparkMenu"] = BuildMenu;
        EngineHost.Scenes["SceneIngame"] = BuildIngame;
        EngineHost.Scenes["SceneTutorial"] = BuildTutorial;
    }

    private static GameObject Gui(string name)
    {
        // Scenes get their GUIs from the PrefabsList, so Prefabs.Register must have run before any
        // scene builds.
        return Prefabs.PrefabsListAsset.GetComponent<PrefabsList>().getGui(name);
    }

    private static void Cameras(bool follow)
    {
        GameObject rig = new GameObject("Cameras");
        rig.AddComponent<Animator>();
        // The main camera hangs 3 up and 6 behind the rig.
        GameObject main = Builder.Child("Main Camera", rig.transform, new Vector3(0, 3, -6));
        main.AddComponent<Camera>();
        if (follow)
        {
            CameraController controller = main.AddComponent<CameraController>();
            Builder.Set(controller, "_camaras", new cCamara[]
            {
                Preset(2.5f, 5f, 10f, false, false), Preset(4f, 7f, 20f, true, false),
                Preset(3f, 6f, 15f, false, true), Preset(3.5f, 6.5f, 15f, false, false)
            });
        }
        // Host finds the tap camera by this exact name.
        GameObject gui = new GameObject("Gui Camera");
        gui.transform.position = Builder.GuiCameraPosition;
        gui.AddComponent<Camera>().isOrthoGraphic = true;
        FitViewport fit = gui.AddComponent<FitViewport>();
        // The GUI view is fitted to a 16:9 aspect, scaling and cropping to fill the screen.
        Builder.Set(fit, "virtualAspectRatio", 16f / 9f);
        Builder.Set(fit, "scaleMode", ScaleMode.ScaleAndCrop);
    }

    private static cCamara Preset(float height, float behind, float angle, bool fixedPosition, bool turns)
    {
        return new cCamara { Altura = height, DesplazamientoZ = behind, AnguloX = angle, PosisionFija = fixedPosition, Gira = turns };
    }

    private static void BuildLoading()
    {
        GameObject main = new GameObject("Main");
        // Main's Reset is read from ResetGame when this scene builds, not when the option is
        // parsed.
        Builder.Set(main.AddComponent<Main>(), "Reset", ResetGame);
        Store(main.AddComponent<Store>());
        Builder.Child("LeaderBoard", main.transform, Vector3.zero).AddComponent<LeaderBoard>();
        Cameras(false);
        Builder.Add<ResourcesLoader>(new GameObject("ResourcesLoader"), false);
    }

    // the store's currencies, items and prices, as its inspector held them
    private static void Store(Store store)
    {
        string[] iap = { "removeads", "unlockall", "keypack1", "keypack2", "keypack3", "keypack4", "coins1", "coins2", "coins3", "coins4" };
        Ticket[] items = new Ticket[iap.Length + 1];
        // Item 0, the key, has no IAP id. Each item after it uses its IAP id for the id, the IAP
        // id and the title.
        items[0] = new Ticket("key", "", "Key", "A key to continue a run", 0);
        for (int i = 0; i < iap.Length; i++)
            items[i + 1] = new Ticket(iap[i], iap[i], iap[i], "", 0);

        // Seven skater tickets: skaterBlocked is not for sale.
        TicketSkater[] skaters = new TicketSkater[7];
        for (int i = 0; i < skaters.Length; i++)
        {
            skaters[i] = new TicketSkater((eSkaterType)i);
            // Prices go up by 5000 per skater: skater0 is free and owned, and skater6 costs 30000.
            Builder.Set(skaters[i], "m_price", i * 5000);
            skaters[i].Quantity = i == 0 ? 1 : 0;
        }
        TicketSkateboard[] skateboards = new TicketSkateboard[25];
        for (int i = 0; i < skateboards.Length; i++)
        {
            eSkateboardType type = (eSkateboardType)i;
            skateboards[i] = new TicketSkateboard(type);
            // Boards cost 1000 per index up to 18000 for skateboardBlocked; every hoverboard costs
            // 20000. Board 0 is owned.
            Builder.Set(skateboards[i], "m_price", type >= eSkateboardType.Hoverboard0 ? 20000 : i * 1000);
            skateboards[i].Quantity = i == 0 ? 1 : 0;
        }
        TicketPowerUpUpgrade[] powerUps = { new TicketPowerUpUpgrade("iman"), new TicketPowerUpUpgrade("multiplicador") };
        foreach (TicketPowerUpUpgrade upgrade in powerUps)
        {
            // Five upgrade levels, each price double the last, from 1000 to 16000.
            Builder.Set(upgrade, "m_price", new int[] { 1000, 2000, 4000, 8000, 16000 });
            upgrade.Quantity = 0;
        }

        Builder.Set(store, "m_currencies", new Currency[] { new Currency("coin", 0, "Coins") });
        Builder.Set(store, "m_items", items);
        Builder.Set(store, "m_skaters", skaters);
        Builder.Set(store, "m_skateboards", skateboards);
        Builder.Set(store, "m_powerUps", powerUps);
        Builder.Set(store, "m_filePath", "store.json");
        Builder.Set(store, "m_key", "StreetSkater3D2");
        Builder.Set(store, "m_androidKey", "");
        Builder.Set(store, "m_iosKey", "");
    }

    // the camera rig pans between the menu's screens, which all stand at once
    private static void BuildMenu()
    {
        Cameras(false);
        new GameObject("MainMenuLoader").AddComponent<MainMenuLoader>();
        new GameObject("SkaterSelectionLoader").AddComponent<SkaterSelectionLoader>();
        new GameObject("TableSelectionLoader").AddComponent<TableSelectionLoader>();
        new GameObject("StoreLoader").AddComponent<StoreLoader>();
        // Instantiate names its copy "GuiOptions(Clone)", so the copy is renamed to the name the
        // scripts look for.
        Object.Instantiate(Gui("GuiOptions")).name = "GuiOptions";
    }

    private static void BuildIngame()
    {
        Game game = new GameObject("Game").AddComponent<Game>();
        // 6.25 is the width of the bar obstacle in Prefabs, and the tutorial uses the same width.
        game.StreetWidth = 6.25f;
        Builder.Set(game, "_imanMaxTime", 10f);
        Builder.Set(game, "_imanLevelIncrement", 2f);
        Builder.Set(game, "_multiplierLevelIncrement", 1);
        Builder.Fill(game, false);
        // The three spawners are read from the game after Fill, so Fill has to have created them.
        ObjectSpawner objects = Builder.Get<ObjectSpawner>(game, "_objectSpawner");
        Builder.Set(objects, "_distance", 100);
        Builder.Set(objects, "_maxObjects", 4);
        CoinSpawner coins = Builder.Get<CoinSpawner>(game, "_coinSpawner");
        Builder.Set(coins, "_distance", 40);
        Builder.Set(coins, "_maxCoins", 8);
        PowerUpsSpawner powerUps = Builder.Get<PowerUpsSpawner>(game, "_powerUpsSpawner");
        // Power-ups come every 150 units and keys every 450, against 100 for obstacles and 40 for
        // coins.
        Builder.Set(powerUps, "_distance", 150);
        Builder.Set(powerUps, "_distanceToKey", 450);
        Cameras(true);
    }

    private static void BuildTutorial()
    {
        Cameras(true);
        Builder.Add<SoundManager>(new GameObject("SoundManager"), false);
        new GameObject("Tutorial").AddComponent<Tutorial>().StreetWidth = 6.25f;
        new GameObject("StreetSpawnerTutorial").AddComponent<StreetSpawnerTutorial>();
    }
}
