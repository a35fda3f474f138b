using System;
using System.Collections.Generic;
using System.IO;
using Market;
using UnityEngine;
using Xunit;

// A run, from the menu into SceneIngame and on to game over, played with the host's commands
public class RunTests
{
    private static Play StartRun(float seconds = 0.1f)
    {
        Play play = new Play();
        // The first play opens the tutorial, and skip returns to the menu. Only the second play
        // reaches the table selection.
        play.Run("tap GuiMainMenu(Clone)/btn_play", "tap btn_skip", "wait 0.1", "tap GuiMainMenu(Clone)/btn_play", "tap btn_next",
            "tap GuiTableSelection(Clone)/btn_play");
        Assert.Equal("SceneIngame", Application.loadedLevelName);
        Host.Wait(seconds);
        return play;
    }

    private static Skater Skater
    {
        get { return Game.Instance.getSkater().GetComponent<Skater>(); }
    }

    // one of the game's own prefabs, placed ahead of the skater
    private static void Ahead(Func<PrefabsList, GameObject> prefab, float z, float y = 0)
    {
        Vector3 position = Skater.transform.position;
        // Keeps the skater's x, sets y to the given height and puts z that far ahead.
        UnityEngine.Object.Instantiate(prefab(Game.Instance.getPrefabs()), new Vector3(position.x, y, position.z + z), Quaternion.identity);
    }

    private static void Crash(Play play)
    {
        // No jump is input, so the obstacle ends the run. Three seconds lets the continue offer
        // appear.
        Ahead(p => p.getObstacleToJump(), 4);
        play.Run("wait 3");
    }

    [Fact]
    public void TheRunCountsDownAndTheSkaterGoesFasterWithDistance()
    {
        Play play = StartRun();
        // Still counting down a tenth of a second in, gone by six seconds.
        Assert.True(GameObject.Find("_countdown").activeSelf);
        float start = Skater.GetComponent<Rigidbody>().velocity.z;
        play.Run("wait 6");
        Assert.Null(GameObject.Find("_countdown"));
        Assert.True(Skater.GetComponent<Rigidbody>().velocity.z > start + 0.5f);
        Assert.Equal(Game.Instance.getScore().ToString(), Play.Text("TextScore"));
        // The distance is z rounded with n0, so 123.6 shows as "124 m".
        Assert.Equal(Skater.transform.position.z.ToString("n0") + " m", Play.Text("TextDistance"));
    }

    [Fact]
    public void TiltAndTheDirectionButtonsSteer()
    {
        Play play = StartRun();
        // The direction buttons are hidden until the input-buttons option is switched on from the
        // pause menu.
        Assert.DoesNotContain("btn_left", play.Screen());
        play.Run("tilt right 3");
        float x = Skater.transform.position.x;
        Assert.True(x > 1);

        play.Run("tap btn_pause", "tap btn_inputButtons", "tap GuiOptions(Clone)/btn_back", "hold btn_left 1.5");
        Assert.True(Skater.transform.position.x < x - 1);

        // back to straight, the turn stops at zero and does not swing the other way
        for (int i = 0; i < 60; i++)
        {
            Host.Frame();
            Assert.True(Builder.Get<float>(Skater, "dtTurnSkater") <= 0);
        }
    }

    [Fact]
    public void JumpDuckTrickAndGrind()
    {
        Play play = StartRun(2);
        // a trick can still start a quarter of a second into the jump
        play.Run("hold btn_up 0.05", "wait 0.25", "swipe up");
        Assert.True(Skater.isJump());
        Assert.True(Skater.isPlayTrick());
        // The trick's coins show at once but reach the game total only after landing.
        Assert.Equal("10", Play.Text("CoinsTricksText"));
        play.Run("wait 0.3");
        Assert.True(Skater.transform.position.y > 1);
        play.Run("wait 2");
        Assert.Equal(10, Game.Instance.getCoinsCountTricks());

        play.Run("hold btn_down 0.1");
        Assert.True(Skater.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName("crouch"));
        Assert.True(Builder.Get<bool>(Skater, "_crouch"));
        // the crouch clip's end calls CrouchEnd, so the skater ducks again
        play.Run("wait 0.5");
        Assert.False(Builder.Get<bool>(Skater, "_crouch"));
        play.Run("hold btn_down 0.1");
        Assert.True(Builder.Get<bool>(Skater, "_crouch"));

        Ahead(p => p.getGrind(), 5);
        play.Run("wait 0.6");
        Assert.True(Skater.getFisty());
        // Reaching the grind shows the balance meter.
        Assert.True(GameObject.Find("MeterBalance").activeSelf);
    }

