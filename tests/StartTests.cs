/*
 * Runs the console program's play script while capturing standard output. It checks that the
 * script enters the first level, ends on level selection and unlocks level 2.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void ThePlayScriptRunsFromLoadingToTheFirstLevelsExitAndUnlocksLevelTwo()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Program.Start();
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "play.txt")))
                Program.Execute(line);
        }
        finally
        {
            // Restores real standard output with AutoFlush even when the script throws, so later
            // output does not land in the discarded writer.
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        }

        Assert.Contains("scene _Level00, Sydetro at Node_2_0", output.ToString());
        Assert.Equal("_LevelSelection", SceneName);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelNumber"));
        Transform level2 = GameObject.Find("Levels").transform.Find("Level2");
        Assert.True(level2.Find("Highlight").gameObject.activeSelf);
        Assert.False(level2.GetChild(4).gameObject.activeSelf);
        NoErrors();
    }
}
