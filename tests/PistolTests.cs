/*
 * Loaded puts a pistol in a quick slot and a cartridge with the given humidity in the inventory,
 * then draws and reloads the pistol, checking that the cartridge is used up. The tests then fire
 * it with a dry cartridge and with a fully damp one.
 */
using UnityEngine;
using Xunit;

/// <summary>Job 17: the flare pistol, from a quick slot, with a cartridge in the inventory.</summary>
public class PistolTests : LevelTest
{
    Pistol _Pistol;

    void Loaded(int humidity)
    {
        Load(true);
        Take("Pistol", true);
        var cartridge = Take("Rocket");
        cartridge.GetComponent<Rocket>().humidity = humidity;
        _Pistol = _Player._ItemInHandController._Device_Pistol;
        Program.Run("key Alpha1");
        Frames(2);
        Program.Run("key R");
        Frames(3);
        Assert.True(_Pistol.GetLoaded());
        Assert.True(cartridge == null);
    }

    [Fact]
    public void AimedAndFiredTheFlareClimbsHangsAndBurnsOut()
    {
        Loaded(0);
        // Aims with the right button, then fires with the left.
        Program.Run("hold Mouse1 2 key Mouse0");
        Frames(0.2f);
        var flare = Object.FindObjectOfType<SignalFlash>();
        float start = flare.transform.position.y;
        Frames(8);
        // The flare must rise 48 to 51 units in 8 s and stay at that height 12 s later, then be
        // gone within another 6 s.
        Assert.InRange(flare.transform.position.y - start, 48f, 51f);
        Frames(12);
        Assert.InRange(flare.transform.position.y - start, 48f, 51f);
        Frames(6);
        Assert.True(flare == null);
        Assert.False(_Pistol.GetLoaded());
    }

    [Fact]
    public void ADampCartridgeMisfiresAndWithNoneLeftRLoadsNothing()
    {
        Loaded(100);
        Program.Run("hold Mouse1 2 key Mouse0");
        Frames(3);
        Assert.True(Object.FindObjectOfType<SignalFlash>() == null);
        Assert.False(_Pistol.GetLoaded());

        Program.Run("key R");
        Frames(3);
        Assert.False(_Pistol.GetLoaded());
        Assert.False(_Player.reloaditem);
    }
}
