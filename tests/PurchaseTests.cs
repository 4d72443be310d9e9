/*
 * Drives the store buttons on the Android and iOS menus against fake purchase managers. A purchase
 * goes through only after SetNextPurchasePaid; an unpaid click leaves tokens at the starting 50.
 * Paid purchases update tokens, the Ads flag, the contest flag and the cloud save.
 */
using UnityEngine;
using Xunit;

public class PurchaseTests : GameTest
{
    /// <summary>
    /// The property is itself named Menu, so global:: is needed to reach the Menu type rather than
    /// the property.
    /// </summary>
    static Menu Menu => global::Menu.Instance;

    [Fact]
    public void AndroidPurchasesAnswerUnpaidUntilPaidThenAddTokensRemoveAdsAndNeedTheContestForm()
    {
        ToMenu();
        Assert.Equal(" $0.99", Menu.CostOfStackCoins.text);

        Assert.True(Host.Click("BuyHeapOfTokens"));
        Assert.Equal(50, PlayerPrefs.GetInt("Tokens"));

        // A paid heap moves tokens from 50 to 400 and writes exactly one saved game.
        AndroidInAppPurchaseManager.Instance.SetNextPurchasePaid();
        Assert.True(Host.Click("BuyHeapOfTokens"));
        Assert.Equal(400, PlayerPrefs.GetInt("Tokens"));
        GooglePlaySavedGamesManager.Instance.LoadAvailableSavedGames();
        Assert.Single(GooglePlaySavedGamesManager.Instance.AvailableGameSaves);

        AndroidInAppPurchaseManager.Instance.SetNextPurchasePaid();
        Assert.True(Host.Click("RemoveAds"));
        Assert.Equal("Purchased", Menu.CostOfRemoveAds.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Ads"));

        AndroidInAppPurchaseManager.Instance.SetNextPurchasePaid();
        // With the name and mail fields empty, the contest purchase only shows a toast and
        // PlayContest stays 0.
        Assert.True(Host.Click("BuyContest"));
        Assert.Contains("Enter All Fields...", AndroidToast.Shown);
        Assert.Equal(0, PlayerPrefs.GetInt("PlayContest"));
        Menu.DbCommunication.Name.text = "Ann";
        Menu.DbCommunication.Mail.text = "ann@example.com";
        Assert.True(Host.Click("BuyContest"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayContest"));
        Assert.False(Menu.ContestBuy.activeSelf);
        Assert.True(Menu.StartContest.activeSelf);
        NoErrors();
    }

    [Fact]
    public void TheIOSStartKeepsTheHigherProgressAndItsStoreButtonsBuyThroughThePaymentManagerOnlyWhenPaid()
    {
        // The cloud holds level 5 with 30 tokens. Start-up takes level 5 from the cloud and keeps
        // the local 50 tokens, the higher side for each value.
        iCloudManager.Instance.setString("JsondataKey", "{\"LevelNumber\":5,\"Tokens\":30}");
        Scenes.IOS = true;
        ToMenu();
        Assert.Equal(5, PlayerPrefs.GetInt("LevelNumber"));
        Assert.Equal(50, PlayerPrefs.GetInt("Tokens"));
        Assert.Equal("$0.99", PlayerPrefs.GetString("heap_tokens"));

        Assert.True(Host.Click("BuyStackOfTokens"));
        Assert.Equal(50, PlayerPrefs.GetInt("Tokens"));

        IOSInAppPurchaseManager.Instance.SetNextPurchasePaid();
        Assert.True(Host.Click("BuyStackOfTokens"));
        Assert.Equal(200, PlayerPrefs.GetInt("Tokens"));
        iCloudData saved = null;
        // requestDataForKey answers through the static event, so the handler is attached only
        // around the call and removed right after.
        System.Action<iCloudData> keep = d => saved = d;
        iCloudManager.OnCloudDataReceivedAction += keep;
        iCloudManager.Instance.requestDataForKey("JsondataKey");
        iCloudManager.OnCloudDataReceivedAction -= keep;
        Assert.Equal("{\"LevelNumber\":5,\"Tokens\":200}", saved.stringValue);

        IOSInAppPurchaseManager.Instance.SetNextPurchasePaid();
        Assert.True(Host.Click("RemoveAds"));
        Assert.Equal("Purchased", Menu.CostOfRemoveAds.text);
        NoErrors();
    }
}
