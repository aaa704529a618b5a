using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Job 25 (and ShipV1's tries): sleeping in the level's tent with nightmares on plays a nightmare
/// over the hidden level; at its end the level comes back and the player wakes with its rest.
/// </summary>
public class WakingTests : NightmareTest
{
    Player _Sleeper;
    static readonly string[] Nightmares = { "ShipV1", "Snowballs", "Zombie attack" };

    void Tent()
    {
        _Sleeper = Level();
        _LSIS = Scenes.Persistent().GetComponent<LoadSceneInScene>();
    }

    /// <summary>Sleep from the tent's action menu, tired (power 5); the nightmare that came.</summary>
    string Sleep()
    {
        _Sleeper._PlayerStats._Power = 5;
        Program.Run("hold Q 0.3 click Sleep");
        Frames(14);
        _Player = Object.FindObjectOfType<Player_Lite>();
        return SceneManager.GetActiveScene().name;
    }

    void UntilAwake() { for (float t = 0; t < 300 && _Sleeper._IsSleep; t += 0.5f) Frames(0.5f); }

    [Fact]
    public void ALostNightmareGivesTheLevelBackWithTheLossRestAndTheNextSleepDrawsTheOther()
    {
        Tent();
        // ShipV1 has its own test below; of the other two, each is drawn once.
        _LSIS.selLVL.Remove(0);
        Scene level = SceneManager.GetActiveScene();
        var roots = level.GetRootGameObjects().ToDictionary(g => g, g => g.activeSelf);
        float moral = _Sleeper._PlayerStats._Moral;

        string first = Sleep();
        Assert.Contains(first, Nightmares);
        Assert.False(_Sleeper.gameObject.activeInHierarchy);
        Assert.Equal("SceneSaver", level.GetRootGameObjects().Single().name);

        // Doing nothing loses.
        UntilAwake();
        Assert.False(_Sleeper._IsSleep);
        Assert.False(SceneManager.GetSceneByName(first).IsValid());
        Assert.Equal(level, SceneManager.GetActiveScene());
        Assert.Equal(roots, level.GetRootGameObjects().ToDictionary(g => g, g => g.activeSelf));
        Assert.True(_Sleeper._Animator.GetCurrentAnimatorStateInfo(0).IsName("Palatka"));
        Assert.Equal(75, _Sleeper._PlayerStats._Power, 0);
        Assert.Equal(moral - 20, _Sleeper._PlayerStats._Moral, 0);

        Assert.Equal(Nightmares.Skip(1).Single(n => n != first), Sleep());
    }

    /// <summary>Gets up and stands till the ship runs him down; then the next try's player, if any.</summary>
    void RunDown()
    {
        Player_Lite dead = _Player;
        Frames(1);
        Key(KeyCode.Space);
        for (float t = 0; t < 40 && dead != null; t += 0.5f) Frames(0.5f);
        Frames(0.1f);
        _Player = Object.FindObjectOfType<Player_Lite>();
    }

    [Fact]
    public void ShipV1EndsLostAtTheThirdDeathAndItsDoorWakesWithTheWinsRest()
    {
        Tent();
        _LSIS.selLVL.RemoveAll(i => i != 0);
        Assert.Equal("ShipV1", Sleep());
        RunDown();
        RunDown();
        Assert.Equal("ShipV1", SceneManager.GetActiveScene().name);
        Assert.True(_Player != null && !_Player._Dead);
        RunDown();
        Assert.Null(_Player);
        UntilAwake();
        Assert.False(_Sleeper._IsSleep);

        _LSIS.selLVL.RemoveAll(i => i != 0);
        Assert.Equal("ShipV1", Sleep());
        Frames(1);
        Key(KeyCode.Space);
        Frames(4);
        RunToTheDoor();
        Input.Release(KeyCode.W);
        Input.Release(KeyCode.LeftShift);
        UntilAwake();
        // The loss left morale 80; the win gives 20 and full power, less the cap that morale 80
        // keeps off it until the stats next look at morale.
        Assert.Equal(100, _Sleeper._PlayerStats._Moral, 0);
        Assert.Equal(80, _Sleeper._PlayerStats._Power, 0);
    }
}
