/*
 * Builds a row of four nodes crossed by a road and checks the cars: they drive and leave, a tapped
 * switch stops them, and one that hits Sydetro fails the level.
 */
using UnityEngine;
using Xunit;

public class TrafficTests : GameTest
{
    /// <summary>A row of nodes, and a road crossing it at node (2, 0) or under Sydetro.</summary>
    static System.Action<LevelBuilder> Crossing(float roadX) => b =>
    {
        b.Base(new Vector3(6, 9, 6), 0);
        for (int i = 0; i < 4; i++)
            b.Node(i, 0);
        b.AddSydetro(b.Nodes[(0, 0)]);
        // The road runs along z from 8 to -8 at x = roadX; the tests use -4 and 0.
        b.AddTraffic(new Vector3(roadX, 0, 8), new Vector3(roadX, 0, -8), new Vector3(0, 0, -2), 180);
        b.Finish();
    };

    [Fact]
    public void ACarOnTheCrossingDrivesOnWhileGreenAndLeavesAtTheRoadsEnd()
    {
        ToLevel(Crossing(-4));
        GameObject car = GameObject.Find("Car");
        Transform wheel = car.transform.Find("Wheel");
        // After 1 s the car, starting at z 8, should be below z 6 with its wheel turned. Within 6
        // s it should deactivate at the road's end.
        Host.Run(1);
        Assert.True(car.transform.position.z < 6);
        Assert.NotEqual(Quaternion.identity, wheel.localRotation);
        Assert.True(Host.RunUntil(() => !car.activeSelf, 6));
        NoErrors();
    }

    [Fact]
    public void ATapOnTheSwitchTurnsSydetroToItAndStopsTheCars()
    {
        LevelBuilder level = ToLevel(Crossing(-4));
        StartPlay();
        GameObject car = GameObject.Find("Car");
        // The car's position is taken right after the tap; 1.5 s later it must not have moved, and
        // the static WheelsRotate flag is off.
        TapOn(GameObject.Find("Switch"));
        Vector3 stoppedAt = car.transform.position;
        Host.Run(1.5f);
        Assert.Equal(stoppedAt, car.transform.position);
        Assert.False(CarMove.WheelsRotate);
        Assert.Equal(180f, level.Sydetro.transform.eulerAngles.y, 3);
        Assert.Equal("Switch", level.Sydetro.animator.Triggers[level.Sydetro.animator.Triggers.Count - 1]);
        Assert.True(GameObject.Find("Switch").transform.Find("RedLight").gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void ACarThatHitsSydetroFailsTheLevel()
    {
        ToLevel(Crossing(0));
        // Waits up to 4 s for the gameplay panel to hide with energy at 4, the sign that the
        // collision failed the level.
        Assert.True(Host.RunUntil(() => !GamePlayUIManager.Instance.GamePlayPanel.activeSelf && PlayerPrefs.GetInt("EnergyBarVal") == 4, 4));
        Assert.True(GamePlayUIManager.Instance.Once);
        NoErrors();
    }
}
