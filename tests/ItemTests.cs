using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class ItemTests : LevelTest
{
    /// <summary>Crouched at (x, z), facing away from the tent, looking down (at what lies 0.7 m ahead at the default 60); then E.</summary>
    void TakeFrom(float x, float z, float seconds = 4, int down = 60)
    {
        _Player.transform.position = new Vector3(x, 0, z);
        if (!_Player._Crouch) Program.Run("key LeftControl");
        Frames(1);
        Program.Run("mouse 0 -" + down);
        Frames(0.1f);
        Program.Run("key E");
        Frames(seconds);
    }

    // Job 10: the HUD names what is aimed at; E takes a small thing into the inventory, and when
    // it is full the thing is thrown back with "InventoryIsFull".
    [Fact]
    public void ESmallThingGoesInTheInventoryOrIsThrownBackWhenItIsFull()
    {
        Load(outside: true, seed: 3);
        _Player.transform.position = new Vector3(0, 0, -4.3f);
        Program.Run("key LeftControl");
        Frames(1);
        Program.Run("mouse 0 -60");
        Frames(0.1f);
        Assert.Equal("Take", Text("InfoTarget"));
        Program.Run("key E");
        Frames(3);
        Assert.Equal("Water1", In("L1"));
        Assert.Equal("InventoryHubPlayer", Object.FindObjectOfType<WaterBottle>().transform.parent.name);

        Add("Gasbag", "FlashLight", "Battery", "Rocket");
        TakeFrom(-3, -4.3f);
        var pistol = Lying("Pistol");
        Assert.Equal("The inventory is full", Text("ExInfo"));
        Assert.False(pistol.GetComponent<Collider>().isTrigger);
        Assert.False(pistol.GetComponent<Rigidbody>().isKinematic);
    }

    // Job 10: a first-aid case gives all its pills; a crate dug out opens and spawns its loot; a
    // lunch box gives its sandwich.
    [Fact]
    public void AidCaseCrateAndLunchBoxGiveWhatTheyHold()
    {
        Load(outside: true, seed: 3);
        int pills = GameObject.Find("Aptechka").GetComponent<Aim>()._Items.Count;
        TakeFrom(-4, -6.3f);
        Assert.Equal(pills, Object.FindObjectsOfType<InventoryItem>().Count(i => i.Name.StartsWith("Tabletka")));
        Assert.Equal("Untagged", GameObject.Find("Aptechka").tag);

        var crate = GameObject.Find("Crate").GetComponent<BoxItem>();
        crate._Block1_percent = crate._Block2_percent = crate._Block3_percent = 100;
        int things = Object.FindObjectsOfType<ObjectItem>().Length;
        TakeFrom(0, -7.1f);
        Assert.Equal("Untagged", crate.tag);
        Assert.Equal(things + 4, Object.FindObjectsOfType<ObjectItem>().Length);

        // One box in ten is empty.
        bool full = GameObject.Find("LunchBox").GetComponent<LunchBox>()._Buter != null;
        TakeFrom(4, -5.3f, 6);
        Assert.Equal(full, _Inv.FindInInventory("Buter") != null);
        Assert.Equal("Untagged", GameObject.Find("LunchBox").tag);
    }

    // Job 10: Ctrl, pressed after E before the crouch has settled, lets the first-aid case go; the
    // player is free again and takes it afterwards.
    [Fact]
    public void CtrlBeforeTheGrabLetsTheAidCaseGoAndFreesThePlayer()
    {
        Load(outside: true, seed: 3);
        _Player.transform.position = new Vector3(-4, 0, -6.3f);
        Run("key LeftControl");
        Run("mouse 0 -60");
        Run("key E");
        Run("key LeftControl");
        Frames(1);
        Assert.False(_Player._Crouch || _Player._MoveController._MoveBlock);
        TakeFrom(-4, -6.3f);
        Assert.Equal("Untagged", GameObject.Find("Aptechka").tag);
    }

    // Jobs 10 and 11: the crate under the snowdrift is "NotExcavated" until the left mouse,
    // crouched at the drift, has dug the snow away; then E opens it and its loot lies beside it.
    [Fact]
    public void DiggingTheSnowOffLetsTheBuriedCrateOpen()
    {
        Load(outside: true, seed: 3);
        var crate = GameObject.Find("CrateBuried").GetComponent<BoxItem>();
        crate._Block1_percent = crate._Block2_percent = crate._Block3_percent = 100;
        TakeFrom(4, -6.6f, 0.5f, down: 50);
        Assert.Equal("Dig it out first", Text("ExInfo"));
        Assert.Equal("ItemBox", crate.tag);

        int things = Object.FindObjectsOfType<ObjectItem>().Length;
        Run("hold Mouse0 6");
        Assert.Null(GameObject.Find("SnowDrift"));
        TakeFrom(4, -6.6f, 3, down: 20);
        Assert.Equal("Untagged", crate.tag);
        Assert.Equal(things + 4, Object.FindObjectsOfType<ObjectItem>().Length);
    }

    // Job 11: Use on the chocolate bar plays the eating clip with the bar in hand, adds 40 food
    // and 10 power, and uses it up.
    [Fact]
    public void UseOnTheChocolateBarEatsItWithItsProp()
    {
        Load(outside: true, seed: 3);
        Add("Batonchik");
        _Player._PlayerStats._Eda = 50;
        _Player._PlayerStats._Power = 50;
        Program.Run("key Tab");
        Frames(1);
        Program.Run("rclick L1");
        Program.Run("click Use");
        Frames(1);
        Assert.True(_Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("EatBatonchik"));
        var bar = _Player._PlayerIK._PointForItemR.GetComponentInChildren<UsedBatonchik>();
        Assert.True(bar._Base2.activeSelf);
        Frames(2);
        Assert.True(_Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        Assert.True(bar == null);
        Assert.InRange(_Player._PlayerStats._Eda, 89, 90);
        Assert.InRange(_Player._PlayerStats._Power, 59, 60);
        Assert.Null(_Inv.FindInInventory("Batonchik"));
    }

    // Rum and water count their uses down; an empty bottle gives nothing and is kept.
    [Fact]
    public void DrinksCountDownAndAnEmptyBottleGivesNothing()
    {
        Load(outside: true, seed: 3);
        Add("Rom", "Water1");
        var water = Object.FindObjectOfType<WaterBottle>();
        water._Cold = 0;
        water.GetComponent<ObjectItem>().UseCount = 0;
        _Player._PlayerStats._Water = 50;
        Program.Run("key Tab");
        Frames(1);
        Program.Run("rclick L2");
        Program.Run("click Use");
        Frames(3);
        Assert.InRange(_Player._PlayerStats._Water, 49, 50);
        Assert.Equal("Water1", In("L2"));

        float w = _Player._PlayerStats._Water;
        Program.Run("rclick L1");
        Program.Run("click Use");
        Frames(3);
        Assert.InRange(_Player._PlayerStats._Water - w, 9, 10);
        Assert.Equal("x4", GameObject.Find("L1").GetComponentInChildren<InventoryItem>().CountText.text);
    }

    // Job 11: crouched on snow away from the tent, right mouse eats snow (+10 water) and left mouse
    // digs (each stroke costs power).
    [Fact]
    public void CrouchedOnSnowRightMouseEatsSnowAndLeftMouseDigs()
    {
        Load(outside: true, seed: 3);
        _Player.transform.position = new Vector3(-8, 0, -3);
        Program.Run("key LeftControl");
        Frames(1);
        _Player._PlayerStats._Water = 50;
        Program.Run("hold Mouse1 0.1");
        Frames(3);
        Assert.InRange(_Player._PlayerStats._Water, 59, 60);

        float power = _Player._PlayerStats._Power;
        Program.Run("hold Mouse0 2");
        Assert.True(power - _Player._PlayerStats._Power > 2.5f);
    }

    // Job 12: with Q held outside, the hood goes down and up, and the goggles down (their
    // post-effects profile) and up.
    [Fact]
    public void HoodAndGogglesGoUpAndDownFromTheActionMenu()
    {
        Load(outside: true, seed: 3);
        var profile = Object.FindObjectOfType<PostProcessingBehaviour>();
        Program.Run("hold Q 0.3 click Hood");
        Frames(2);
        Assert.False(_Player._HoodControl._Up);
        Program.Run("hold Q 0.3 click Glasses");
        Frames(3);
        Assert.Equal("ProfileGlasses", profile.profile.name);
        Program.Run("hold Q 0.3 click Hood");
        Frames(2);
        Assert.True(_Player._HoodControl._Up);
        Program.Run("hold Q 0.3 click Glasses");
        Frames(3);
        Assert.Equal("Profile", profile.profile.name);
        Assert.True(_Player._HandsFree);
    }
}
