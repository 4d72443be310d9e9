/*
 * Checks the game's Google Play side through the test host. The first test marks hidden coins as
 * found in PlayerPrefs before a level loads, taps one more to reach the thirty-coin achievement,
 * and then opens and resets achievements from the main menu. The second stores a cloud snapshot
 * before the menu connects and reads its counts back from PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
    static GooglePlayManager Service => GooglePlayManager.Instance;

    [Fact]
    public void TheThirtiethHiddenCoinUnlocksItsAchievementOnceAndTheMenuShowsAndResetsThem()
    {
        // Levels 2 to 8 give 7 × 4 = 28 found coins and HidObj_9_0 adds one, so the level-1 coin
        // tapped next is the thirtieth.
        for (int level = 2; level <= 8; level++)
            for (int coin = 0; coin < 4; coin++)
                PlayerPrefs.SetInt("HidObj_" + level + "_" + coin, 1);
        PlayerPrefs.SetInt("HidObj_9_0", 1);
        ToLevel();
        StartPlay();
        Assert.Empty(Service.Unlocks);

        TapOn(GameObject.Find("HidObj_1_0"));
        Assert.Equal(new[] { AchievementManager.HiddenCoins30 }, Service.Unlocks);
        Assert.Equal(51, PlayerPrefs.GetInt("Tokens"));
        AchievementManager.Instance.CheckForAchievemnts();
        Assert.Single(Service.Unlocks);

        GamePlayUIManager.Instance.Home();
        Assert.True(Host.RunUntil(() => SceneName == "_MainPage04", 4));
        Host.Run(1);
        Assert.True(Host.Click("Achievements"));
        Assert.Equal(1, Service.AchievementsUIShownCount);
        Assert.True(Host.Click("ResetAchievements"));
        Assert.Equal(GPAchievementState.STATE_REVEALED, Service.GetAchievement(AchievementManager.HiddenCoins30).State);
        NoErrors();
    }

    [Fact]
    public void OnAFirstInstallTheConnectionLoadsTheCloudSaveAndKeepsTheHigherCounts()
    {
        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot("Kaabil", "saved", null, "{\"TotLevelPlayed\":6,\"TotTokens\":120}", 0);
        ToMenu();
        Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.State);
        Assert.Equal(120, PlayerPrefs.GetInt("Tokens"));
        Assert.Equal(6, PlayerPrefs.GetInt("LevelNumber"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsFirstInstall"));
        NoErrors();
    }
}