    [Fact]
    public void TrickCoinsCountOnLandingAndACombinationMultipliesThem()
    {
        Play play = StartRun(2);
        Ahead(p => p.getGrind(), 14);
        play.Run("hold btn_up 0.05", "swipe up", "wait 1.3");
        Assert.True(Skater.getFisty());
        // A trick followed by a grind doubles the trick coins.
        Assert.Equal(2, Skater.getComboMultiplicador());
        Assert.Contains(" X 2", Play.Text("CoinsTricksText"));

        play.Run("wait 0.3");
        int coins = Skater.getCoinsTrick();
        play.Run("hold btn_up 0.05", "wait 2");
        Assert.True(coins > 10);
        // Coins may rise by one before landing, so 13 coins gives 26 to 28.
        Assert.InRange(Game.Instance.getCoinsCountTricks(), coins * 2, (coins + 1) * 2);
    }

    [Fact]
    public void StreetsAndObjectsAreSpawnedAheadAndClearedBehind()
    {
        Play play = StartRun(3);
        // Keeps obstacles from ending the run during the long wait.
        Skater.setInmortal(true);
        play.Run("wait 13");
        foreach (string container in new[] { "Streets", "Obstacles", "Coins", "PowerUps" })
        {
            float farthest = 0;
            foreach (Transform t in GameObject.Find(container).transform)
                farthest = Math.Max(farthest, t.position.z);
            Assert.True(farthest > Skater.transform.position.z + 10, container);
        }
        // a street repeats the one before it less often than chance, a third with three streets
        SortedDictionary<float, string> streets = new SortedDictionary<float, string>();
        // Keyed by z, so a street seen in several samples counts once and the values come out in
        // track order.
        for (int i = 0; i < 30; i++)
        {
            play.Run("wait 1");
            foreach (Transform t in GameObject.Find("Streets").transform)
                streets[t.position.z] = t.name;
        }
        List<string> names = new List<string>(streets.Values);
        int repeats = 0;
        for (int i = 1; i < names.Count; i++)
        {
            if (names[i] == names[i - 1])
                repeats++;
        }
        // With 15 streets, 15 / 3 = 5, so at most 4 repeats pass.
        Assert.True(names.Count > 10 && repeats < names.Count / 3, string.Join(" ", names));
        float z = Skater.transform.position.z;
        Assert.True(z > 500);
        // Power-ups are not checked for removal.
        foreach (string container in new[] { "Streets", "Obstacles", "Coins" })
        {
            foreach (Transform t in GameObject.Find(container).transform)
                Assert.True(t.position.z > z - 310, container);
        }
    }

    [Fact]
    public void CoinsPowerUpsAndKeysAreTakenAndShownOnTheHud()
    {
        Play play = StartRun(3);
        Ahead(p => p.getCoin(), 5, 1);
        play.Run("wait 1");
        Assert.Equal(1, Game.Instance.getCoinsCount());
        Assert.Equal("1", Play.Text("TextCoins"));

        Ahead(p => p.getMultiplicador(), 5, 1);
        Ahead(p => p.getCoin(), 15, 1);
        play.Run("wait 2");
        Assert.Equal(2, Game.Instance.getMultiplier());
        Assert.Equal("2", Play.Text("TextMultiplier"));
        // The second coin counts double under the multiplier: 1 + 2 = 3.
        Assert.Equal(3, Game.Instance.getCoinsCount());

        Ahead(p => p.getIman(), 5, 1);
        Ahead(p => p.getKey(), 15, 1);
        play.Run("wait 2");
        Assert.True(Game.Instance.getIman());
        Assert.NotNull(GameObject.Find("_iman"));
        // Keys go to the store, not to the run's coins.
        Assert.Equal(1, Store.Instance.getKeysQuantity());
        Assert.Equal("1", Play.Text("text_keys"));
    }

