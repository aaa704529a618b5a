using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : LevelTest
{
    // Job 9: in the tent, Tab opens both screens; an item moves between the grids, the tent's
    // store and the quick slots (only hand items go there), a 2x2 item only where it fits; hovering
    // shows the name and the item's own info; Tab closes it again, and the item menu with it.
    [Fact]
    public void TabOpensItAndItemsMoveByDragAndDropWhereTheyFit()
    {
        Load(outside: false, seed: 3);
        Add("FlashLight", "Water1", "Gasbag");
        Program.Run("key Tab");
        Frames(1);
        Assert.Equal(250, _Inv._PlayerScreen.anchoredPosition.x);
        Assert.Equal(-250, _Inv._PalatkaScreen.anchoredPosition.x);

        Program.Run("drag L1 Q1");
        Program.Run("drag L2 Q2");
        Assert.Equal("FlashLight", In("Q1"));
        Assert.Equal("Water1", In("L2"));

        // The gas bag (R1-R4) into the store from P1: it takes P1, P2, P5 and P6, and lies in the
        // tent; from P6 to P4 it would stick out of the row.
        Program.Run("drag R4 P1");
        Assert.Equal("Gasbag", In("P6"));
        Assert.True(new[] { "P1", "P2", "P5", "P6" }.All(c => !GameObject.Find(c).GetComponent<InventoryCell>().isFree));
        Assert.True(GameObject.Find("R1").GetComponent<InventoryCell>().isFree);
        Assert.Equal("InventoryHubPalatka", Object.FindObjectsOfType<Gasbag>().Single(g => g.transform.parent != null).transform.parent.name);
        Program.Run("drag P6 P4");
        Assert.Equal("Gasbag", In("P6"));

        GameObject.Find("L2").GetComponentInChildren<InventoryItem>().LinkOnObject.GetComponent<WaterBottle>()._Cold = 80;
        Program.Run("hover L2");
        Assert.Equal("Water:\nFrozen", Text("ItemInfoText"));
        Program.Run("hover Q1");
        Assert.Equal("Flashlight", Text("ItemInfoText"));

        // The item menu opens under the pointer and closes as the pointer leaves it: for another
        // cell, or as closing the inventory locks the cursor.
        Program.Run("rclick L2");
        Program.Run("hover Q1");
        Assert.False(_Inv._ItemDD.gameObject.activeSelf);
        Program.Run("rclick L2");
        Program.Run("key Tab");
        Assert.Throws<System.ArgumentException>(() => Program.Run("click Use"));
        Frames(1);
        Assert.Equal(-1200, _Inv._PlayerScreen.anchoredPosition.x);
        Assert.False(_Inv._ItemInfoWind.activeSelf);
    }

    // Right-click gives the menu; Drop is refused in the tent and outside puts the thing on the
    // ice a metre before the player, solid again, and frees its cell.
    [Fact]
    public void DropPutsTheThingBeforeThePlayerButNotInTheTent()
    {
        Load(outside: false, seed: 3);
        Add("Battery");
        Program.Run("key Tab");
        Frames(1);
        Program.Run("rclick L1");
        Assert.False(GameObject.Find("Drop").GetComponent<Button>().interactable);
        Program.Run("key Tab");
        LeaveTent();

        Program.Run("key Tab");
        Frames(1);
        Program.Run("rclick L1");
        Program.Run("click Drop");
        var battery = Lying("Battery");
        Assert.Equal(_Player.transform.position + _Player.transform.forward, battery.transform.position);
        Assert.False(battery.GetComponent<Collider>().isTrigger);
        Assert.False(battery.GetComponent<Rigidbody>().isKinematic);
        Assert.True(GameObject.Find("L1").GetComponent<InventoryCell>().isFree);
        Assert.False(_Inv._ItemDD.gameObject.activeSelf);
    }
}
