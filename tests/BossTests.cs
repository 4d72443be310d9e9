/*
 * Builds small node levels with LevelBuilder, moves Sydetro by swipes and waits on animator
 * triggers, PlayerPrefs and the loaded scene to check each boss. The bosses covered are the rod
 * boss, killed with a picked-up rod or catching Sydetro, the pistol and bottle bosses spotting and
 * attacking him, and the runner boss following him until it falls. In these layouts UpRight steps
 * Sydetro to the next higher i on row 0, and DownLeft to the next lower.
 */
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
    /// <summary>
    /// Calls Base with (6, 9, 6) and 0, lays nodes (0,0) to (length - 1, 0) and adds each extra (i,
    /// j), all found by key in b.Nodes; Row(b, 3, (0, 1)) gives (0,0), (1,0), (2,0) and (0,1).
    /// </summary>
    static void Row(LevelBuilder b, int length, params (int, int)[] extra)
    {
        b.Base(new Vector3(6, 9, 6), 0);
        for (int i = 0; i < length; i++)
            b.Node(i, 0);
        foreach (var (i, j) in extra)
            b.Node(i, j);
    }

    [Fact]
    public void TheRodBossHitFromBehindWithTheRodDiesAndTheLevelCompletes()
    {
        LevelBuilder level = ToLevel(b =>
        {
            Row(b, 5);
            b.AddSydetro(b.Nodes[(4, 0)]);
            b.AddRod(b.Nodes[(3, 0)]);
            b.AddRodBoss(b.Nodes[(1, 0)]);
            b.Finish();
        });
        StartPlay();
        // Sydetro starts on (4,0) with the rod on (3,0), so one DownLeft picks it up and a second
        // brings him to (2,0), beside the boss on (1,0).
        SwipeTo(DownLeft);
        Host.Run(1.5f);
        Assert.Equal(SydetroAbility.PropType.WithRod, level.Sydetro.SydetroAbilities.PropHolder);
        Assert.Equal("Sydetro_Plain_Override", level.Sydetro.animator.runtimeAnimatorController.name);
        SwipeTo(DownLeft);
        Host.Run(1.5f);
        Animator boss = RodBossAI.Instance.RodBossAnimator;
        SwipeTo(DownLeft);
        Assert.True(Host.RunUntil(() => boss.Triggers.Contains("Death"), 1));
        Assert.Contains("AttackPunch", level.Sydetro.animator.Triggers);
        Assert.True(Host.RunUntil(() => SceneName == "_LevelSelection", 3));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelNumber"));
        NoErrors();
    }

    [Fact]
    public void TheRodBossCatchesSydetroSteppingInFrontOfIt()
    {
        LevelBuilder level = ToLevel(b =>
        {
            Row(b, 3, (0, 1));
            b.AddSydetro(b.Nodes[(0, 1)]);
            b.AddRodBoss(b.Nodes[(1, 0)]);
            b.Finish();
        });
        StartPlay();
        SwipeTo(UpLeft);
        Assert.True(Host.RunUntil(() => RodBossAI.Instance.RodBossAnimator.Triggers.Contains("AttackNode1"), 2));
        Assert.Contains("PunchDeath", level.Sydetro.animator.Triggers);
        // The capture is read back through EnergyBarVal reaching 4, the same check the pistol boss
        // test uses.
        Assert.True(Host.RunUntil(() => PlayerPrefs.GetInt("EnergyBarVal") == 4, 3));
        NoErrors();
    }

    [Fact]
    public void ThePistolBossShootsSydetroWhenItSpotsHim()
    {
        LevelBuilder level = ToLevel(b =>
        {
            // Row 0 has only (0,0) and (1,0); the pistol boss gets the two extra nodes (1,2) and
            // (2,2), off the row Sydetro walks.
            Row(b, 2, (1, 2), (2, 2));
            b.AddSydetro(b.Nodes[(0, 0)]);
            b.AddPistolBoss(b.Nodes[(1, 2)], b.Nodes[(2, 2)]);
            b.Finish();
        });
        StartPlay();
        SwipeTo(UpRight);
        Assert.True(Host.RunUntil(() => PistolBossAI.Instance.PistolBossAnimator.Triggers.Contains("AttackFwd"), 2));
        Assert.True(Host.RunUntil(() => level.Sydetro.animator.Triggers.Contains("PistolDeath"), 2));
        Assert.True(Host.RunUntil(() => PlayerPrefs.GetInt("EnergyBarVal") == 4, 2));
        NoErrors();
    }

    [Fact]
    public void TheBottleBossSpotsSydetroInFrontAndThrowsItsBottle()
    {
        LevelBuilder level = ToLevel(b =>
        {
            Row(b, 3, (2, 1));
            b.AddSydetro(b.Nodes[(0, 0)]);
            b.AddBottleBoss(b.Nodes[(2, 1)], b.Nodes[(2, 0)]);
            b.Finish();
        });
        StartPlay();
        BottleBossAI boss = BottleBossAI.Instance;
        SwipeTo(UpRight);
        // After the first swipe Sydetro is on (1,0) and not yet spotted; only the second, onto
        // (2,0), the boss's second node, sets off the throw.
        Host.Run(2);
        Assert.False(boss.ShouldAttackSydetro);
        SwipeTo(UpRight);
        Assert.True(Host.RunUntil(() => boss.Bottle.activeSelf, 2));
        Assert.Contains("BottleThrow", boss.BottleBossAnimator.Triggers);
        Vector3 thrownFrom = boss.Bottle.transform.position;
        Host.Run(0.1f);
        Assert.NotEqual(thrownFrom, boss.Bottle.transform.position);
        Assert.False(boss.AnimaterBottle.activeSelf);
        Assert.True(Host.RunUntil(() => level.Sydetro.animator.Triggers.Contains("Death"), 1));
        Assert.True(Host.RunUntil(() => GamePlayUIManager.Instance.Once, 2));
        NoErrors();
    }

    [Fact]
    public void TheBottleBossLookingRightSpotsSydetroOnItsRight()
    {
        LevelBuilder level = ToLevel(b =>
        {
            Row(b, 4, (3, 1), (1, 1), (1, 2));
            b.AddSydetro(b.Nodes[(3, 0)]);
            b.AddBottleBoss(b.Nodes[(1, 1)], b.Nodes[(1, 2)]);
            b.Finish();
        });
        StartPlay();
        BottleBossAI boss = BottleBossAI.Instance;
        SwipeTo(DownRight);
        // The boss sits on (1,1) with (1,2) as its second node and Sydetro starts on (3,0); the
        // attack is expected only after the LookRight trigger.
        Assert.True(Host.RunUntil(() => boss.BottleBossAnimator.Triggers.Contains("LookRight"), 2));
        Assert.True(Host.RunUntil(() => boss.ShouldAttackSydetro, 1));
        Assert.Contains("BottleThrow", boss.BottleBossAnimator.Triggers);
        Assert.True(Host.RunUntil(() => level.Sydetro.animator.Triggers.Contains("Death"), 2));
        NoErrors();
    }

    [Fact]
    public void TheRunnerBossWakesOnItsTriggerFollowsSydetrosMovesAndLeavesTheLevelWhenItFalls()
    {
        LevelBuilder level = ToLevel(b =>
        {
            Row(b, 5, (1, 1));
            b.AddSydetro(b.Nodes[(0, 0)]);
            b.AddRunner(b.Nodes[(1, 1)], b.Nodes[(0, 0)], b.Nodes[(1, 0)]);
            b.AddCrumblingTile(b.Nodes[(2, 0)]);
            b.AddExit(b.Nodes[(4, 0)]);
            b.Finish();
        });
        StartPlay();
        RunnerBossAI runner = RunnerBossAI.Instance;
        // The runner trails Sydetro by one node, on (0,0) after this swipe and on (1,0) after the
        // next. On the third swipe it steps onto the crumbling tile at (2,0) that Sydetro has
        // already crossed, and falls. The fourth swipe takes Sydetro onto the exit at (4,0).
        SwipeTo(UpRight);
        Host.Run(2);
        Assert.True(runner.enabled);
        AssertOn(level.Nodes[(0, 0)], runner, 0.2f);
        SwipeTo(UpRight);
        Host.Run(1.5f);
        AssertOn(level.Nodes[(1, 0)], runner, 0.2f);
        SwipeTo(UpRight);
        Assert.True(Host.RunUntil(() => !runner.gameObject.activeSelf, 3));
        Assert.Contains("PitFall", runner.RunnerBossAnimator.Triggers);
        SwipeTo(UpRight);
        Assert.True(Host.RunUntil(() => SceneName == "_LevelSelection", 5));
        NoErrors();
    }
}