    [Fact]
    public void TheMultiplierAndTheMagnetGrowWithTheirUpgrades()
    {
        Play play = new Play();
        Store.Instance.GiveCoins(4000);
        // 4000 coins pays for two magnet upgrades and one multiplier upgrade.
        play.Run("tap GuiMainMenu(Clone)/btn_store", "tap btn_buyIman", "tap btn_buyIman", "tap btn_buyMultiplicador", "tap GuiStore(Clone)/btn_back");
        play.Run("tap GuiMainMenu(Clone)/btn_play", "tap btn_skip", "wait 0.1", "tap GuiMainMenu(Clone)/btn_play", "tap btn_next",
            "tap GuiTableSelection(Clone)/btn_play", "wait 3");
        Assert.Equal(2, Game.Instance.getMultiplier());
        Ahead(p => p.getIman(), 5, 1);
        play.Run("wait 1");
        // About 13 to 14 seconds of magnet left one second after it is placed.
        Assert.InRange(Game.Instance.getImanTimer(), 13, 14);

        // a retry after game over keeps the same magnet time
        Crash(play);
        // No declines the continue, and retry starts a new run.
        play.Run("tap btn_no", "tap btn_retry", "wait 3");
        Ahead(p => p.getIman(), 5, 1);
        play.Run("wait 1");
        Assert.InRange(Game.Instance.getImanTimer(), 13, 14);
    }

    [Fact]
    public void TheCameraButtonChangesTheCamera()
    {
        Play play = StartRun();
        play.Run("tap btn_camara");
        Assert.Equal(0, Configuration.Instance.getCamara());
        Assert.Equal(0, Play.Find<CameraController>("Main Camera")._indiceCamara);
    }

