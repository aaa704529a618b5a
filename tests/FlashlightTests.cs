using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The level as the host sets it up, with things from the ice put where taking them puts them:
/// the grids, or a quick slot as the tent's mount gives the flashlight back.
/// </summary>
public abstract class LevelGame : GameFolder
{
    protected Player _Player;
    protected InventoryMain _Inventory;

    protected void Load(bool outside = true)
    {
        Scenes.Register();
        SceneManager.LoadScene("LVL");
        Frames(0.1f);
        _Player = Object.FindObjectOfType<Player>();
        _Inventory = _Player._Inventory;
        if (!outside) return;
        Program.Run("hold Q 0.3 click ExitTent");
        Frames(3);
    }

    protected GameObject Take(string name, bool quick = false)
    {
        var item = Object.FindObjectsOfType<ObjectItem>().First(i => i.name == name && i.transform.parent == null).gameObject;
        Assert.True(quick ? _Inventory.AddToFastSlot(item) : _Inventory.AddToInventoryPlayer(item));
        return item;
    }
}

/// <summary>Job 16: the flashlight.</summary>
public class FlashlightTests : LevelGame
{
    [Fact]
    public void InHandItLightsAndDrainsAndRPutsInABatteryFromTheInventory()
    {
        Load();
        Take("FlashLight", true);
        var spare = Take("Battery");
        var light = _Player._ItemInHandController._Device_FlashLight;
        Program.Run("key Alpha1");
        Frames(2);
        Assert.True(light._Light.enabled);
        Assert.InRange(light._Battery._PowerLVL, 97f, 99.5f);

        // Run down, it goes out and the hint names the reload key.
        light._Battery._PowerLVL = 0.5f;
        Frames(1);
        Assert.False(light._Light.enabled);
        Assert.Equal(loc_settext.GetText("ItemReload") + ": R", _Player._HUD._ReloadText.text);
        Program.Run("key R");
        Frames(4);
        Assert.Same(spare, light._Battery.gameObject);
        Assert.True(light._Light.enabled);
        Assert.False(_Player._HUD._ReloadText.gameObject.activeSelf);

        // With no battery left R changes nothing, and the light can still be put away.
        Program.Run("key R");
        Frames(4);
        Assert.Same(spare, light._Battery.gameObject);
        Program.Run("key Alpha1");
        Frames(2);
        Assert.False(light._Show);
        Assert.False(_Player.reloaditem);
    }

    [Fact]
    public void InTheTentItIsPutDownOnItsMountAndTakenBack()
    {
        Load(outside: false);
        var item = Take("FlashLight", true);
        var mount = Object.FindObjectOfType<Palatka>()._FlashlightPos;
        var lamp = item.GetComponent<FlashLightItemLight>()._Light;

        Program.Run("hold Q 0.3 click Flashlight");
        Frames(3);
        Assert.Same(mount, item.transform.parent);
        Assert.True(lamp.activeSelf);
        Assert.True(_Inventory._FastUseSlots[0].isFree);

        Program.Run("hold Q 0.3 click Flashlight");
        Frames(3);
        Assert.Same(_Inventory._InventoryHubPlayer, item.transform.parent);
        Assert.False(lamp.activeSelf);
        Assert.False(_Inventory._FastUseSlots[0].isFree);
    }
}
