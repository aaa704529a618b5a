using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Job 13: out of the tent and in again; sleep.</summary>
public class TentTests : LevelTest
{
    [Fact]
    public void TheMenuTakesThePlayerOutAndEAtTheDoorBringsHimBack()
    {
        Load(false);
        LeaveTent(6);
        Assert.False(_Player._InPalatka);
        Assert.True(State("Idle"));
        Assert.Equal(_Player._Palatka._InPoint.transform.position, _Player.transform.position);

        // He stands with his back to the door: turned round, the HUD offers it.
        Run("mouse 180 0");
        Frames(0.5f);
        Assert.Equal("Use", _Player._HUD._InfoTargetText);
        Run("key E");
        Frames(5);
        Assert.True(_Player._InPalatka);
        Assert.True(State("Palatka"));
    }

    // The night lasts 480 game minutes at timeScale 50. (With nightmares on, the night loads one
    // of them: WakingTests.)
    [Fact]
    public void WithoutNightmaresTheNightIsAFullRest()
    {
        Load(false);
        GameSettings.SetOnNM(false);
        float start = _Player._WorldControler.MinTick;
        // Sleep is offered only below 10 power.
        Run("hold Q 0.3 click Sleep");
        Assert.False(_Player._IsSleep);
        _Player._PlayerStats._Power = 5;
        Run("hold Q 0.3 click Sleep");
        Assert.True(_Player._IsSleep);
        Frames(14, 0.1f);
        Assert.False(_Player._IsSleep);
        Assert.True(_Player._PlayerStats._Power > 95);
        Assert.InRange(_Player._WorldControler.MinTick - start, 480, 560);
        Assert.Equal("LVL", SceneManager.GetActiveScene().name);
    }
}
