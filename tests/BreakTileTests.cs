/*
 * Checks breaking tiles. A lever works only while Sydetro stands on its node, one pull cracks its
 * tile, and pulling both levers drops the pistol boss into the pit. A shared layout then shows a
 * guard and Sydetro each falling through a crumbling tile that is stepped on again after it
 * cracks.
 */
using UnityEngine;
using Xunit;

public class BreakTileTests : GameTest
{
    [Fact]
    public void EachLeverPullsOnlyFromItsReachAndPullingEveryLeverDropsThePistolBossIntoThePit()
    {
        LevelBuilder level = ToLevel(b =>
        {
            b.Base(new Vector3(6, 9, 6), 0);
            b.Node(0, 0);
            b.Node(1, 0);
            b.Node(2, 3);
            b.Node(3, 3);
            b.AddSydetro(b.Nodes[(0, 0)]);
            b.AddPistolBoss(b.Nodes[(2, 3)], b.Nodes[(3, 3)]);
            // Lever 0 is tied to boss node (2,3) and to (0,0), lever 1 to boss node (3,3) and to
            // (1,0); the taps below show each lever works only with Sydetro on that second node.
            b.AddLever(new Vector3(1, 0, -3), b.Nodes[(2, 3)], b.Nodes[(0, 0)], 90);
            b.AddLever(new Vector3(-1, 0, -3), b.Nodes[(3, 3)], b.Nodes[(1, 0)], 90);
            b.Finish();
        });
        StartPlay();
        TapOn(level.Levers[1].gameObject);
        Host.Run(1);
        Assert.False(level.Levers[1].IsLeverPulled);
        TapOn(level.Levers[0].gameObject);
        Host.Run(1);
        Assert.True(level.Levers[0].IsLeverPulled);
        Assert.True(level.Levers[0].BreakTile.activeSelf);
        Assert.True(level.Levers[0].BreakTile.transform.GetChild(0).GetComponent<BreakTileNew>().IsCracked);
        // One pull only cracks its tile, and the level keeps running in _Level00.
        Assert.Equal("_Level00", SceneName);

        Animator boss = PistolBossAI.Instance.PistolBossAnimator;
        Move(UpRight);
        TapOn(level.Levers[0].gameObject);
        TapOn(level.Levers[1].gameObject);
        Assert.True(Host.RunUntil(() => boss.Triggers.Contains("PitFall"), 3));
        Assert.True(level.Levers[1].BreakTile.transform.GetChild(0).GetComponent<BreakTileNew>().IsBroken);
        Assert.True(Host.RunUntil(() => SceneName == "_LevelSelection", 6));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelNumber"));
        NoErrors();
    }

    /// <summary>
    /// Shared layout: row 0 from (0,0) to (4,0) plus (1,2) and (2,2), a guard on (2,2) with (1,2)
    /// as its other node, and crumbling tiles on (1,0) and (1,2).
    /// </summary>
    static void TileInTheMiddle(LevelBuilder b)
    {
        b.Base(new Vector3(6, 9, 6), 0);
        for (int i = 0; i < 5; i++)
            b.Node(i, 0);
        b.Node(1, 2);
        b.Node(2, 2);
        b.AddSydetro(b.Nodes[(0, 0)]);
        b.AddGuard(false, b.Nodes[(2, 2)], b.Nodes[(1, 2)]);
        b.AddCrumblingTile(b.Nodes[(1, 0)]);
        b.AddCrumblingTile(b.Nodes[(1, 2)]);
        b.Finish();
    }

    [Fact]
    public void AGuardWalkingOntoACrackedTileFalls()
    {
        LevelBuilder level = ToLevel(TileInTheMiddle);
        StartPlay();
        BreakTileNew tile = level.Nodes[(1, 2)].GetComponentInChildren<BreakTileNew>();
        // Sydetro's moves give the guard its steps: tile (1,2) must be cracked after the first
        // move and broken after the third.
        for (int move = 0; move < 3; move++)
        {
            SwipeTo(UpRight);
            Host.Run(1.5f);
            if (move == 0)
                Assert.True(tile.IsCracked);
        }
        Assert.True(tile.IsBroken);
        Assert.Contains("PitFall", level.Guards[0].CharAnimator.Triggers);
        Assert.False(level.Guards[0].PlayerDetectOrigin.activeSelf);
        Assert.True(Host.RunUntil(() => !level.Guards[0].gameObject.activeSelf, 2));
        NoErrors();
    }

    [Fact]
    public void SydetroSteppingTwiceOntoACrumblingTileFallsAndTheLevelFails()
    {
        LevelBuilder level = ToLevel(TileInTheMiddle);
        StartPlay();
        BreakTileNew tile = level.Nodes[(1, 0)].GetComponentInChildren<BreakTileNew>();
        SwipeTo(UpRight);
        Host.Run(1.5f);
        Assert.True(tile.IsCracked);
        Assert.Contains("StumbleIdle", level.Sydetro.animator.Triggers);
        // This step takes Sydetro on to (2,0) and leaves the cracked tile whole; the DownLeft back
        // onto (1,0) is his second step on it and breaks it.
        SwipeTo(UpRight);
        Host.Run(1.5f);
        Assert.False(tile.IsBroken);
        SwipeTo(DownLeft);
        Assert.True(Host.RunUntil(() => level.Sydetro.animator.Triggers.Contains("PitFall"), 2));
        Assert.True(tile.IsBroken);
        Assert.True(Host.RunUntil(() => PlayerPrefs.GetInt("EnergyBarVal") == 4, 1));
        Assert.True(Host.RunUntil(() => SceneName == "_Level00" && GamePlayUIManager.Instance.Once == false, 4));
        NoErrors();
    }
}
