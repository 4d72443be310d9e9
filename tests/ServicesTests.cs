/*
 * Checks the game's service hooks through fakes: rewarded videos and interstitials on the
 * Supersonic agent, Google Play and iCloud saves, notifications and Flurry analytics. Each test
 * drives scenes or managers and then reads counters, PlayerPrefs or the saved JSON.
 */
using System;
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest
{
    [Fact]
    public void ARewardedVideoAddsFiveTokensOrOneEnergyOncePerVideoAndNeedsTheInternet()
    {
        // Each rewarded video adds 5 tokens (50 to 55 to 60) or one energy (to 6), and the agent
        // counts three videos.
        ToLevelSelection();
        Assert.True(Host.Click("VideoForTokens"));
        Assert.Equal(55, PlayerPrefs.GetInt("Tokens"));
        Assert.True(Host.Click("VideoForTokens"));
        Assert.Equal(60, PlayerPrefs.GetInt("Tokens"));
        Assert.True(Host.Click("VideoForEnergy"));
        Assert.Equal(6, PlayerPrefs.GetInt("EnergyBarVal"));
        Assert.Equal(3, Supersonic.Agent.RewardedVideosShown);

        // Offline, the click shows no video, tokens stay 60 and a "No Internet" message is
        // created.
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.True(Host.Click("VideoForTokens"));
        Assert.Equal(60, PlayerPrefs.GetInt("Tokens"));
        Assert.Equal(3, Supersonic.Agent.RewardedVideosShown);
        Assert.Contains(AndroidMessage.Created, m => m.Message == "No Internet");
        NoErrors();
    }

    /// <summary>
    /// The road runs along z from 8 to -8 at x 0, through the node under Sydetro, so the car
    /// reaches him and the level fails.
    /// </summary>
    static void CarUnderSydetro(LevelBuilder b)
    {
        b.Base(new Vector3(6, 9, 6), 0);
        b.Node(0, 0);
        b.AddSydetro(b.Nodes[(0, 0)]);
        b.AddTraffic(new Vector3(0, 0, 8), new Vector3(0, 0, -8), new Vector3(0, 0, -2), 180);
        b.Finish();
    }

    /// <summary>Plays level 5 (built as the given level) until its car fails it and it reloads.</summary>
    static void FailLevelFive()
    {
        PlayerPrefs.SetInt("CurrLvl", 4);
        UnityEngine.SceneManagement.SceneManager.LoadScene(3);
        Host.Run(0.2f);
        // Waits up to 4 s for the failure flag Once, then 2.5 s more for the fail flow and any
        // interstitial to finish.
        Assert.True(Host.RunUntil(() => GamePlayUIManager.Instance.Once, 4));
        Host.Run(2.5f);
    }

    [Fact]
    public void AfterLevelFourAFailShowsAnInterstitialAtMostOnceInTwoMinutesAndNoneWithoutAds()
    {
        Scenes.Level = CarUnderSydetro;
        ToMenu();
        FailLevelFive();
        Assert.Equal(1, Supersonic.Agent.InterstitialsShown);
        // The second failure comes well inside two minutes, so the count stays at 1.
        FailLevelFive();
        Assert.Equal(1, Supersonic.Agent.InterstitialsShown);

        // Ads 1 turns interstitials off. The agent is reset and an interstitial loaded, so a zero
        // count can only come from that flag.
        PlayerPrefs.SetInt("Ads", 1);
        Supersonic.Agent.Reset();
        Supersonic.Agent.initInterstitial("", "");
        Supersonic.Agent.loadInterstitial();
        FailLevelFive();
        Assert.Equal(0, Supersonic.Agent.InterstitialsShown);
        NoErrors();
    }

    /// <summary>
    /// LoadSpanshotByName answers through the static event. The result stays null when the load
    /// result carries no snapshot.
    /// </summary>
    static string Saved()
    {
        string data = null;
        Action<GP_SpanshotLoadResult> keep = r => data = r.Snapshot?.stringData;
        GooglePlaySavedGamesManager.ActionGameSaveLoaded += keep;
        GooglePlaySavedGamesManager.Instance.LoadSpanshotByName("Kaabil");
        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= keep;
        return data;
    }

    [Fact]
    public void TheHigherCountOfEitherSideIsKeptOnBothAndABlankCloudSaveKeepsTheLocalProgress()
    {
        // The cloud holds 6 and 120, the local prefs 9 and 300. Local is higher on both, so it
        // stays, and the cloud is rewritten to 9 and 300.
        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot("Kaabil", "saved", null, "{\"TotLevelPlayed\":6,\"TotTokens\":120}", 0);
        PlayerPrefs.SetInt("Tokens", 300);
        PlayerPrefs.SetInt("LevelNumber", 9);
        ToMenu();
        Assert.Equal(300, PlayerPrefs.GetInt("Tokens"));
        Assert.Equal(9, PlayerPrefs.GetInt("LevelNumber"));
        Assert.Equal("{\"TotLevelPlayed\":9,\"TotTokens\":300}", Saved());

        // The cloud's level 12 beats the local 9, while the local 300 tokens beat the cloud's 100,
        // so both sides end at 12 and 300.
        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot("Kaabil", "saved", null, "{\"TotLevelPlayed\":12,\"TotTokens\":100}", 0);
        CloudSave_Kaabil.Instance.TakeFromCloud();
        Assert.Equal(12, PlayerPrefs.GetInt("LevelNumber"));
        Assert.Equal("{\"TotLevelPlayed\":12,\"TotTokens\":300}", Saved());

        // After the cloud is cleared, loading keeps the local values and writes them back to the
        // cloud.
        CloudSave_Kaabil.Instance.ClearCloudData();
        CloudSave_Kaabil.Instance.TakeFromCloud();
        Assert.Equal(300, PlayerPrefs.GetInt("Tokens"));
        Assert.Equal(12, PlayerPrefs.GetInt("LevelNumber"));
        Assert.Equal("{\"TotLevelPlayed\":12,\"TotTokens\":300}", Saved());
        NoErrors();
    }

    [Fact]
    public void ABlankICloudSaveKeepsTheLocalProgressAndCloudJsonReadsItForTheUpload()
    {
        PlayerPrefs.SetInt("LevelNumber", 4);
        PlayerPrefs.SetInt("Tokens", 30);
        Ios_CloudManagerScipt iCloud = new GameObject("iCloud").AddComponent<Ios_CloudManagerScipt>();
        iCloud.ClearCloudData();
        iCloud.LoadSavedGames();
        Assert.Equal(4, PlayerPrefs.GetInt("LevelNumber"));
        NoErrors();

        // SendToCloud fills ToCloudData from the LevelNumber and Tokens prefs, 4 and 30 here.
        CloudJson cloudJson = new GameObject("CloudJson").AddComponent<CloudJson>();
        cloudJson.SendToCloud();
        Assert.Equal(4, cloudJson.ToCloudData.TotLevelPlayed);
        Assert.Equal(30, cloudJson.ToCloudData.TotTokens);
        cloudJson.DecodeJsonDataFromCloud("");
        Assert.Equal(0, cloudJson.FrmCloudData_Json.TotTokens);
    }

    [Fact]
    public void AConflictBetweenCloudSavesKeepsTheNewerOne()
    {
        // The conflicting save carries long.MaxValue, which places it after the older one, so its
        // 7 and 90 win on both sides.
        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot("Kaabil", "older", null, "{\"TotLevelPlayed\":2,\"TotTokens\":60}", 0);
        GooglePlaySavedGamesManager.Instance.AddConflictingSave("Kaabil", "{\"TotLevelPlayed\":7,\"TotTokens\":90}", long.MaxValue);
        ToMenu();
        Assert.Equal(90, PlayerPrefs.GetInt("Tokens"));
        Assert.Equal(7, PlayerPrefs.GetInt("LevelNumber"));
        Assert.Equal("{\"TotLevelPlayed\":7,\"TotTokens\":90}", Saved());
        NoErrors();
    }

    [Fact]
    public void StartUpSchedulesTheThreeNotificationsAndStartsTheAnalyticsSession()
    {
        ToMenu();
        var scheduled = AndroidNotificationManager.Instance.Scheduled;
        // Dividing the seconds by 86400 gives days: 259200 s becomes 3, so the three notifications
        // fall 3, 7 and 10 days out.
        Assert.Equal(new[] { 3, 7, 10 }, scheduled.ConvertAll(n => n.Seconds / (24 * 60 * 60)).ToArray());
        Assert.Equal(scheduled[0].Id, PlayerPrefs.GetInt("NotificationId"));
        Assert.Equal(scheduled[2].Id, PlayerPrefs.GetInt("NotificationId3"));

        Assert.True(Analytics.Flurry.Instance.SessionStarted);
        Menu.Instance.SendFlurry();
        Assert.True(Host.Click("Info"));
        Assert.Contains("Menu", Analytics.Flurry.LoggedEvents);
        Assert.Contains("Info", Analytics.Flurry.LoggedEvents);
        NoErrors();
    }
}
