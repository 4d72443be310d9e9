/*
 * Checks how a swipe or tap moves the character under control, which neighbour nodes become
 * selectable, and how a drag vector maps to a swipe direction. TwoCharacters lays two rows, one
 * for each character, linked by a switch.
 */
using UnityEngine;
using Xunit;

public class GridMovementTests : GameTest
{
    static void TwoCharacters(LevelBuilder b)
    {
        b.Base(new Vector3(6, 9, 6), 0);
        for (int i = 0; i < 4; i++)
        {
            b.Node(i, 0);
            b.Node(i, 2);
        }
        b.AddSydetro(b.Nodes[(0, 0)]);
        b.AddYami(b.Nodes[(0, 2)]);
        b.AddSwitch();
        b.Finish();
    }

    [Fact]
    public void ASwipeMovesSydetroToTheNextNodeAndReportsTheArrival()
    {
        // With no builder, the default level is used.
        LevelBuilder level = ToLevel();
        StartPlay();
        int arrivals = 0;
        SydetroMovement.SydetroMoved counter = () => arrivals++;
        SydetroMovement.SydetroJustReachd += counter;
        try
        {
            SwipeTo(UpRight);
            Host.Run(1);
        }
        finally
        {
            SydetroMovement.SydetroJustReachd -= counter;
        }
        AssertOn(level.Nodes[(1, 0)], level.Sydetro);
        Assert.Equal(1, arrivals);
        // From (1, 0), the node on each side along the row becomes selectable.
        Assert.True(level.Nodes[(2, 0)].GetComponent<NodeClicker>().IsSelectable);
        Assert.True(level.Nodes[(0, 0)].GetComponent<NodeClicker>().IsSelectable);
        NoErrors();
    }

    [Fact]
    public void TheSwitchHandsTheSelectableNodesToYamiAndATapWalksHerOneNodeOnly()
    {
        LevelBuilder level = ToLevel(TwoCharacters);
        StartPlay();
        NodeClicker sydetroNext = level.Nodes[(1, 0)].GetComponent<NodeClicker>();
        NodeClicker yamiNext = level.Nodes[(1, 2)].GetComponent<NodeClicker>();
        Assert.True(sydetroNext.IsSelectable);
        Assert.False(yamiNext.IsSelectable);

        GamePlayUIManager.Instance.Yami();
        Host.Run(0.2f);
        Assert.False(sydetroNext.IsSelectable);
        Assert.True(yamiNext.IsSelectable);

        // (2, 2) is two nodes from Yami, so the tap leaves her on (0, 2).
        TapOn(level.Nodes[(2, 2)]);
        Host.Run(1);
        AssertOn(level.Nodes[(0, 2)], level.Yami);

        TapOn(level.Nodes[(1, 2)]);
        Host.Run(1);
        AssertOn(level.Nodes[(1, 2)], level.Yami);
        AssertOn(level.Nodes[(0, 0)], level.Sydetro);
        NoErrors();
    }

    [Theory]
    [InlineData(100, 100, Swipe.UpRight)]
    [InlineData(100, -5, Swipe.Right)]
    public void ADragTakesTheNearestOfTheEightDirections(float x, float y, Swipe expected)
    {
        // (100, -5) lies a few degrees below the horizontal, so it maps to Right, not DownRight.
        Assert.Equal(expected, SwipeManager.GetSwipe(new Vector2(x, y)));
    }
}
