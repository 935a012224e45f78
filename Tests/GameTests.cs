using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so these run one after another, as one class.
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests() => Console.SetOut(output);

    static void Open(int levelNo = 0, int sound = 0)
    {
        PlayerPrefs.SetInt("LevelNo", levelNo);
        PlayerPrefs.SetInt("Sound", sound);
        Host.Open();
    }

    static string Run(params string[] lines)
    {
        string shown = null;
        foreach (var line in lines)
        {
            shown = Host.Play(line);
        }
        return shown;
    }

    [Fact]
    public void RideCompletesLevel()
    {
        Open();
        var shown = Run("LevelSelection 0", "drive 10", "wait 5.7", "drive 0", "DoorOpen", "wait 3", "DoorClose", "drive 10", "wait 6", "drive 0");
        Assert.EndsWith("shown: LevelComplete", shown);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNo"));
    }
}
