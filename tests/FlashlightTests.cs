/*
 * Checks the flashlight carried and in the tent. The first test puts the light in a quick slot and
 * a spare battery in the inventory, draws the light with key 1, drains the battery by hand and
 * reloads with R. The second puts the light on the tent's mount and takes it back through the Q
 * menu.
 */
using UnityEngine;
using Xunit;

/// <summary>Job 16: the flashlight.</summary>
public class FlashlightTests : LevelTest
{
    [Fact]
    public void InHandItLightsAndDrainsAndRPutsInABatteryFromTheInventory()
    {
        Load(true);
        Take("FlashLight", true);
        var spare = Take("Battery");
        var light = _Player._ItemInHandController._Device_FlashLight;
        Program.Run("key Alpha1");
        Frames(2);
        Assert.True(light._Light.enabled);
        // The range leaves room for the charge used during the two frames.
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
        // The quick slot is freed while the light sits on the mount. It is filled again when the
        // light returns to the player's hub.
        Assert.True(_Inv._FastUseSlots[0].isFree);

        Program.Run("hold Q 0.3 click Flashlight");
        Frames(3);
        Assert.Same(_Inv._InventoryHubPlayer, item.transform.parent);
        Assert.False(lamp.activeSelf);
        Assert.False(_Inv._FastUseSlots[0].isFree);
    }
}
