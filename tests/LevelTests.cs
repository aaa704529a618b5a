using UnityEngine;
using Xunit;

public class LevelTests : GameFolder
{
    // The level through the host's set-up: the player starts sitting in the tent, and the HUD's
    // clock runs one game minute a second (job 6).
    [Fact]
    public void LevelStartsInTheTentAndTheClockRunsAMinuteASecond()
    {
        var player = Level();
        Assert.True(player._InPalatka);
        Assert.True(player._Animator.GetCurrentAnimatorStateInfo(0).IsName("Palatka"));

        var hud = Object.FindObjectOfType<HUD>();
        int start = int.Parse(hud._TimeH.text) * 60 + int.Parse(hud._TimeM.text);
        Frames(5);
        Assert.Equal(start + 5, int.Parse(hud._TimeH.text) * 60 + int.Parse(hud._TimeM.text));
    }
}
