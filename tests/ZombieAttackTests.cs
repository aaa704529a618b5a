/*
 * Plays the nightmare Zombie attack with the drill. Swing is one left-button attack plus time for
 * it to finish. The first test swings only at zombies within 1.6 units and counts those each swing
 * destroys; it expects 20 kills, a win and full health. The second test never fights and expects
 * death and a loss.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 24, "Zombie attack": the ice drill against the zombies.</summary>
public class ZombieAttackTests : NightmareTest
{
    NM_ZA_Zombie[] Zombies() { return Object.FindObjectsOfType<NM_ZA_Zombie>(); }

    void Swing()
    {
        Key(KeyCode.Mouse0);
        Frames(1.2f);
    }

    [Fact]
    public void TheDrillKillsTheZombiesItReachesAndAllDownWins()
    {
        Load("Zombie attack");
        // The player gets up with the drill; the first zombie rises 12 units ahead at 10 s.
        Frames(11);
        NM_ZA_Zombie first = Zombies().Single();
        Swing();
        Assert.True(first != null, "a swing that does not reach leaves the zombie standing");

        int killed = 0;
        for (float t = 0; t < 260 && Ended() == null; t += 0.1f)
        {
            var near = Zombies().Where(z => Vector3.Distance(z.transform.position, _Player.transform.position) < 1.6f).ToArray();
            if (near.Length == 0) { Frames(0.1f); continue; }
            Swing();
            // Counted from the array taken before the swing, so a zombie the swing destroyed
            // compares equal to null.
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
        Load("Zombie attack");
        Image hp = Object.FindObjectsOfType<Image>().Single(i => i.name == "HP");
        for (float t = 0; t < 200 && Ended() == null; t += 1) Frames(1);
        Assert.True(hp.fillAmount <= 0);
        Assert.True(_Player._Dead);
        Assert.True(Ended() == false);
    }
}
