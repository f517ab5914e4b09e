/*
 * Drives the console host as a player would and checks what it prints, the saved PlayerPrefs
 * values and the game's static instances. The constructor deletes the prefs file and starts the
 * host on the menu, so each test begins from the menu with nothing saved; Type then feeds commands
 * through Program.Command while Capture collects the console output. Hit and Miss time a tap by
 * waiting a set number of seconds first, and Screen cuts an output down to its last printed screen
 * so that assertions read the state after the final command.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static System.FormattableString;

// The engine's state is static, so the tests stay in one class, which xunit runs one at a time.
public class GameTests
{
    readonly string menu;

    public GameTests()
    {
        File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        menu = Capture(Program.Start);
    }

    /// <summary>
    /// Each call swaps Console.Out for a fresh writer and leaves it there, so the result holds only
    /// what that action printed.
    /// </summary>
    static string Capture(Action action)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        action();
        return output.ToString();
    }

    // Types the commands as a user does; returns all that was printed.
    static string Type(params string[] commands) => Capture(() => Array.ForEach(commands, Program.Command));

    /// <summary>
    /// Everything before the last "--- screen" marker is dropped; an output that printed no screen
    /// makes Substring throw, since LastIndexOf gives -1.
    /// </summary>
    static string Screen(string output) => output.Substring(output.LastIndexOf("--- screen"));

    // Waits out the rest of the round's intro (which starts 0.3 s after a hit) and its first pulse
    // leg, when the pulse matches the target, and taps.
    static string Hit(float delay = 0.3f) => Type(Invariant($"wait {delay + 1.2f + GameManager.instance.speed / 2}"), "tap");

    // Taps 0.1 s into the pulse, when it is still 0.2 short of the target.
    static string Miss(float delay = 0.3f) => Type(Invariant($"wait {delay + 1.3f}"), "tap");

    /// <summary>
    /// Player scale minus shadow scale on x; a value within 0.025 of zero is what the tests take as
    /// the pulse matching the target.
    /// </summary>
    static float Gap(GameManager g) => g.player_object.transform.localScale.x - g.shadow_object.transform.localScale.x;

    [Fact]
    public void MenuShowsZeroThenTheSavedHighScoreAfterARestart()
    {
        Assert.Contains("score_text scale 1.00 \"0\"", menu);
        Type("play");
        Hit(0);
        Miss();
        // Start runs again over the same static engine, but the prefs file is not deleted this
        // time, so the menu reads what the round left in it.
        Assert.Contains("score_text scale 1.00 \"1\"", Capture(Program.Start));
    }

    [Fact]
    public void PlayStartsARoundWhosePulseReachesTheTarget()
    {
        Assert.Contains("tap: not on screen", Type("play", "tap"));
        Type("wait 3.2");
        Assert.InRange(Gap(GameManager.instance), -0.025f, 0.025f);
    }

    [Fact]
    public void HitsScoreShortenThePulseAndFadeTheBackground()
    {
        Type("play");
        Assert.Contains("score_text scale 1.00 \"1\"", Screen(Hit(0)));
        Hit();
        Hit();
        // Both values are rounded to three decimals before they are compared.
        Assert.Equal(3.7f, GameManager.instance.speed, 3);
        for (int i = 0; i < 4; i++) Hit();
        Assert.Equal(3.4f, GameManager.instance.speed, 3);
        string screen = Screen(Type("wait 1"));
        Assert.Contains("score_text scale 1.00 \"7\"", screen);
        Assert.Contains("bg scale 1.00 color RGBA(0.67, 0.00, 0.08, 1.00)", screen);
    }

    [Fact]
    public void MissOpensGameOverAndKeepsAHigherSavedScore()
    {
        PlayerPrefs.SetInt("high_score", 5);
        Type("play");
        Miss(0);
        Assert.Contains("game_over_panel scale 1.00", Screen(Type("wait 0.6")));
        Assert.Equal(5, PlayerPrefs.GetInt("high_score", 0));
    }

    [Fact]
    public void PauseStopsThePulseAndResumeGoesOn()
    {
        Type("play", "wait 2.2", "pause");
        float paused = GameManager.instance.player_object.transform.localScale.x;
        Assert.Contains("tap: not on screen", Type("wait 1", "tap"));
        Assert.Equal(paused, GameManager.instance.player_object.transform.localScale.x);
        Assert.DoesNotContain("pause_panel", Screen(Type("resume", "wait 1")));
        Assert.InRange(Gap(GameManager.instance), -0.025f, 0.025f);
    }

    [Fact]
    public void FirstContinueIsFreeThenAVideoKeepsTheScore()
    {
        Type("play");
        Miss(0);
        Assert.DoesNotContain("RewardBasedVideoAd shown", Type("continue"));
        Hit(0);
        string over = Screen(Miss());
        Assert.Contains("continue_text scale 1.00 \"WATCH AND CONTINUE\"", over);
        Assert.Contains("sprite reward", over);
        Assert.Contains("HandleRewardBasedVideoRewarded", Type("continue"));
        string screen = Screen(Hit(0));
        Assert.Contains("score_text scale 1.00 \"2\"", screen);
        Assert.DoesNotContain("game_over_panel", screen);
    }

    [Fact]
    public void ReplayStartsAtZeroAndExitShowsTheHighScore()
    {
        Type("play");
        Hit(0);
        Miss();
        Assert.Contains("score_text scale 1.00 \"0\"", Screen(Type("replay")));
        Assert.Contains("score_text scale 1.00 \"1\"", Screen(Type("pause", "exit")));
    }

    [Fact]
    public void InterstitialIsLoadedAgainAfterItCloses()
    {
        string output = Capture(() =>
        {
            AdManager.instance.ShowInterstitial();
            AdManager.instance.ShowInterstitial();
        });
        // Splitting on the marker gives one more piece than it has occurrences, so 2 means both
        // shows closed.
        Assert.Equal(2, output.Split("HandleInterstitialClosed").Length - 1);
        Assert.DoesNotContain("not ready", output);
    }

    [Fact]
    public void LeaderboardSignsInAndAchievementsCount()
    {
        PlayerPrefs.SetInt("high_score", 7);
        Assert.Contains("leaderboard YOUR_LEADERBOARD_ID best 7", Type("leaderboard"));
        Assert.Equal(2, PlayerPrefs.GetInt("logged_in", 0));
        PlayGamesServices.instance.OpenAchievements("first_game", -1, 0);
        PlayGamesServices.instance.OpenAchievements("ten_hits", 3, 2);
        Assert.Equal(1300, PlayerPrefs.GetInt("coins", 0));
        string shown = Type("achievements");
        Assert.Contains("achievement first_game unlocked", shown);
        Assert.Contains("achievement ten_hits 3 steps", shown);
    }
}
