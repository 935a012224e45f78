/*
 * Plays the game through Host as a player would, one input line at a time, and checks the shown
 * screen, saved prefs, audio pause and printed output. Each test first opens the menu with chosen
 * saved LevelNo and Sound values, then feeds lines through Run, and Count tallies what the game
 * printed to the captured Console.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: tests share one class.
public class GameTests
{
    readonly StringWriter output = new();

    /// <summary>
    /// xUnit makes a new instance for each test, so each test's prints go to its own writer and
    /// Count sees only those.
    /// </summary>
    public GameTests() => Console.SetOut(output);

    static GameManager Game => GameManager.Instance;

    static void Open(int levelNo = 0, int sound = 0)
    {
        PlayerPrefs.SetInt("LevelNo", levelNo);
        PlayerPrefs.SetInt("Sound", sound);
        Host.Open();
    }

    /// <summary>
    /// ToList forces the lazy Select so that every line is played in order; only the screen after
    /// the last line is returned.
    /// </summary>
    static string Run(params string[] lines) => lines.Select(Host.Play).ToList().Last();

    /// <summary>
    /// Splitting on the text yields one more piece than it has matches: "x ad y ad" split on "ad"
    /// gives three pieces, hence 2.
    /// </summary>
    int Count(string text) => output.ToString().Split(text).Length - 1;

    [Fact]
    public void MenuKeepsSettingsAndOpensLevel()
    {
        Open(2, 1);
        // The "wait 0" line plays no step, so this is the menu as Open left it, with saved level 2
        // unlocking buttons 0 to 2.
        Assert.Equal("shown: SoundOff Level0 Level1 Level2 Lock3 Lock4 Lock5 Lock6 Lock7 Lock8", Run("wait 0"));
        Assert.True(AudioListener.pause);
        Run("SoundOn");
        Assert.False(AudioListener.pause);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Run("SoundOff");
        Assert.True(AudioListener.pause);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        // Cleared here so that the pause check at the end shows what opening a level does.
        AudioListener.pause = false;
        var loading = MainMenuScripts.Instance.loadingObj;
        Run("Play", "RateUS", "Games", "Yes", "LevelSelection 3");
        Assert.Equal(1, Count("interstitial"));
        Assert.Equal(1, Count("details?id=" + Application.identifier));
        Assert.Equal(1, Count("developer?id="));
        Assert.True(Host.quit);
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        Assert.True(loading.activeSelf);
        Assert.Same(Game.lm[3], Assert.Single(Game.lm, l => l.mainObject.activeSelf));
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void RideCompletesLevel()
    {
        Open();
        Assert.EndsWith("shown: SlowDown Controller", Run("LevelSelection 0", "drive 12", "wait 1"));
        Assert.EndsWith("shown: SlowDown DoorOpen Controller", Run("wait 3.7", "drive 0"));
        Assert.EndsWith("speed -1; shown: SlowDown", Run("DoorOpen"));
        // While the door view is up, no enabled camera tagged MainCamera is active.
        Assert.Null(Camera.main);
        Assert.EndsWith("shown: ", Run("wait 2"));
        Assert.EndsWith("shown: DoorClose", Run("wait 1"));
        Assert.EndsWith("shown: Controller", Run("DoorClose"));
        Assert.NotNull(Camera.main);
        Assert.EndsWith("shown: SlowDownWater Controller", Run("drive 10", "wait 5.9"));
        Assert.EndsWith("shown: Controller", Run("wait 0.2"));
        Assert.EndsWith("shown: LevelComplete", Run("drive 0", "wait 1"));
        Assert.Equal(1, Count("interstitial"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNo"));
    }

    [Fact]
    public void PauseHornAndGameOver()
    {
        Open();
        Assert.EndsWith("shown: ", Run("LevelSelection 0", "drive 10", "Pause"));
        Assert.Equal(0, Time.timeScale);
        Assert.EndsWith("shown: Controller", Run("Resume"));
        Run("Horn", "Horn");
        Assert.Equal(1, Count("Bus plays"));
        Assert.EndsWith("shown: GameOver", Run("wait 7"));
        Assert.Equal(1, Count("interstitial"));
    }

    [Fact]
    public void RestartNextAndHome()
    {
        Open(5);
        Run("LevelSelection 0", "LevelComplete");
        Assert.Equal(5, PlayerPrefs.GetInt("LevelNo"));
        Assert.EndsWith("shown: Controller", Run("Restart"));
        Assert.Equal(0, Game.LevelNo);
        Run("Next");
        Assert.Equal(1, Game.LevelNo);
        Assert.StartsWith("shown: SoundOn", Run("Home"));
        // Next from the last of the nine levels is expected to stay on level 8.
        Run("LevelSelection 8", "Next");
        Assert.Equal(8, Game.LevelNo);
    }
}
