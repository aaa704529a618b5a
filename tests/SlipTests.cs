/*
 * Checks two timed effects of the player's stats in a level. Nausea caps food at 60 until it ends,
 * and the fish-eye lens stays enabled while either of its strengths is nonzero.
 */
using UnityEngine;
using Xunit;

// The plain slips mended in PlayerStats (issue 14); the score key's slip is caught by
// SteamTests.StatisticShowsTheRunsScoreWithoutSteam.
public class SlipTests : GameFolder
{
    [Fact]
    public void NauseaEndsAfterItsTimeAndFoodIsNoLongerCapped()
    {
        var stats = Level()._PlayerStats;
        stats.OnNausea();
        Frames(5, 0.5f);
        Assert.True(stats.GET_nausea);
        Assert.True(stats._Eda <= 60);
        Frames(360, 0.5f);
        Assert.False(stats.GET_nausea);
        stats._Eda = 90;
        Frames(0.2f);
        Assert.True(stats._Eda > 60);
    }

    [Fact]
    public void TheLensStaysOnUntilBothStrengthsAreZero()
    {
        var stats = Level()._PlayerStats;
        var lens = Object.FindObjectOfType<PlayerEffectsController>()._FishEye;
        stats.OnDizziness();
        while (stats.GET_dizziness) Frames(0.02f);
        Assert.True(lens.enabled);
        lens.strengthX = 0.5f;
        lens.strengthY = 0.1f;
        Frames(0.2f);
        Assert.True(lens.enabled);
        Frames(0.5f);
        Assert.False(lens.enabled);
    }
}
