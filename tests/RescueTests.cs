using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Job 18: the helicopter comes when its timer runs out.</summary>
public class RescueTests : LevelTest
{
    [Fact]
    public void WithAFlareUpItLandsOnTheFloeAndWalkingIntoItEndsTheRun()
    {
        Load(true);
        var heli = Object.FindObjectOfType<HelicopterMain>();
        var pistol = _Player._ItemInHandController._Device_Pistol;
        Object.Instantiate(pistol._SignalFlash, pistol._SpawnPoint.position, pistol._SpawnPoint.rotation);
        heli.Timer = 0.5f;
        for (int s = 0; s < 150 && !heli._EndTrigger.enabled; s++) Frames(1, 0.05f);

        // On the floe out there, not on the home field with the tent.
        Vector3 floe = GameObject.Find("IceFloe").transform.position;
        Assert.InRange((heli.transform.position - floe).magnitude, 0f, 0.5f);
        Assert.True(heli._EndTrigger.enabled);

        // The player faces -z: he walks up to it from the far side.
        _Player.transform.position = floe + new Vector3(0, 0, 9);
        Program.Run("hold W 5");
        Frames(4);
        Assert.Equal("Statistic", SceneManager.GetActiveScene().name);
        Assert.Equal(0, StatisticMenu.SceneID);
    }

    [Fact]
    public void WithNoFlareItFliesPastAndComesBackLater()
    {
        Load(outside: false);
        var heli = Object.FindObjectOfType<HelicopterMain>();
        heli.Timer = 0.5f;
        Frames(1);
        Assert.True(heli._Body.activeSelf);

        Frames(30, 0.05f);
        Assert.False(heli._Body.activeSelf);
        Assert.False(heli._EndTrigger.enabled);
        Assert.InRange(heli.Timer, 4290f, 6000f);
    }
}
