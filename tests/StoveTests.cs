/*
 * Exercises the tent stove through the Q menu. AtTheStove, called after Load, moves the given
 * objects into the tent store and opens the cooking state. One test pushes the flame past both of
 * its limits, checks that the tent warms, and refills gas from a can; the other cleans, fries and
 * eats fish. States gives the fish states sorted, so the checks don't depend on slot order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 15: the stove in the tent.</summary>
public class StoveTests : LevelTest
{
    Burner _Burner;

    // The things put in the tent's store, then the stove menu.
    void AtTheStove(params GameObject[] inTent)
    {
        _Burner = _Player._Palatka._Burner;
        foreach (var go in inTent) _Player._Inventory.AddToInventoryPalatka(go);
        Run("hold Q 0.3 click Cooking");
        Frames(2);
        Assert.True(State("IdleGorelka"));
    }

    [Fact]
    public void TheFlameGoesFromZeroToThreeWarmsTheTentAndTheGasComesFromACan()
    {
        Load(false);
        var can = Object.FindObjectOfType<Gasbag>();
        AtTheStove(can.gameObject);
        // Four presses of FlamePlus, but the level stops at 3; likewise, four presses of
        // FlameMinus stop at 0.
        Run("hold Q 0.3 click Burner; click FlamePlus; click FlamePlus; click FlamePlus; click FlamePlus");
        Assert.Equal(3, _Burner._Fire);
        Frames(5);
        Assert.True(_Player._Palatka._Temp > _Player._WorldControler._Temp + 2);
        Run("hold Q 0.3 click Burner; click FlameMinus; click FlameMinus; click FlameMinus; click FlameMinus");
        Assert.Equal(0, _Burner._Fire);

        // The can and the burner swap their gas.
        _Burner.Gas = 100;
        Run("hold Q 0.3 click Burner; click GasRefill");
        Frames(4);
        // The can therefore held 500: the burner gets that amount and the can keeps the burner's
        // 100.
        Assert.Equal(500, _Burner.Gas);
        Assert.Equal(100, can._Gas);
        Assert.True(State("IdleGorelka"));
    }

    static int[] States(InventoryMain im) { return im.FindInInventory("Fish").Select(i => i.LinkOnObject.GetComponent<FishItem>().GetState()).OrderBy(s => s).ToArray(); }

    [Fact]
    public void AFishIsCleanedTheNextLeftRawTheCleanOneFriedOverTheFlameAndEaten()
    {
        Load(false);
        var fish = Object.FindObjectOfType<PlayerPalatka>()._RybalkaSettings._Fish;
        AtTheStove(Object.Instantiate(fish), Object.Instantiate(fish));
        // No frying without a flame.
        Run("hold Q 0.3 click Cooking; click FryFish");
        Assert.False(_Player._PlayerPalatka._FryFish);

        Run("hold Q 0.3 click Cooking; click CleanFish");
        Frames(3);
        Assert.True(_Player._PlayerPalatka.ChooseActive);
        Run("hold Q 0.3 click CleanFishBack");
        Frames(2);
        // One fish was cleaned to state 1, and the other was left raw at 0.
        Assert.Equal(new[] { 0, 1 }, States(_Player._Inventory));

        Run("hold Q 0.3 click Burner; click FlamePlus; click FlamePlus; click FlamePlus");
        Run("hold Q 0.3 click Cooking; click FryFish");
        Frames(10);
        // Frying takes the cleaned fish from 1 to 3 and leaves the raw one at 0.
        Assert.Equal(new[] { 0, 3 }, States(_Player._Inventory));

        Run("hold Q 0.3 click ExitKitchen");
        Frames(2);
        _Player._PlayerStats._Eda = 50;
        var cell = _Player._Inventory._PalatkaSlots.First(c => c.GetComponentInChildren<InventoryItem>() != null && c.GetComponentInChildren<InventoryItem>().LinkOnObject.GetComponent<FishItem>().GetState() == 3);
        Run("key Tab");
        Run("wait 1");
        Run("rclick " + cell.name);
        Run("click Use");
        Frames(3);
        // Eating the fried fish from 50 food gives 69 to 70, and the fish leaves the inventory.
        Assert.InRange(_Player._PlayerStats._Eda, 69, 70);
        Assert.Equal(new[] { 0 }, States(_Player._Inventory));
    }
}
