using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A nightmare loaded additively as LoadSceneInScene loads it, with the persistent object beside
/// it; its ending is what LoadSceneInScene recorded (ESC or ReSleep).
/// </summary>
public abstract class NightmareTest : GameFolder
{
    protected LoadSceneInScene _LSIS;
    protected Player_Lite _Player;

    protected void Load(string scene)
    {
        Scenes.Register();
        _LSIS = Scenes.Persistent().GetComponent<LoadSceneInScene>();
        SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
        Frames(0.02f);
        _Player = Object.FindObjectOfType<Player_Lite>();
    }

    bool Flag(string name) { return (bool)typeof(LoadSceneInScene).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_LSIS); }

    /// <summary>Null while the nightmare goes on, else whether ESC called it won.</summary>
    protected bool? Ended() { return Flag("EndSleep") ? Flag("EndWin") : (bool?)null; }
    protected bool ReSlept() { return Flag("RestartSleep"); }

    protected static void Key(KeyCode k)
    {
        Input.Press(k);
        Frames(0.02f);
        Input.Release(k);
        Frames(0.02f);
    }

    /// <summary>Turns the view (as the mouse does) to the yaw and pitch of a direction.</summary>
    protected void Look(Vector3 dir)
    {
        var look = _Player.GetComponent<HeadLook_Lite>();
        Vector3 e = Quaternion.LookRotation(dir).eulerAngles;
        Input.SetAxis("Mouse X", Mathf.DeltaAngle(look._Y, e.y));
        Input.SetAxis("Mouse Y", -Mathf.DeltaAngle(look._X, e.x));
        Frames(0.02f);
    }

    /// <summary>ShipV1: runs at the door, turning toward it, until the nightmare ends or 20 s pass.</summary>
    protected void RunToTheDoor()
    {
        Vector3 door = Object.FindObjectOfType<NM_ship_door>().transform.position;
        Input.Press(KeyCode.W);
        Input.Press(KeyCode.LeftShift);
        for (float t = 0; t < 20 && Ended() == null; t += 0.02f)
            Look(new Vector3(door.x - _Player.transform.position.x, 0, door.z - _Player.transform.position.z));
    }
}

/// <summary>Job 22, "ShipV1".</summary>
public class ShipV1Tests : NightmareTest
{
    [Fact]
    public void GettingUpAndRunningToTheDoorWins()
    {
        Load("ShipV1");
        Frames(2);
        Key(KeyCode.Space);
        Frames(4);
        RunToTheDoor();
        Assert.True(Ended() == true);
        Assert.False(ReSlept());
    }

    [Fact]
    public void TheShipRunsDownAPlayerWhoStandsAndTheSceneRestarts()
    {
        Load("ShipV1");
        Frames(2);
        Key(KeyCode.Space);
        Frames(25);
        Assert.True(_Player._Dead);
        Assert.True(ReSlept());
        Assert.Null(Ended());
    }
}

/// <summary>Job 23, "Snowballs".</summary>
public class SnowballsTests : NightmareTest
{
    [Fact]
    public void ASnowballTakenFromThePileDownsAZombie()
    {
        Load("Snowballs");
        var zs = Object.FindObjectOfType<NM_snowball_ZombieSpawner>();
        // To the pile on the right, until the view on it says what E does.
        Vector3 pile = new Vector3(4, 1, -6);
        Input.Press(KeyCode.W);
        for (float t = 0; t < 5 && _Player._HUD._InfoTargetText == ""; t += 0.02f) Look(pile - _Player._Cam.transform.position);
        Key(KeyCode.E);
        Input.Release(KeyCode.W);
        Frames(2);
        Transform hand = _Player._PlayerIK._PointForItemR.transform;
        Assert.NotNull(hand.GetComponentInChildren<NM_snowball>());

        // The first zombie rises out of the ice at 10 s and stands 2 s: aim at it there.
        Frames(10.5f - Time.time);
        NM_snowballZombie z = Object.FindObjectOfType<NM_snowballZombie>();
        Vector3 target = z.transform.position + Vector3.up;
        Look(target - _Player._Cam.transform.position);
        Frames(0.3f);
        // The throw goes along the view and 0.16 up, from the hand: the view is set so it meets
        // the zombie.
        Vector3 from = hand.position + hand.up * 0.05f - _Player.transform.right * 0.14f;
        Vector3 v = target - from;
        float a = (0.32f * v.y + Mathf.Sqrt(0.1024f * v.y * v.y + 4 * v.sqrMagnitude * 0.9744f)) / (2 * v.sqrMagnitude);
        Look(a * v - 0.16f * Vector3.up);
        Key(KeyCode.Mouse0);
        Frames(1.5f);
        Assert.True(z == null);
        Assert.Equal(19, zs.GetZcountD());
    }

    [Fact]
    public void TheTentFallingLoses()
    {
        Load("Snowballs");
        Text hp = Object.FindObjectsOfType<Text>().Single(t => t.name == "TentHP");
        Assert.Equal("Tent: 100", hp.text);
        for (float t = 0; t < 200 && !ReSlept(); t += 0.1f) Frames(0.1f);
        Assert.True(ReSlept());
        Assert.True(float.Parse(hp.text.Substring(6)) <= 0);
        Assert.Null(Ended());
    }
}
