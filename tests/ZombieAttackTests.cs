using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Job 24: the "Zombie attack" nightmare, loaded additively as LoadSceneInScene loads it, with
/// the persistent object beside it; the ending is what LoadSceneInScene.ESC records.
/// </summary>
public class ZombieAttackTests : GameFolder
{
    LoadSceneInScene _LSIS;
    Transform _Player;

    void Load()
    {
        Scenes.Register();
        _LSIS = Scenes.Persistent().GetComponent<LoadSceneInScene>();
        SceneManager.LoadSceneAsync("Zombie attack", LoadSceneMode.Additive);
        Frames(0.02f);
        _Player = Object.FindObjectOfType<NM_ZA_Bur>().transform;
    }

    // What ESC recorded: null while the nightmare goes on, else whether it was won.
    bool? Ended()
    {
        var f = typeof(LoadSceneInScene).GetField("EndSleep", BindingFlags.Instance | BindingFlags.NonPublic);
        if (!(bool)f.GetValue(_LSIS)) return null;
        return (bool)typeof(LoadSceneInScene).GetField("EndWin", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_LSIS);
    }

    NM_ZA_Zombie[] Zombies() { return Object.FindObjectsOfType<NM_ZA_Zombie>(); }

    void Swing()
    {
        Input.Press(KeyCode.Mouse0);
        Frames(0.02f);
        Input.Release(KeyCode.Mouse0);
        Frames(1.2f);
    }

    [Fact]
    public void TheDrillKillsTheZombiesItReachesAndAllDownWins()
    {
        Load();
        // The player gets up with the drill; the first zombie rises 12 units ahead at 10 s.
        Frames(11);
        NM_ZA_Zombie first = Zombies().Single();
        Swing();
        Assert.True(first != null, "a swing that does not reach leaves the zombie standing");

        int killed = 0;
        for (float t = 0; t < 260 && Ended() == null; t += 0.1f)
        {
            var near = Zombies().Where(z => Vector3.Distance(z.transform.position, _Player.position) < 1.6f).ToArray();
            if (near.Length == 0) { Frames(0.1f); continue; }
            Swing();
            killed += near.Count(z => z == null);
        }
        Assert.True(first == null);
        Assert.Equal(20, killed);
        Assert.True(Ended() == true);
        Assert.Equal(1f, Object.FindObjectsOfType<Image>().Single(i => i.name == "HP").fillAmount, 2);
    }

    [Fact]
    public void ThePlayerWhoDoesNotFightIsKilledAndLoses()
    {
        Load();
        Image hp = Object.FindObjectsOfType<Image>().Single(i => i.name == "HP");
        for (float t = 0; t < 200 && Ended() == null; t += 1) Frames(1);
        Assert.True(hp.fillAmount <= 0);
        Assert.True(Ended() == false);
    }
}
