using UnityEngine;
using Xunit;

public class PurchaseTests : GameTest
{
    static Menu Menu => global::Menu.Instance;

    [Fact]
    public void AndroidPurchasesAnswerUnpaidUntilPaidThenAddTokensRemoveAdsAndNeedTheContestForm()
    {
        ToMenu();
        Assert.Equal(" $0.99", Menu.CostOfStackCoins.text);

        Assert.True(Host.Click("BuyHeapOfTokens"));
        Assert.Equal(50, PlayerPrefs.GetInt("Tokens"));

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
    public void IOSButtonsBuyThroughThePaymentManagerOnlyWhenPaid()
    {
        ToMenu();
        var store = new GameObject("IOSStore");
        store.AddComponent<Ios_CloudManagerScipt>();
        IOSInapp_Scipt buttons = store.AddComponent<IOSInapp_Scipt>();
        Assert.Equal("$0.99", PlayerPrefs.GetString("heap_tokens"));

        buttons.Buy_StackOfCoins();
        Assert.Equal(50, PlayerPrefs.GetInt("Tokens"));

        IOSInAppPurchaseManager.Instance.SetNextPurchasePaid();
        buttons.Buy_StackOfCoins();
        Assert.Equal(200, PlayerPrefs.GetInt("Tokens"));
        iCloudData saved = null;
        System.Action<iCloudData> keep = d => saved = d;
        iCloudManager.OnCloudDataReceivedAction += keep;
        iCloudManager.Instance.requestDataForKey("JsondataKey");
        iCloudManager.OnCloudDataReceivedAction -= keep;
        Assert.Contains("\"Tokens\":200", saved.stringValue);

        IOSInAppPurchaseManager.Instance.SetNextPurchasePaid();
        buttons.Buy_RemoveAds();
        Assert.Equal("Purchased", Menu.CostOfRemoveAds.text);
        NoErrors();
    }
}
