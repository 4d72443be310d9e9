/*
 * Plays levels through pickups, levers, tile switches, hidden coins, hints, the objective popup,
 * pause and settings, and level exits. Each test checks the state each feature leaves behind:
 * stored PlayerPrefs values, UI objects shown or hidden, positions reached after tweens, and scene
 * changes. Levels come from the shared ToLevel path or from scenes registered with Host.AddScene.
 * Timings in Host.Run match the tweens the tests wait out. A level reload, such as a hint, a retry
 * or the next level, replaces the built level, so a test that causes one re-reads Scenes.Built.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelPlayTests : GameTest
{
    [Fact]
    public void TheMarblePickedUpEquippedAndThrownAtATappedNodeLuresAGuardBesideIt()
    {
        LevelBuilder level = ToLevel(b =>
        {
            b.Base(new Vector3(6, 9, 6), 0);
            for (int i = 0; i < 3; i++)
                b.Node(i, 0);
            b.Node(2, 1);
            b.Node(3, 1);
            b.AddSydetro(b.Nodes[(0, 0)]);
            // Sydetro's first move lands on the marble at (1, 0).
            b.AddMarble(b.Nodes[(1, 0)]);
            b.AddGuard(false, b.Nodes[(2, 1)], b.Nodes[(3, 1)]).IsStatic = true;
            b.Finish();
        });
        StartPlay();
        Move(UpRight);
        Assert.True(GamePlayUIManager.Instance.UseMarbles_GP.activeSelf);
        Assert.True(MarbleCollision.Instance.gameObject.activeSelf);

        // Equipping turns the next node tap into a throw rather than a walk.
        Assert.True(Host.Click("UseMarbles_GP"));
        Assert.True(level.Sydetro.IsMarbleEquipped);
        TapOn(level.Nodes[(2, 0)]);
        Assert.Contains("ThrowMarble", level.Sydetro.animator.Triggers);
        // Throwing doesn't move Sydetro.
        AssertOn(level.Nodes[(1, 0)], level.Sydetro);
        Assert.True(Host.RunUntil(() => level.Sydetro.IsMarbleTravelling, 2));
        // A tap while the marble flies leaves Sydetro's node unchanged.
        TapOn(level.Nodes[(0, 0)]);
        Assert.Same(level.Nodes[(1, 0)], level.Sydetro.GetCurrNode_VG());
        Assert.True(Host.RunUntil(() => level.Guards[0].IsDistracted, 4));
        // The marble ends on the tapped node (2, 0), next to the guard's (2, 1).
        Assert.Same(level.Nodes[(2, 0)], MarbleCollision.Instance.CurrNod);
        Host.Run(1.5f);
        // The lured guard walks onto the marble's node.
        AssertOn(level.Nodes[(2, 0)], level.Guards[0], 0.18f);
        Assert.False(level.Sydetro.IsMarbleTravelling);
        NoErrors();
    }

    [Fact]
    public void ALeverPulledFromItsReachRaisesItsTileAndASwitchTileRisesWhenStepped()
    {
        GameObject bridge = null, step = null;
        LevelBuilder level = ToLevel(b =>
        {
            b.Base(new Vector3(6, 9, 6), 0);
            for (int i = 0; i < 3; i++)
            {
                b.Node(i, 0);
                b.Node(i, 2);
            }
            b.AddSydetro(b.Nodes[(0, 0)]);
            b.AddYami(b.Nodes[(0, 2)]);
            b.AddSwitch();
            bridge = Scenes.Obj("Bridge", null, new Vector3(-4, -4, -2));
            step = Scenes.Obj("Step", null, new Vector3(-6, -4.8f, 0));
            // The lever is reached from (1, 0) and is tied to the bridge, with 180 as its angle.
            b.AddLeverPull(new Vector3(-2, 0, -2), b.Nodes[(1, 0)], bridge, 180);
            b.AddTileSwitch(b.Nodes[(2, 0)], step, 0.5f);
            b.Finish();
        });
        StartPlay();
        Move(UpRight);
        Assert.True(GameObject.Find("PullLever").GetComponent<LeverPull>().enabled);
        TapOn(GameObject.Find("PullLever"));
        // Pulling turns Sydetro to the 180 degrees given to the lever.
        Assert.Equal(180f, level.Sydetro.transform.eulerAngles.y, 3);
        Assert.Contains("Lever", level.Sydetro.animator.Triggers);
        Host.Run(2.5f);
        // The bridge rises 3.979 from its start at -4, ending near -0.021.
        Assert.Equal(-4f + 3.979f, bridge.transform.position.y, 3);

        // The second move steps onto the tile switch at (2, 0), raising the step from -4.8 to 0.
        Move(UpRight, 2.5f);
        Assert.Equal(0f, step.transform.position.y, 3);
        Assert.Contains("Switch", level.Yami.animator.Triggers);
        NoErrors();
    }

    [Fact]
    public void AHiddenCoinTappedAddsATokenAndStaysCollectedAfterARetry()
    {
        ToLevel();
        StartPlay();
        GameObject coin = GameObject.Find("HidObj_1_0");
        TapOn(coin);
        // One coin adds one token to the stored total.
        Assert.Equal(51, PlayerPrefs.GetInt("Tokens"));
        // Each coin keeps its own collected flag under its object's name.
        Assert.Equal(1, PlayerPrefs.GetInt("HidObj_1_0"));
        Assert.Equal("0", GamePlayUIManager.Instance.TokenCounter.text);
        Assert.False(coin.GetComponent<MeshRenderer>().enabled);
        Assert.NotNull(GameObject.Find("Coin_collection(Clone)"));

        Assert.True(Host.Click("Pause"));
        Assert.True(Host.Click("Retry"));
        Host.Run(2.5f);
        // After the retry, energy reads 4.
        Assert.Equal(4, PlayerPrefs.GetInt("EnergyBarVal"));
        // The collected coin isn't built again on the retried level.
        Assert.Null(GameObject.Find("HidObj_1_0"));
        Assert.Null(GameObject.Find("HiddenCoin0"));
        Assert.False(GamePlayUIManager.Instance.TokensCount_GP.activeSelf);

        Assert.True(Host.RunUntil(() => GameObject.Find("Settings") != null, 5));
        Assert.True(Host.Click("Settings"));
        Host.Run(1);
        Assert.True(Host.Click("LvlSelctn_GP"));
        Assert.True(Host.RunUntil(() => SceneName == "_LevelSelection", 5));
        Host.Run(0.5f);
        Assert.Equal("0", GameObject.Find("Levels").transform.Find("Level1/LevelTokens/Tokens").GetComponent<Text>().text);
        NoErrors();
    }

    [Fact]
    public void AHintReloadsTheLevelWithItsArrowsARightSwipeAdvancesThemAndAWrongOneEndsIt()
    {
        LevelBuilder level = ToLevel();
        StartPlay();
        Assert.True(Host.Click("UseHints"));
        // The hint reloads the level, so the builder handle is swapped for the new one.
        Assert.True(Host.RunUntil(() => Scenes.Built != level, 3));
        level = Scenes.Built;
        Host.Run(2);
        HintGeneration hint = level.Hints.HintManager.GetComponent<HintGeneration>();
        Assert.True(hint.isActiveAndEnabled);
        Assert.True(hint.ArrowSprite[0].activeSelf);
        Assert.False(level.Hints.UI_Hint.activeSelf);
        // TotalHint counts the hint just used.
        Assert.Equal(1, PlayerPrefs.GetInt("TotalHint"));

        Move(UpRight);
        Assert.True(hint.isActiveAndEnabled);
        // A right move moves the arrow on to the next step.
        Assert.False(hint.ArrowSprite[0].activeSelf);
        Assert.True(hint.ArrowSprite[1].activeSelf);

        // DownLeft isn't the hinted move, so the hint ends and the hint button returns.
        Move(DownLeft);
        Assert.False(hint.gameObject.activeSelf);
        Assert.False(hint.HintObject.activeSelf);
        Assert.True(level.Hints.UI_Hint.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("HintClick"));

        // With TokenManager.Instance cleared, a UseHints click is recorded in HintClick.
        TokenManager.Instance = null;
        Assert.True(Host.Click("UseHints"));
        Assert.Equal(1, PlayerPrefs.GetInt("HintClick"));
        NoErrors();
    }

    [Fact]
    public void ARightSwipeWhileTheHintsSwitchTapIsPendingEndsTheHintWithTheSwitchOff()
    {
        // Set before the level is built, so the level starts with it.
        PlayerPrefs.SetInt("HintClick", 1);
        LevelBuilder level = ToLevel(b =>
        {
            b.FirstLevel();
            HintGeneration steps = b.Hints.HintManager.GetComponent<HintGeneration>();
            steps.IsSwitch = true;
            // The 1 at index 1 marks the step after the first move as a switch tap, shown by
            // UISwitch after one move.
            steps.Swiches = new[] { 0, 1, 0, 0 };
        });
        StartPlay();
        HintGeneration hint = level.Hints.HintManager.GetComponent<HintGeneration>();
        Move(UpRight);
        Assert.True(level.Hints.UISwitch.activeSelf);
        // A swipe instead of the pending switch tap ends the hint.
        SwipeTo(UpRight);
        Host.Run(0.2f);
        Assert.False(hint.gameObject.activeSelf);
        Assert.False(level.Hints.UISwitch.activeSelf);
        NoErrors();
    }

    [Fact]
    public void NextLevelOnTheCompletePanelStartsTheFollowingLevelUnderItsOwnNumber()
    {
        // Level k on the selection loads "_Level" numbered k - 1, so the next level after Level1
        // is "_Level01".
        Host.AddScene("_Level01", () => new LevelBuilder().FirstLevel());
        // Two unlocked levels, so Level2 may follow.
        PlayerPrefs.SetInt("LevelNumber", 2);
        ToLevel();
        StartPlay();
        GamePlayUIManager.Instance.LvlCmpltePanel.SetActive(true);
        Assert.True(Host.Click("NextLevel"));
        Assert.True(Host.RunUntil(() => SceneName == "_Level01", 3));
        Host.Step();
        // CurrLvl keeps the scene's number, 1, while CurrentLevel counts from one and reads 2.
        Assert.Equal(1, PlayerPrefs.GetInt("CurrLvl"));
        Assert.Equal(2, GamePlayUIManager.Instance.CurrentLevel);
        NoErrors();
    }

    static float PopupY => GamePlayUIManager.Instance.ObjectivePopup.transform.position.y;

    [Fact]
    public void TheObjectiveOpensAfterTheIntroTweenAndClosingItStartsPlay()
    {
        LevelBuilder level = ToLevel();
        Host.Run(1);
        // The popup waits below the screen before its tween.
        Assert.Equal(-1500f, PopupY);
        Host.Run(1.5f);
        Assert.Equal(0f, PopupY, 3);
        Assert.False(level.Sydetro.IsGameStarted);
        // Before the objective is closed, swipes don't move Sydetro.
        Move(UpRight);
        AssertOn(level.Nodes[(0, 0)], level.Sydetro);

        Assert.True(Host.Click("CloseObjective"));
        Host.Run(1.2f);
        Assert.Equal(-1500f, PopupY, 3);
        Assert.True(level.Sydetro.IsGameStarted);
        Assert.True(GamePlayUIManager.Instance.GamePlayPanel.activeSelf);
        NoErrors();
    }

    [Fact]
    public void TheObjectiveOpensAfterSydetroWalksInAndTheCameraArrives()
    {
        LevelBuilder level = ToLevel(b =>
        {
            b.Base(new Vector3(6, 9, 6), 0);
            for (int i = 0; i < 3; i++)
                b.Node(i, 0);
            b.AddSydetro(b.Nodes[(0, 0)]);
            // Sydetro walks in from an offset before the objective appears.
            b.EnterWalking(new Vector3(4, 0, 0));
            b.Finish();
        });
        SydetroEnteringAnimation entering = level.Sydetro.GetComponent<SydetroEnteringAnimation>();
        Host.Run(2);
        Assert.Equal(-1500f, PopupY);
        // Movement stays off until the walk-in ends.
        Assert.False(level.Sydetro.enabled);
        Assert.True(Host.RunUntil(() => level.Sydetro.enabled, 3));
        Assert.False(entering.enabled);
        // The camera ends exactly at the walk-in's end position.
        Assert.Equal(entering.CamEndPos, Camera.main.transform.position);
        Host.Run(0.5f);
        Assert.Equal(0f, PopupY, 3);
        StartPlay();
        Move(UpRight);
        AssertOn(level.Nodes[(1, 0)], level.Sydetro);
        NoErrors();
    }

    [Fact]
    public void PauseStopsTimeTheSettingsTrayOpensAndClosesSoundTogglesAndHomeLoadsTheMenu()
    {
        LevelBuilder level = ToLevel();
        StartPlay();
        GamePlayUIManager ui = GamePlayUIManager.Instance;
        // The sixth energy cell shows green.
        Assert.Equal(Color.green, ui.EnergyBar.transform.GetChild(5).GetComponent<Image>().color);

        Assert.True(Host.Click("Pause"));
        Assert.Equal(0f, Time.timeScale);
        // With time stopped, a swipe doesn't move Sydetro.
        Move(UpRight);
        AssertOn(level.Nodes[(0, 0)], level.Sydetro);
        Assert.True(Host.Click("Resume"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ui.PausePopUp.activeSelf);

        Assert.True(Host.Click("Settings"));
        Host.Run(0.6f);
        Assert.True(ui.Sound_GP.activeSelf && ui.Retry_GP.activeSelf && ui.LvlSelctn_GP.activeSelf);
        Assert.True(ui.InSettings);
        Assert.True(Host.Click("Sound_GP"));
        Assert.Equal(0, PlayerPrefs.GetInt("IsSound"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Same(ui.Sound_Off, ui.Sound_GP.transform.GetChild(1).GetComponent<Image>().sprite);
        // A tap away from the tray closes it.
        Host.Tap(new Vector2(10, 700));
        Host.Run(0.6f);
        Assert.False(ui.Retry_GP.activeSelf || ui.Sound_GP.activeSelf || ui.LvlSelctn_GP.activeSelf);

        Assert.True(Host.Click("Pause"));
        Assert.True(Host.Click("Home"));
        Assert.True(Host.RunUntil(() => SceneName == "_MainPage04", 3));

        PlayFromMenu();
        SelectLevel1();
        StartPlay();
        Assert.True(Host.Click("Pause"));
        Assert.True(Host.Click("Settings"));
        Host.Run(0.6f);
        Assert.True(Host.Click("LvlSelctn_GP"));
        Assert.True(Host.RunUntil(() => SceneName == "_LevelSelection", 3));
        // Leaving through level selection restores normal time.
        Assert.Equal(1f, Time.timeScale);
        NoErrors();
    }

    [Fact]
    public void OnALevelThatNeedsTheEnemyDeadTheExitCompletesOnlyAfterTheClueIsPicked()
    {
        LevelBuilder clueLevel = null;
        Host.AddScene("_Level04", () =>
        {
            clueLevel = new LevelBuilder();
            clueLevel.Base(new Vector3(6, 9, 6), 0);
            for (int i = 0; i < 3; i++)
                clueLevel.Node(i, 0);
            clueLevel.AddSydetro(clueLevel.Nodes[(0, 0)]);
            clueLevel.AddClue(clueLevel.Nodes[(1, 0)]);
            clueLevel.AddExit(clueLevel.Nodes[(2, 0)]);
            clueLevel.Finish();
        });
        // Unlocks Level5, which loads "_Level04".
        PlayerPrefs.SetInt("LevelNumber", 5);
        ToLevelSelection();
        Assert.True(Host.Click("Level5"));
        Assert.True(Host.RunUntil(() => SceneName == "_Level04", 3));
        StartPlay();
        Move(UpRight);
        // Reaching the exit before the clue is picked leaves the level running.
        Move(UpRight, 3);
        Assert.Equal("_Level04", SceneName);
        Assert.True(clueLevel.Sydetro.IsGameStarted);

        Move(DownLeft);
        TapOn(GameObject.Find("Clue"));
        Assert.Null(GameObject.Find("Clue"));
        Assert.True(clueLevel.Exit.IsEnemyDead);
        SwipeTo(UpRight);
        Assert.True(Host.RunUntil(() => SceneName == "_LevelSelection", 5));
        // Completing Level5 unlocks the sixth level.
        Assert.Equal(6, PlayerPrefs.GetInt("LevelNumber"));
        NoErrors();
    }
}
