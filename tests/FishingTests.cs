/*
 * Drives fishing inside the tent through the host's commands. FishingOn opens fishing from the Q
 * menu, checks the idle fishing state and the rod's line, and sets _Rod, which PullOnABite reads
 * and so must be set first. PullOnABite waits for the rod to report a bite and then pulls with the
 * left mouse button. Fish counts the fish the inventory finds.
 */
using UnityEngine;
using Xunit;

/// <summary>Job 14: fishing in the tent.</summary>
public class FishingTests : LevelTest
{
    PlayerPalatka.RybalkaClass _Rod;

    void FishingOn()
    {
        Load(false);
        _Rod = _Player._PlayerPalatka._RybalkaSettings;
        Run("hold Q 0.3 click Fishing");
        Frames(2);
        Assert.True(State("IdleRybalka"));
        Assert.True(_Rod._YdkaBlyat.gameObject.activeInHierarchy);
    }

    // The first bite comes 70 s into the level: the bites' "hour" of 60 s, then 10 s.
    void PullOnABite()
    {
        // Stops as soon as _Kluet is set, or after 120 s, so a level that never bites fails on the
        // Dostat check instead of hanging.
        for (float t = 0; t < 120 && !_Rod._Kluet; t += 0.1f) Frames(0.1f, 0.1f);
        Run("key Mouse0");
        Assert.True(State("Dostat"));
        Frames(3);
    }

    /// <summary>
    /// A null result from the search counts as no fish.
    /// </summary>
    static int Fish(InventoryMain im) { var l = im.FindInInventory("Fish"); return l == null ? 0 : l.Count; }

    [Fact]
    public void RightMouseTeasesAPullOnABiteLandsAFishInTheTent()
    {
        FishingOn();
        Input.Press(KeyCode.Mouse1);
        Frames(0.1f);
        Assert.True(_Player._Animator.GetBool("Rybalka_Draznit"));
        Input.Release(KeyCode.Mouse1);

        // Without a bite the pull comes up empty.
        Run("key Mouse0");
        Assert.True(State("NeDostat"));
        Frames(2);
        Assert.Equal(0, Fish(_Player._Inventory));

        PullOnABite();
        Assert.Equal(1, Fish(_Player._Inventory));
        Assert.NotNull(_Player._Inventory._PalatkaSlots[0].GetComponentInChildren<InventoryItem>());

        Run("hold Q 0.3 click Fishing");
        Frames(2);
        Assert.False(_Player._PlayerPalatka._Rybalka);
        Assert.True(State("Palatka"));
        Assert.False(_Rod._YdkaBlyat.gameObject.activeInHierarchy);
    }

    [Fact]
    public void AFishCaughtIntoAFullTentIsNotKept()
    {
        FishingOn();
        // Sixteen fish fill the tent's store, so the caught fish has nowhere to go; both the
        // inventory and the scene must then still hold exactly 16 fish items.
        for (int i = 0; i < 16; i++) _Player._Inventory.AddToInventoryPalatka(Object.Instantiate(_Rod._Fish));
        // A bite at once.
        _Rod._KlevTime = _Rod._TimeToKluet = 0;
        PullOnABite();
        Assert.Equal(16, Fish(_Player._Inventory));
        Assert.Equal(16, Object.FindObjectsOfType<FishItem>().Length);
    }
}
