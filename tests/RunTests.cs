/*
 * Exercises a lane-based zombie runner through a test host. Each test opens the menu, starts a run
 * with Play, drives frames, taps and key releases, and then checks object positions, the scene
 * name and the static state on GameManager and Player. Zombies() queries the live objects again on
 * every call, so counts pick up spawns and removals. GameManager values such as Score and SFX stay
 * set between the runs inside one test, and the banking test relies on that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    static List<GameObject> Zombies()
    {
        // The name test also matches spawned clones such as "Zombie3(Clone)".
        return Host.Objects.Where(o => o.name.Contains("Zombie")).ToList();
    }

    /// <summary>
    /// Starts a run from the menu; the first zombie has spawned.
    /// </summary>
    static Transform Play()
    {
        Tap("PlayButton");
        Host.Wait(0.04f);
        return GameObject.Find("Player").transform;
    }

    /// <summary>
    /// Steps into the first zombie's lane with this score, and plays until the menu is back.
    /// </summary>
    static void PlayUntilCaught(float score)
    {
        Play();
        // Single throws unless Play left exactly one zombie. Tapping it moves the player into that
        // zombie's lane, so the zombie walks into the player.
        Host.Tap(Zombies().Single());
        GameManager.Score = score;
        // Frames run until the scene leaves "Level". One extra frame runs before the caller
        // asserts.
        while (Scene == "Level")
        {
            Host.Frame();
        }
        Host.Frame();
    }

    [Fact]
    public void ZombiesSpawnInLanesWalkLeftAndScoreOncePast()
    {
        Menu();
        Play();
        Assert.Equal("Level", Scene);
        GameObject zombie = Assert.Single(Zombies());
        Assert.Matches(@"^Zombie[1-6]\(Clone\)$", zombie.name);
        // These three y values are the same lanes the player moves between in the lane test.
        Assert.Contains(zombie.transform.position.y, new[] { 1.325f, 0.075f, -1.175f });
        float x = zombie.transform.position.x;
        Host.Wait(1.8f);
        Assert.True(zombie.transform.position.x < x);
        Assert.Equal(2, Zombies().Count);
        // Past x -0.2 one movement chain steps 0.0075 a frame.
        zombie.transform.position = new Vector3(-0.19f, 1.325f, 10);
        Host.Wait(0.1f);
        x = zombie.transform.position.x;
        Host.Frame();
        // The move is compared to four decimal places.
        Assert.Equal(0.0075f, x - zombie.transform.position.x, 4);
        // x -1.3 is past the scoring point. Within 0.04 s the zombie is removed and the score
        // becomes 1.
        zombie.transform.position = new Vector3(-1.3f, 1.325f, 10);
        Host.Wait(0.04f);
        Assert.DoesNotContain(zombie, Host.Objects);
        // The tuple checks the static score and the on-screen text together.
        Assert.Equal((1f, "1"), (GameManager.Score, Text("ScoreText")));
    }

    [Fact]
    public void SpeedAndSpawnRateRiseWithTheScoreTier()
    {
        Menu();
        Play();
        GameManager.Score = 10;
        Host.Frame();
        Assert.Equal(0.0175f, Player.ZombieSpeed);
        GameManager.Score = 100;
        // The next spawn comes after the 1.8 s of the first tier, then every 0.4 s.
        Host.Wait(3);
        Assert.Equal(0.04f, Player.ZombieSpeed);
        // The first zombie plus spawns at 1.8, 2.2 and 2.6 s gives at least 4.
        Assert.True(Zombies().Count >= 4);
    }

    [Fact]
    public void PlatformsTenOrMoreBehindThePlayerGo()
    {
        Menu();
        Play();
        GameObject far = new GameObject("Far") { tag = "Platforms" }, near = new GameObject("Near") { tag = "Platforms" };
        // x -11 and -10.9 sit on either side of the removal threshold.
        far.transform.position = new Vector3(-11, 0, 0);
        near.transform.position = new Vector3(-10.9f, 0, 0);
        Host.Frame();
        Assert.DoesNotContain(far, Host.Objects);
        Assert.Contains(near, Host.Objects);
    }

    [Fact]
    public void LaneMovesStopAtTheOuterLanesAndFollowATappedZombie()
    {
        Menu();
        Transform player = Play();
        List<double> lanes = new List<double>();
        // Steps that parse as a KeyCode are key releases. The others are tapped UI names.
        foreach (string step in new[] { "Top", "Top", "S", "DownArrow", "S", "Bottom", "Mid", "W", "UpArrow", "Mid" })
        {
            if (Enum.TryParse(step, out KeyCode key))
            {
                Host.ReleaseKey(key);
            }
            else
            {
                Tap(step);
            }
            Host.Frame();
            lanes.Add(Math.Round(player.position.y, 3));
        }
        // Trace: Top holds at 1.325, S drops a lane, DownArrow reaches -1.175, S and Bottom hold,
        // Mid returns to 0.075, W rises, UpArrow holds, Mid returns.
        Assert.Equal(new[] { 1.325, 1.325, 0.075, -1.175, -1.175, -1.175, 0.075, 1.325, 1.325, 0.075 }, lanes);
        Zombies()[0].transform.position = new Vector3(3, -1.175f, 10);
        Host.Tap(Zombies()[0]);
        Assert.Equal(-1.175, Math.Round(player.position.y, 3));
    }

    [Fact]
    public void TouchingAZombieEndsTheRunBanksTheScoreAndGroansWithSfxOn()
    {
        Menu("{\"currency\":10,\"totalscore\":20,\"attempts\":2,\"bestscore\":5}");
        PlayUntilCaught(7);
        Assert.Equal("Main Menu", Scene);
        // After scoring 7: currency 10+7, total 20+7, attempts 2+1, best max(5,7). The next run of
        // 3 gives 20, 30, 4 and keeps 7.
        Assert.Equal(new float[] { 17, 27, 3, 7 }, new[] { GameManager.Currency, GameManager.TotalScore, GameManager.Attempts, GameManager.BestScore });
        Assert.Equal("ZombieSFX", Sounds().Last());
        GameManager.SFX = false;
        PlayUntilCaught(3);
        Assert.Equal(new float[] { 20, 30, 4, 7 }, new[] { GameManager.Currency, GameManager.TotalScore, GameManager.Attempts, GameManager.BestScore });
        // With SFX off, the second run adds no further groan.
        Assert.Single(Sounds(), "ZombieSFX");
    }

    [Fact]
    public void TouchingTheCanvasRaisesTouched()
    {
        Menu();
        Play();
        // It is cleared first so that only the tap can set it.
        Player.Touched = false;
        Tap("Canvas");
        Assert.True(Player.Touched);
    }
}
