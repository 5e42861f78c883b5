/*
 * Checks the three ways a survival match ends: played to its end within 60 s, ended by the
 * player's death, or left by a sudden exit. Callbacks collect the start, each competitor score and
 * any result, the console is captured for the log, and PlaySeconds moves game time on between
 * pushes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FOnSurvival;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its clock and routines in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FOnSurvivalSimulationTests
{
    List<int> competitorScores = new List<int>();
    List<SurvivalFinishInformation> results = new List<SurvivalFinishInformation>();
    StringWriter log = new StringWriter();
    Action<PlayerAddScoreInformation> pushAddScore;
    Action pushPlayerDead, pushExitSuddenly;
    SurvivalStartInformation started;
    bool exitFinished;

    /// <summary>
    /// xUnit builds a new instance per test, so each test gets its own match and log; SetOut comes
    /// first so every logged line is captured.
    /// </summary>
    public FOnSurvivalSimulationTests()
    {
        Console.SetOut(log);
        FOnSurvivalSimulation.StartGame(start => started = start, ref pushAddScore, competitor => competitorScores.Add(competitor.score),
            ref pushPlayerDead, result => results.Add(result), ref pushExitSuddenly, () => exitFinished = true);
    }

    [Fact]
    public void MatchPlayedToItsEndIsWonWithBothScoresAndStopsUpdates()
    {
        Assert.NotNull(started);
        pushAddScore(new PlayerAddScoreInformation { score = 10 });
        MonoBehaviour.PlaySeconds(30);
        pushAddScore(new PlayerAddScoreInformation { score = 20, isHeadshot = true });
        MonoBehaviour.PlaySeconds(30);

        SurvivalFinishInformation result = Assert.Single(results);
        Assert.True(result.isWon);
        Assert.Equal(30, result.yourscore);
        Assert.Equal(1, result.yourheadshot);
        Assert.Equal(13, result.competitorscore);
        // Each update raises the competitor by one; 13 updates by 60 s, 3 by 12 s and 2 by 7 s fit
        // one at the start and one every 5 s.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 }, competitorScores);
        Assert.Contains("add 20 score point and isHeadshot=True", log.ToString());

        // Two more minutes bring no competitor update and no second result, so a finished match
        // stops updating.
        MonoBehaviour.PlaySeconds(120);
        Assert.Equal(13, competitorScores.Count);
        Assert.Single(results);
    }

    [Fact]
    public void PlayerDeadLosesWithTheScoresSoFarAndStopsTheSimulator()
    {
        pushAddScore(new PlayerAddScoreInformation { score = 5, isHeadshot = true });
        MonoBehaviour.PlaySeconds(12);
        pushPlayerDead();

        SurvivalFinishInformation result = Assert.Single(results);
        // Lost although 5 beats the competitor's 3: death ends the match as a loss.
        Assert.False(result.isWon);
        Assert.Equal(5, result.yourscore);
        Assert.Equal(1, result.yourheadshot);
        Assert.Equal(3, result.competitorscore);
        Assert.Contains("Player dead", log.ToString());

        MonoBehaviour.PlaySeconds(120);
        Assert.Equal(3, competitorScores.Count);
        Assert.Single(results);
    }

    [Fact]
    public void ExitSuddenlyStopsTheSimulatorWithoutAResultAndTellsTheExitFinished()
    {
        MonoBehaviour.PlaySeconds(7);
        pushExitSuddenly();
        // Checked before any time passes, so the exit callback must run inside pushExitSuddenly
        // itself.
        Assert.True(exitFinished);
        MonoBehaviour.PlaySeconds(120);

        Assert.Empty(results);
        Assert.Equal(2, competitorScores.Count);
        Assert.Contains("Player has exit suddenly", log.ToString());
    }
}
