/*
 * Plays small built levels with enemies and checks how guards, vision guards, a static NPC and the
 * bottle boss answer the characters' moves. It reads the results from animator triggers, stored
 * energy, scene changes and the SydetroJustReachd event. Each test builds its level in the ToLevel
 * callback, closes the objective with StartPlay, then swipes and runs frames. Row gives most of
 * them a four-node line with Sydetro at its start. Waits go through Host.RunUntil with a limit, so
 * a missing reaction fails the test instead of stalling it.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    /// <summary>A row of nodes (i, 0) for i in 0..3, plus the given extra nodes.</summary>
    static void Row(LevelBuilder b, params (int, int)[] extra)
    {
        b.Base(new Vector3(6, 9, 6), 0);
        for (int i = 0; i < 4; i++)
            b.Node(i, 0);
        // Extras come before Sydetro and the caller adds enemies and calls Finish itself, so Row
        // leaves the level open for more.
        foreach (var (i, j) in extra)
            b.Node(i, j);
        b.AddSydetro(b.Nodes[(0, 0)]);
    }

    [Fact]
    public void AGuardThatSeesSydetroAfterHisMoveCatchesHimAndTheLevelFailsForOneEnergy()
    {
        LevelBuilder level = ToLevel(b =>
        {
            Row(b, (2, 1));
            // The guard is the only enemy, so any punch seen later comes from it.
            b.AddGuard(true, b.Nodes[(2, 1)], b.Nodes[(2, 0)]).IsStatic = true;
            b.Finish();
        });
        StartPlay();
        // The first move reaches (1, 0), and the guard hasn't punched there.
        Move(UpRight);
        Assert.DoesNotContain("AttackPunch", level.Guards[0].CharAnimator.Triggers);
        // The second swipe takes Sydetro onto (2, 0), one of the guard's nodes.
        SwipeTo(UpRight);
        Assert.True(Host.RunUntil(() => level.Sydetro.animator.Triggers.Contains("PunchDeath"), 2));
        Assert.Contains("AttackPunch", level.Guards[0].CharAnimator.Triggers);
        Assert.True(Host.RunUntil(() => PlayerPrefs.GetInt("EnergyBarVal") == 4, 2));
        // Once reads true after a failure (see the static NPC test), so waiting for it to read
        // false in "_Level00" shows a fresh copy of the level is running.
        Assert.True(Host.RunUntil(() => SceneName == "_Level00" && !GamePlayUIManager.Instance.Once, 3));
        NoErrors();
    }

    [Fact]
    public void AnAttackingGuardThatSeesYamiCatchesHerAndLeavesSydetroBe()
    {
        LevelBuilder level = ToLevel(b =>
        {
            Row(b, (0, 2), (1, 2), (2, 2), (2, 3));
            b.AddYami(b.Nodes[(0, 2)]);
            b.AddSwitch();
            b.AddGuard(true, b.Nodes[(2, 3)], b.Nodes[(2, 2)]).IsStatic = true;
            b.Finish();
        });
        StartPlay();
        GamePlayUIManager.Instance.Yami();
        // A short run lets the hand-over to Yami settle, so the swipes move her and not Sydetro.
        Host.Run(0.2f);
        Move(UpRight);
        SwipeTo(UpRight);
        Assert.True(Host.RunUntil(() => level.Yami.animator.Triggers.Contains("StaticColliResp"), 2));
        Assert.Contains("AttackPunch", level.Guards[0].CharAnimator.Triggers);
        // Only the character under control walks into the guard, so Sydetro is never punched.
        Assert.DoesNotContain("PunchDeath", level.Sydetro.animator.Triggers);
        Assert.True(Host.RunUntil(() => PlayerPrefs.GetInt("EnergyBarVal") == 4, 3));
        NoErrors();
    }

    [Fact]
    public void AStaticNpcWakesOnItsTriggerStepsWithSydetroAndFailsTheLevelOnContact()
    {
        LevelBuilder level = ToLevel(b =>
        {
            Row(b);
            b.AddStaticNpc(b.Nodes[(1, 0)], b.Nodes[(3, 0)], b.Nodes[(1, 0)]);
            b.Finish();
        });
        StartPlay();
        StaticNPC npc = StaticNPC.Instance;
        // Disabled until its trigger node is stepped on.
        Assert.False(npc.enabled);
        SwipeTo(UpRight);
        Assert.True(Host.RunUntil(() => npc.enabled, 1));
        // Once turns true when the level fails, here from the NPC's contact.
        Assert.True(Host.RunUntil(() => GamePlayUIManager.Instance.Once, 3));
        Assert.Equal(4, PlayerPrefs.GetInt("EnergyBarVal"));
        NoErrors();
    }

    [Fact]
    public void AVisionGuardChasesWithItsLineAndAPoliceGuardHoldsSydetroUp()
    {
        LevelBuilder level = ToLevel(b =>
        {
            Row(b, (1, 1), (2, 1), (3, 1), (0, 1), (0, 2), (0, 3));
            // The chaser's four nodes run along j = 1 from (3, 1) down to (0, 1).
            b.AddVisionGuard(false, b.Nodes[(3, 1)], b.Nodes[(2, 1)], b.Nodes[(1, 1)], b.Nodes[(0, 1)]);
            b.AddVisionGuard(true, b.Nodes[(0, 3)], b.Nodes[(0, 2)]).IsPoliceGuardStatic = true;
            b.Finish();
        });
        StartPlay();
        VisionGaurdAI chaser = level.VisionGuards[0];
        // DownRight from (0, 0) lands Sydetro on (0, 1), the chaser's last node.
        Move(DownRight);
        Assert.True(chaser.IsVG_Activated);
        // Index 3 is (0, 1)'s place in the chaser's node list, where it first saw Sydetro.
        Assert.Equal(3, chaser.FirstSeenIndex);
        // One move advances the chaser a single node, from (3, 1) to (2, 1), within the enemies'
        // looser tolerance.
        AssertOn(level.Nodes[(2, 1)], chaser, 0.2f);
        Assert.Equal(2, chaser.VisionLine.positionCount);
        Assert.Equal(level.Nodes[(0, 1)].transform.position, chaser.VisionLine.GetPosition(1));
        Assert.Same(chaser.EnemyPartcle.ActivatedMat, chaser.EnemyPartcle.ObjToChange.materials[0]);

        // The next swipe takes Sydetro to (0, 2), beside the police guard on (0, 3).
        SwipeTo(DownRight);
        Assert.True(Host.RunUntil(() => level.Sydetro.animator.Triggers.Contains("HandsUp"), 2));
        Assert.Contains("ShowGun", level.VisionGuards[1].VGAnimator.Triggers);
        Assert.True(Host.RunUntil(() => GamePlayUIManager.Instance.Once, 2));
        NoErrors();
    }

    [Fact]
    public void SydetroWithTheStickKillsAGuardAVisionGuardAndTheBottleBossEachAttackEndingOnSendCallBack()
    {
        LevelBuilder level = ToLevel(b =>
        {
            Row(b, (0, 1), (0, 2), (0, -1), (0, -2));
            b.Sydetro.SydetroAbilities.CanAttack = true;
            b.AddGuard(true, b.Nodes[(1, 0)], b.Nodes[(2, 0)]);
            b.AddVisionGuard(false, b.Nodes[(0, -1)], b.Nodes[(0, -2)]);
            b.AddBottleBoss(b.Nodes[(0, 1)], b.Nodes[(0, 2)]);
            b.AddExit(b.Nodes[(3, 0)]);
            b.Finish();
        });
        StartPlay();
        int callBacks = 0;
        // Counts every arrival report, attack endings included.
        SydetroMovement.SydetroMoved count = () => callBacks++;
        SydetroMovement.SydetroJustReachd += count;
        try
        {
            // Each attack's end lets the bottle boss look around for a second.
            Move(UpRight, 2.5f);
            Assert.False(level.Guards[0].gameObject.activeSelf);
            Assert.Equal(1, callBacks);
            Assert.False(level.Sydetro.IsAttacking);
            // UpLeft from (0, 0) attacks the vision guard on (0, -1).
            Move(UpLeft, 2.5f);
            Assert.Contains("Death", level.VisionGuards[0].VGAnimator.Triggers);
            Assert.False(level.VisionGuards[0].enabled);
            Assert.Equal(2, callBacks);
            // DownRight attacks the boss on (0, 1).
            Move(DownRight);
            Assert.True(BottleBossAI.Instance.IsDead);
            Assert.True(level.Exit.IsEnemyDead);
            Assert.Equal(3, callBacks);
        }
        finally
        {
            // The event is static, so the handler is removed even on a failed assert, or it would
            // keep counting in later tests.
            SydetroMovement.SydetroJustReachd -= count;
        }
        // Each attack leaves Sydetro where he started.
        AssertOn(level.Nodes[(0, 0)], level.Sydetro);
        NoErrors();
    }
}
