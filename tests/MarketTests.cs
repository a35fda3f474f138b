using System.IO;
using Market;
using OnePF;
using Xunit;

// Market.Store as the game sets it up in its loading scene
public class MarketTests
{
    [Fact]
    public void BuyingWithCoinsPaysOnceAndNeedsTheCoins()
    {
        // A new Play sets up a fresh game, and Store.Instance is read after it.
        new Play();
        Store store = Store.Instance;
        TicketSkater second = store.FindSkaterTicket(eSkaterType.skater1);
        TicketSkater third = store.FindSkaterTicket(eSkaterType.skater2);
        // Exactly 1000 coins are to be left once the second skater is paid for.
        store.GiveCoins(second.getPrice + 1000);

        store.buySkater(second);
        Assert.True(second.IsBought());
        Assert.Equal(1000, store.Coins);

        // A second purchase neither charges again nor raises Quantity above 1.
        store.buySkater(second);
        Assert.Equal(1, second.Quantity);
        Assert.Equal(1000, store.Coins);

        // 1000 coins do not buy the third skater, and nothing is taken for the attempt.
        store.buySkater(third);
        Assert.False(third.IsBought());
        Assert.Equal(1000, store.Coins);
    }

    [Fact]
    public void AnUpgradeCostsMoreEachLevelAndNothingAtTheTop()
    {
        new Play();
        Store store = Store.Instance;
        TicketPowerUpUpgrade iman = store.FindPowerUpUpgradeTicket("iman");
        store.GiveCoins(100000);
        int last = 0;
        // Five levels, each dearer than the last; after the fifth the price is 0 and 31000 coins
        // have gone.
        for (int level = 0; level < 5; level++)
        {
            Assert.True(iman.Price > last);
            last = iman.Price;
            store.buyPowerUp(iman);
            Assert.Equal(level + 1, iman.Quantity);
        }
        Assert.Equal(0, iman.Price);
        Assert.Equal(100000 - 31000, store.Coins);
    }

    [Fact]
    public void ASaveIsReadBackUnderItsKeyOnly()
    {
        Play play = new Play();
        Store.Instance.GiveCoins(1234);
        Store.Instance.buyKey(1000, Store.Instance.FindKey());

        // Starting again reads the save back: 1234 - 1000 = 234 coins and one key.
        Host.Start(play.Data, false);
        Assert.Equal(234, Store.Instance.Coins);
        Assert.Equal(1, Store.Instance.getKeysQuantity());

        string file = Path.Combine(play.Data, Store.Instance.FilePath);
        // With the store's key replaced in the file, the save is not read as this game's, so the
        // store starts empty.
        File.WriteAllText(file, File.ReadAllText(file).Replace(Store.Instance.Key, "another game"));
        Host.Start(play.Data, false);
        Assert.Equal(0, Store.Instance.Coins);
        Assert.Equal(0, Store.Instance.getKeysQuantity());
    }

    [Fact]
    public void InAppPurchasesGiveOnlyWhatTheBillingLetsThrough()
    {
        new Play();
        Store store = Store.Instance;
        bool paid = false;
        // Without SucceedNextPurchase the billing refuses, and the callbacks never run.
        store.buyRemoveAds(t => paid = true);
        store.buyUnlockAll(t => paid = true);
        Assert.False(paid);
        Assert.False(store.FindTicket("removeads").IsBought());
        Assert.False(store.FindSkaterTicket(eSkaterType.skater3).IsBought());

        // the loading scene again: its second Store gives way and leaves the billing to the first
        UnityEngine.Application.LoadLevel(Scenes.Loading);
        Host.Wait(0.5f);
        // Only the next single purchase is let through.
        OpenIAB.SucceedNextPurchase();
        store.buyRemoveAds(t => paid = true);
        Assert.True(paid);
        Assert.True(store.FindTicket("removeads").IsBought());
        // Removing ads unlocks no skater.
        Assert.False(store.FindSkaterTicket(eSkaterType.skater3).IsBought());

        OpenIAB.SucceedNextPurchase();
        store.buyUnlockAll(t => { });
        Assert.True(store.FindTicket("unlockall").IsBought());
        Assert.True(store.FindSkaterTicket(eSkaterType.skater6).IsBought());
        Assert.True(store.FindSkateboardTicket(eSkateboardType.Hoverboard5).IsBought());
        // Unlock all also raises the upgrades to level 5.
        Assert.Equal(5, store.FindPowerUpUpgradeTicket("multiplicador").Quantity);
    }

    [Fact]
    public void BuyingTheLastSkaterUnlocksAll()
    {
        new Play();
        Store store = Store.Instance;
        store.GiveCoins(200000);
        // Buys skater1 to skater5; unlock all comes only with skater6.
        for (eSkaterType type = eSkaterType.skater1; type < eSkaterType.skater6; type++)
            store.buySkater(store.FindSkaterTicket(type));
        Assert.False(store.FindTicket("unlockall").IsBought());
        store.buySkater(store.FindSkaterTicket(eSkaterType.skater6));
        Assert.True(store.FindTicket("unlockall").IsBought());
    }

    [Fact]
    public void TheUnlockAllOfferComesTheSecondTimeThenEveryThirdUntilAdsAreRemoved()
    {
        new Play();
        bool[] shown = new bool[8];
        for (int i = 0; i < shown.Length; i++)
            shown[i] = Configuration.Instance.getShowUnlockGui();
        // Shown on the second call and then on every third call.
        Assert.Equal(new[] { false, true, false, false, true, false, false, true }, shown);

        OpenIAB.SucceedNextPurchase();
        Store.Instance.buyRemoveAds(t => { });
        // Once ads are removed the offer never shows.
        for (int i = 0; i < 3; i++)
            Assert.False(Configuration.Instance.getShowUnlockGui());
    }
}
