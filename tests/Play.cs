// Test helpers: a fresh engine for each test, and ways into the game's scenes as the player
// reaches them.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
        Host.Output = null;
        Supersonic.Agent.Reset();
        Facebook.Unity.FB.Reset();
        Analytics.Flurry.Reset();
        AndroidToast.Shown.Clear();
        AndroidMessage.Created.Clear();
        AndroidSocialGate.Shared.Clear();
        Scenes.Level = null;
        Scenes.IOS = false;
        Scenes.Register();
    }

    public void Dispose() => Host.Reset();

    protected static string SceneName => SceneManager.GetActiveScene().name;

    /// <summary>Starts the game and waits on the loading screen until the menu is up.</summary>
    protected static void ToMenu()
    {
        Host.Boot();
        Assert.True(Host.RunUntil(() => SceneName == "_MainPage04", 10));
        Host.Run(1);
    }

    /// <summary>Starts the game and goes from the menu's Play to the level selection.</summary>
    protected static void ToLevelSelection()
    {
        ToMenu();
        PlayFromMenu();
    }

    /// <summary>From the menu's Play to the level selection.</summary>
    protected static void PlayFromMenu()
    {
        Assert.True(Host.Click("Play"));
        Assert.True(Host.RunUntil(() => SceneName == "_LevelSelection", 5));
        Host.Run(0.5f);
    }

    /// <summary>Plays into "_Level00" from the level selection, built as the test gives.</summary>
    protected static LevelBuilder ToLevel(Action<LevelBuilder> build = null)
    {
        Scenes.Level = build;
        ToLevelSelection();
        return SelectLevel1();
    }

    /// <summary>Level1 on the level selection, into "_Level00".</summary>
    protected static LevelBuilder SelectLevel1()
    {
        Assert.True(Host.Click("Level1"));
        Assert.True(Host.RunUntil(() => SceneName == "_Level00", 5));
        return Scenes.Built;
    }

    /// <summary>Closes the objective and waits until the character may move.</summary>
    protected static void StartPlay()
    {
        Assert.True(Host.RunUntil(() => GameObject.Find("CloseObjective") != null && GamePlayUIManager.Instance.ObjectivePopup.transform.position.y > -1, 5));
        Assert.True(Host.Click("CloseObjective"));
        Host.Run(1.2f);
    }

    /// <summary>A swipe on the screen, from a corner where no node is.</summary>
    protected static void SwipeTo(Vector2 direction)
    {
        var start = new Vector2(150, 150);
        Host.Swipe(start, start + direction * 200f);
    }

    protected static readonly Vector2 UpRight = new Vector2(0.7f, 0.7f);
    protected static readonly Vector2 DownRight = new Vector2(0.7f, -0.7f);
    protected static readonly Vector2 DownLeft = new Vector2(-0.7f, -0.7f);
    protected static readonly Vector2 UpLeft = new Vector2(-0.7f, 0.7f);

    /// <summary>A swipe, then the frames for the move and the enemies' answer to it.</summary>
    protected static void Move(Vector2 swipe, float wait = 1.5f)
    {
        SwipeTo(swipe);
        Host.Run(wait);
    }

    /// <summary>Taps the screen point over an object.</summary>
    protected static void TapOn(GameObject target) => Host.Tap(Camera.main.WorldToScreenPoint(target.transform.position));

    protected static void NoErrors() => Assert.Empty(Host.Errors);

    /// <summary>A move ends within a tolerance of the node: 0.1 for the characters, 0.2 for most
    /// enemies, as their arrival tests have it.</summary>
    protected static void AssertOn(GameObject node, Component who, float within = 0.1f) =>
        Assert.True(Vector3.Distance(node.transform.position, who.transform.position) < within, who.name + " at " + who.transform.position + ", not on " + node.name);
}
