using System;
using System.IO;
using Market;
using UnityEngine;
using Xunit;

// The screens before a run, played from the host's start with its commands
public class MenuTests
{
    /// <summary>
    /// Captures what the action writes to the console; finally puts the old writer back even if the
    /// action throws.
    /// </summary>
    private static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    [Fact]
    public void TheLoadingScreenCountsToAHundredThenTheMenuOpens()
    {
        new Play(false);
        ResourcesLoader loader = Play.Find<ResourcesLoader>("ResourcesLoader");
        TextMesh text = loader.GetComponentInChildren<TextMesh>();
        Material progressBar = Builder.Get<Material>(loader, "_progressBar");
        // The first frame shows 0 %.
        Host.Frame();
        Assert.Equal("0 %", text.text);
        Host.Wait(0.1f);
        // After 0.1 s the count stands at 60 %.
        Assert.Equal("60 %", text.text);
        Host.Wait(0.1f);
        // After another 0.1 s the count is at 100 % and the menu scene is loaded.
        Assert.Equal("SceneSkateparkMenu", Application.loadedLevelName);
        Assert.Equal("100 %", text.text);
        // At 100 % the bar's _Width is 1, compared to three decimal places.
        Assert.Equal(1f, progressBar.GetFloat("_Width"), 3);
        // One more frame lets the menu set its scene and start MusicManager.
        Host.Frame();
        Assert.Equal(eScene.mainmenu, Configuration.Instance.getScene());
        Assert.NotNull(GameObject.Find("MusicManager"));
    }

    [Fact]
    public void PlayGoesIntoTheTutorialTheFirstTimeAndToTheSkatersAfter()
    {
        Play play = new Play();
        // The first play opens the tutorial, and skipping it returns to the menu after 0.1 s.
        Assert.Contains("scene: SceneTutorial", play.Run("tap GuiMainMenu(Clone)/btn_play"));
        Assert.Contains("scene: SceneSkateparkMenu", play.Run("tap btn_skip", "wait 0.1"));
        // Now that the tutorial has been shown, play goes to skater selection.
        play.Run("tap GuiMainMenu(Clone)/btn_play");
        Assert.Equal("SceneSkateparkMenu", Application.loadedLevelName);
        Assert.Equal(eScene.skaterselection, Configuration.Instance.getScene());
    }