    [Fact]
    public void PauseOpensTheOptionsAndGoesBackOrToTheMenu()
    {
        Play play = StartRun(3);
        play.Run("tap btn_pause");
        // Pausing stops time, and going back restores it.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("btn_menu", play.Screen());
        play.Run("tap GuiOptions(Clone)/btn_back");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("btn_pause", play.Screen());

        Ahead(p => p.getCoin(), 5, 1);
        play.Run("wait 1", "escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("scene: SceneSkateparkMenu", play.Run("tap btn_menu"));
        // Going to the menu keeps the coin taken during the run.
        Assert.Equal(1, Store.Instance.Coins);
    }

    [Fact]
    public void ACrashIsContinuedWithKeysAtAGrowingCostThenTheRunIsOver()
    {
        Play play = StartRun(3);
        for (int i = 0; i < 3; i++)
            Store.Instance.AddKey();
        Ahead(p => p.getCoin(), 5, 1);
        Crash(play);
        Assert.Equal("1", Play.Text("GuiContinue(Clone)/text_coins"));
        // The continue offer counts down from 9.
        Assert.Equal("9", Play.Text("_countdown/_text"));
        play.Run("tap btn_yes", "wait 3");
        Assert.Equal(2, Store.Instance.getKeysQuantity());
        Assert.Contains("btn_pause", play.Screen());

        Crash(play);
        Assert.Equal("2", Play.Text("GuiContinue(Clone)/text_coins"));
        play.Run("tap btn_yes", "wait 3");
        Assert.Equal(0, Store.Instance.getKeysQuantity());

        // too few keys: the pack offer, whose packs the billing refuses
        Crash(play);
        play.Run("tap btn_yes");
        Assert.Contains("btn_packOne", play.Screen());
        play.Run("tap btn_packOne", "tap GuiPacks(Clone)/btn_back");
        Assert.Equal(0, Store.Instance.getKeysQuantity());
        // The refused purchase leaves the keys at zero and returns to the continue offer.
        Assert.Contains("btn_yes", play.Screen());

        int score = Game.Instance.getScore();
        StringWriter printed = new StringWriter();
        TextWriter console = Console.Out;
        // Captures the console so the failed score submission can be checked. Ten seconds outlasts
        // the countdown from 9 into game over.
        Console.SetOut(printed);
        play.Run("wait 10");
        Console.SetOut(console);
        Assert.Contains("score " + score + " not sent", printed.ToString());
        Assert.Equal(score.ToString("n0"), Play.Text("text_score"));
        Assert.Equal(score.ToString("n0"), Play.Text("text_bestscore"));
        Assert.Equal("1", Play.Text("GuiGameOver(Clone)/text_coins"));
        Assert.Equal(1, Store.Instance.Coins);
        // In a fresh folder this run's score is also the best.
        Assert.Equal(score, Configuration.Instance.getBestScore());

        play.Run("tap btn_retry", "wait 0.1");
        // Retry puts the skater back at the start.
        Assert.True(Skater.transform.position.z < 2);
        play.Run("wait 2");
        Crash(play);
        play.Run("tap btn_no");
        // The shorter second run leaves the best score unchanged.
        Assert.Equal(score, Configuration.Instance.getBestScore());
        Assert.Contains("scene: SceneSkateparkMenu", play.Run("tap btn_menu"));
    }

    [Fact]
    public void AKeyPackBoughtOnTheOfferPaysTheContinue()
    {
        Play play = StartRun(3);
        Crash(play);
        play.Run("tap btn_yes");
        // Only the next purchase succeeds. The pack also marks removeads as bought.
        OnePF.OpenIAB.SucceedNextPurchase();
        play.Run("tap btn_packOne", "wait 1");
        Assert.Equal(24, Store.Instance.getKeysQuantity());
        Assert.True(Store.Instance.FindTicket("removeads").IsBought());
        Assert.Contains("btn_pause", play.Screen());
    }

    [Fact]
    public void TheTutorialGoesStepByStepToItsEnd()
    {
        Play play = new Play();
        play.Run("tap GuiMainMenu(Clone)/btn_play", "wait 7");
        Assert.Equal("Tutorial_text_2", Play.Text("GuiHudTutorial(Clone)/_text"));
        // The tutorial waits for input with time slowed to 0.0001 rather than stopped.
        Assert.Equal(0.0001f, Time.timeScale);
        play.Run("tilt right 2", "wait 4");
        Assert.Equal("Tutorial_text_3", Play.Text("GuiHudTutorial(Clone)/_text"));
        play.Run("hold btn_up 0.05", "wait 4");
        Assert.Equal("Tutorial_text_4", Play.Text("GuiHudTutorial(Clone)/_text"));
        play.Run("hold btn_down 0.05", "tilt left 3", "wait 20");
        Assert.True(int.Parse(Play.Text("_textCoins")) > 10);
        Assert.Equal("Tutorial_text_5", Play.Text("GuiHudTutorial(Clone)/_text"));
        play.Run("tap btn_pause", "wait 12");
        Assert.Equal("Tutorial_text_6", Play.Text("GuiHudTutorial(Clone)/_text"));
        play.Run("tap btn_camara", "wait 7");
        Assert.Equal("Tutorial_text_7", Play.Text("GuiHudTutorial(Clone)/_text"));
        play.Run("hold btn_up 0.05", "wait 2");
        Assert.Equal("Tutorial_text_8", Play.Text("GuiHudTutorial(Clone)/_text"));
        play.Run("tilt right 0.1", "wait 9");
        Assert.Equal("Tutorial_text_9", Play.Text("GuiHudTutorial(Clone)/_text"));
        play.Run("hold btn_up 0.05", "wait 1");
        Assert.Equal("Tutorial_text_10", Play.Text("GuiHudTutorial(Clone)/_text"));
        play.Run("wait 2", "hold btn_up 0.05", "tap arrow_up");
        Assert.Contains("CoinsTricksText: 10", play.Screen());
        // At its end the tutorial returns to the menu and records that it was shown.
        Assert.Contains("scene: SceneSkateparkMenu", play.Run("wait 20"));
        Assert.True(Configuration.Instance.getTutorialShowed());
    }

    [Fact]
    public void TheTutorialCanBeSkipped()
    {
        Play play = new Play();
        play.Run("tap GuiMainMenu(Clone)/btn_play", "wait 1");
        Assert.Contains("scene: SceneSkateparkMenu", play.Run("tap btn_skip"));
        // Skipping restores normal time.
        Assert.Equal(1f, Time.timeScale);
    }
}