    [Fact]
    public void TheMainMenuButtonsDoTheirJobs()
    {
        Play play = new Play();
        // The sound button turns sound off, mutes the music and shows the noSound mark.
        play.Run("tap GuiMainMenu(Clone)/btn_sound");
        Assert.False(Configuration.Instance.getSound());
        Assert.Equal(0f, Play.Find<AudioSource>("MusicManager").volume);
        Assert.Contains("GuiMainMenu(Clone)/noSound", play.Screen());

        string printed = Printed(() => play.Run("tap btn_leaderboard", "tap btn_rate", "tap btn_share", "tap GuiMainMenu(Clone)/btn_full", "tap GuiMainMenu(Clone)/btn_removeads"));
        Assert.Contains("leaderboards: no player signed in", printed);
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.solvedex.streetskater2\n", printed.Replace("\r", ""));
        Assert.Contains("share: Hey! I'm playing Street Skater 3D 2", printed);
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.solvedex.streetskater2full", printed);
        // Nothing lets the billing through, so remove ads stays unbought.
        Assert.Contains("purchase of removeads not paid", printed);
        Assert.False(Store.Instance.FindTicket("removeads").IsBought());

        play.Run("tap btn_options");
        Assert.Equal(eScene.configuration, Configuration.Instance.getScene());
        play.Run("tap GuiOptions/btn_back", "tap GuiMainMenu(Clone)/btn_store");
        Assert.Equal(eScene.store, Configuration.Instance.getScene());
        // Escape on the main menu asks the host to quit.
        play.Run("tap GuiStore(Clone)/btn_back", "escape");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void OptionsSetInputSoundAndLanguage()
    {
        Play play = new Play();
        Assert.Contains("mark_English", play.Screen());
        // Button input, sound off and Spanish, all set from the options screen.
        play.Run("tap btn_options", "tap btn_inputButtons", "tap GuiOptions/btn_sound", "tap ok_Español");
        Assert.Equal(eInputMode.buttons, Configuration.Instance.getInputMode());
        Assert.False(Configuration.Instance.getSound());
        Assert.Equal("es", BxAds.GetInstance().GetApplicationLanguaje());
        Assert.Contains("mark_Español", play.Screen());
        Assert.DoesNotContain("mark_English", play.Screen());
        Assert.Contains("open url: https://sites.google.com/view/dravetra/privacy-policy", Printed(() => play.Run("tap btn_privacyPolicy")));
        // Gestures and English again, then back to the main menu.
        play.Run("tap btn_inputGestures", "tap ok_English", "tap GuiOptions/btn_back");
        Assert.Equal(eInputMode.gestures, Configuration.Instance.getInputMode());
        Assert.Contains("mark_English", play.Screen());
        Assert.Equal(eScene.mainmenu, Configuration.Instance.getScene());
    }

    /// <summary>
    /// Plays and skips the tutorial first, so the second play lands on skater selection.
    /// </summary>
    private static Play AtTheSkaters()
    {
        Play play = new Play();
        play.Run("tap GuiMainMenu(Clone)/btn_play", "tap btn_skip", "wait 0.1", "tap GuiMainMenu(Clone)/btn_play");
        return play;
    }

    [Fact]
    public void SkaterSelectionBrowsesAndBuysWithCoins()
    {
        Play play = AtTheSkaters();
        // the locked skater has no price and no buy button
        play.Run("tap GuiSkaterSelection(Clone)/btn_prev");
        Assert.Equal(eSkaterType.skaterBlocked, Configuration.Instance.getSkaterType());
        Assert.DoesNotMatch(@"GuiSkaterSelection\(Clone\)/\S*btn_buy", play.Screen());
        // Two steps forward from the locked skater reach skater1.
        play.Run("tap GuiSkaterSelection(Clone)/btn_post", "tap GuiSkaterSelection(Clone)/btn_post");
        Assert.Equal(eSkaterType.skater1, Configuration.Instance.getSkaterType());
        Assert.Equal("Big", Play.Text("GuiSkaterSelection(Clone)/_nombre"));
        // The price is printed with thousands separators.
        Assert.Equal("5,000", Play.Text("GuiSkaterSelection(Clone)/_candado/_valor"));
        // No next button while the shown skater is not bought.
        Assert.DoesNotContain("btn_next", play.Screen());

        // too few coins: nothing is bought
        play.Run("tap GuiSkaterSelection(Clone)/_candado/btn_buy");
        Assert.False(Store.Instance.FindSkaterTicket(eSkaterType.skater1).IsBought());

        // 6000 - 5000 leaves 1000 coins.
        Store.Instance.GiveCoins(6000);
        play.Run("tap GuiSkaterSelection(Clone)/_candado/btn_buy");
        Assert.True(Store.Instance.FindSkaterTicket(eSkaterType.skater1).IsBought());
        Assert.Equal("1,000", Play.Text("GuiSkaterSelection(Clone)/_coins"));

        play.Run("tap btn_next");
        Assert.Equal(eScene.tableselection, Configuration.Instance.getScene());
        play.Run("tap GuiTableSelection(Clone)/btn_back", "tap GuiSkaterSelection(Clone)/btn_store");
        Assert.Equal(eScene.store, Configuration.Instance.getScene());
        // The wait of 1 s lets going back reach the main menu.
        play.Run("tap GuiStore(Clone)/btn_back", "tap GuiMainMenu(Clone)/btn_play", "tap GuiSkaterSelection(Clone)/btn_back", "wait 1");
        Assert.Equal(eScene.mainmenu, Configuration.Instance.getScene());
    }

    [Fact]
    public void TableSelectionBrowsesBuysTurnsTheBoardAndPlays()
    {
        Play play = AtTheSkaters();
        // One step forward from the starting board reaches skate1, priced at 1000.
        play.Run("tap btn_next", "tap GuiTableSelection(Clone)/btn_post");
        Assert.Equal(eSkateboardType.skate1, Configuration.Instance.getSkateboardType());
        Assert.Equal("1,000", Play.Text("GuiTableSelection(Clone)/_candado/_valor"));
        Assert.DoesNotContain("GuiTableSelection(Clone)/btn_play", play.Screen());

        // Exactly the price is enough to buy it.
        Store.Instance.GiveCoins(1000);
        play.Run("tap GuiTableSelection(Clone)/_candado/btn_buy");
        Assert.True(Store.Instance.FindSkateboardTicket(eSkateboardType.skate1).IsBought());
        Assert.Contains("GuiTableSelection(Clone)/btn_play", play.Screen());

        GameObject board = GameObject.Find("Skateboard1(Clone)");
        play.Run("swipe left");
        // A left swipe turns the board to 50 degrees.
        Assert.Equal(50f, board.transform.eulerAngles.y, 3);

        // Two steps back from skate1 wrap round to Hoverboard5.
        play.Run("tap GuiTableSelection(Clone)/btn_prev", "tap GuiTableSelection(Clone)/btn_prev");
        Assert.Equal(eSkateboardType.Hoverboard5, Configuration.Instance.getSkateboardType());
        // Six more steps back reach the locked board, which has no buy button and raises no
        // errors.
        for (int i = 0; i < 6; i++)
            play.Run("tap GuiTableSelection(Clone)/btn_prev");
        Assert.Equal(eSkateboardType.skateboardBlocked, Configuration.Instance.getSkateboardType());
        Assert.DoesNotMatch(@"GuiTableSelection\(Clone\)/\S*btn_buy", play.Screen());
        Assert.Empty(EngineHost.Errors);
        // Six steps forward return to Hoverboard5 before the store opens.
        for (int i = 0; i < 6; i++)
            play.Run("tap GuiTableSelection(Clone)/btn_post");
        play.Run("tap GuiTableSelection(Clone)/btn_store");
        Assert.Equal(eScene.store, Configuration.Instance.getScene());
        // a skateboarder's board instead of the hoverboard, back on the boards
        play.Run("tap GuiStore(Clone)/btn_back", "tap GuiMainMenu(Clone)/btn_play", "tap btn_next");
        Assert.Equal(eSkateboardType.skate0, Configuration.Instance.getSkateboardType());
        play.Run("tap GuiTableSelection(Clone)/btn_post", "tap GuiTableSelection(Clone)/btn_back");
        Assert.Equal(eScene.skaterselection, Configuration.Instance.getScene());
        // Play is offered only for a bought board, so this ends in the game scene.
        Assert.Contains("scene: SceneIngame", play.Run("tap btn_next", "tap GuiTableSelection(Clone)/btn_play"));
    }

    [Fact]
    public void TheStoreSellsUpgradesAndKeysForCoinsButNotItsInAppItems()
    {
        Play play = new Play();
        Store.Instance.GiveCoins(4000);
        // The iman upgrade and a key together take 3500 of the 4000 coins; the next iman level
        // costs 2000.
        play.Run("tap GuiMainMenu(Clone)/btn_store", "tap btn_buyIman", "tap btn_buykey");
        Assert.Equal(1, Store.Instance.FindPowerUpUpgradeTicket("iman").Quantity);
        Assert.Equal("2,000", Play.Text("btn_buyIman/_valor"));
        Assert.Equal(1, Store.Instance.getKeysQuantity());
        Assert.Equal(500, Store.Instance.Coins);

        string printed = Printed(() => play.Run("tap btn_buycoins1", "tap GuiStore(Clone)/_Store/btn_removeads", "tap btn_unlockall", "tap btn_buykeyPack", "tap btn_buykeyPackOne"));
        Assert.Contains("purchase of coins1 not paid", printed);
        Assert.Contains("purchase of removeads not paid", printed);
        Assert.Contains("purchase of unlockall not paid", printed);
        Assert.Contains("purchase of keypack1 not paid", printed);
        Assert.Equal(500, Store.Instance.Coins);
        Assert.Equal(1, Store.Instance.getKeysQuantity());
        // After these taps the key button is off the screen until btn_backPacks.
        Assert.DoesNotContain("btn_buykey,", play.Screen());

        play.Run("tap btn_backPacks");
        Assert.Contains("btn_buykey,", play.Screen());
        play.Run("tap GuiStore(Clone)/btn_back");
        Assert.Equal(eScene.mainmenu, Configuration.Instance.getScene());
    }

    [Fact]
    public void ARestartKeepsThePreferencesAndMainsResetSwitchClearsThemWithTheStore()
    {
        Play play = new Play();
        play.Run("tap GuiMainMenu(Clone)/btn_play", "tap btn_skip", "wait 0.1");
        // The best score has to survive a restart that keeps the save.
        Configuration.Instance.reportScore(1507);
        Store.Instance.GiveCoins(3000);
        // A restart with false keeps the save, the best score and the tutorial flag.
        Host.Start(play.Data, false);
        Host.Wait(0.5f);
        Assert.Equal(1507, Configuration.Instance.getBestScore());
        play.Run("tap GuiMainMenu(Clone)/btn_play");
        Assert.Equal(eScene.skaterselection, Configuration.Instance.getScene());

        // A restart with true clears the store and the preferences.
        Host.Start(play.Data, true);
        Host.Frame();
        Assert.Equal(0, Store.Instance.Coins);
        Assert.False(Configuration.Instance.getTutorialShowed());
        Assert.Equal(0, Configuration.Instance.getBestScore());
        // What was cleared stays cleared after the next ordinary restart.
        Host.Start(play.Data, false);
        Assert.Equal(0, Store.Instance.Coins);
        Assert.False(Configuration.Instance.getTutorialShowed());
    }
}
