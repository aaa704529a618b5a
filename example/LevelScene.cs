/*
 * Builds the playable level in code. Scenes.Level runs the shared setup, then LevelBuilder.Build
 * creates the ice and sky, the tent, the rigged player with camera and scripts, the HUD, inventory
 * and menu canvases, the things on the ice, the helicopter and the scenery. Build's steps share
 * state through the builder's fields: Tent sets _tent, Player sets _player, _cam, _anim, _ik and
 * the hand bones, and later steps read them, so the steps must run in order. Small static helpers
 * add colliders, bodies and renderers, and each renderer's materials are looked up by the object's
 * name. The player's animator gets its states, transitions and clip events from a table built
 * here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static partial class Scenes
{
    /// <summary>
    /// The level ("LVL", "LVL 1", "LVL 2"): the ice field with the tent and the player sitting in
    /// it, the world and its sky, the HUD, inventory, action and in-game menus, the things lying
    /// on the ice and the helicopter.
    /// </summary>
    static void Level()
    {
        // Scenes.Persistent runs before the builder, so whatever it creates already exists when
        // the level's parts are made.
        Persistent();
        new LevelBuilder().Build();
        // The holder that LoadSceneInScene parks the level's root objects under while a nightmare runs.
        new GameObject("SceneSaver").tag = "SceneSaver";
    }
}

/// <summary>
/// Makes the level's objects; the parts refer to each other through these fields. The tent's door
/// faces -z; the things to take lie on the ice in front of it.
/// </summary>
sealed class LevelBuilder
{
    /// <summary>
    /// Tent and Player fill these in, and the later steps of Build read them; each one is null
    /// until its step has run.
    /// </summary>
    GameObject _player, _cam, _tent;
    Animator _anim;
    PlayerIK _ik;
    Transform _leftHand, _rightHand;

    /// <summary>
    /// Short forwards to the Scenes lookups, so that each part below fits on one line.
    /// </summary>
    static Material M(string n) { return Scenes.Material(n); }
    static AudioClip C(string n) { return Scenes.Clip(n); }
    /// <summary>
    /// Takes the position as three floats and passes it on as one Vector3; a null parent makes a
    /// root object.
    /// </summary>
    static GameObject Obj(string n, Transform p, float x = 0, float y = 0, float z = 0) { return Scenes.Obj(n, p, new Vector3(x, y, z)); }
    /// <summary>
    /// Deactivates the object and returns it, so a part can be made, switched off and stored in one
    /// expression.
    /// </summary>
    static GameObject Off(GameObject go) { go.SetActive(false); return go; }
    /// <summary>
    /// The box is solid unless trigger is true; a trigger reports overlaps but blocks neither the
    /// character nor the bodies.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        var b = go.AddComponent<BoxCollider>();
        b.size = size;
        b.isTrigger = trigger;
        return b;
    }
    /// <summary>
    /// Bodies are kinematic unless false is passed: they stay where they are placed and only
    /// scripts move them. The ragdoll bones pass false so that physics moves them.
    /// </summary>
    static Rigidbody Body(GameObject go, bool kinematic = true)
    {
        var rb = go.AddComponent<Rigidbody>();
        rb.isKinematic = kinematic;
        return rb;
    }
    /// <summary>
    /// Gives the renderer one material per slot, named after the object plus the slot index. For
    /// example, R&lt;SkinnedMeshRenderer&gt;(model, 2) on "Body" looks up "Body0" and "Body1", so
    /// renaming an object changes which materials it gets.
    /// </summary>
    static T R<T>(GameObject go, int materials = 1) where T : Renderer
    {
        var r = go.AddComponent<T>();
        var m = new Material[materials];
        for (int i = 0; i < materials; i++) m[i] = M(go.name + i);
        r.materials = m;
        return r;
    }
    /// <summary>
    /// Adds a particle system on a new child object named n.
    /// </summary>
    static ParticleSystem PS(string n, Transform p) { return Obj(n, p).AddComponent<ParticleSystem>(); }
    /// <summary>
    /// Builds 24 colours, one per hour, blending night toward day by the sine of the hour on an arc
    /// from 6 to 18. Hour 6 gives sin 0 = 0 (night), hour 9 gives sin(π/4) ≈ 0.71, hour 12 gives 1
    /// (full day) and hour 18 gives 0 again. Hours 19 to 5 give negative sines, which Max clamps to
    /// 0, so all of them are pure night.
    /// </summary>
    static List<Color> Hours(Color night, Color day)
    {
        var l = new List<Color>();
        for (int h = 0; h < 24; h++) l.Add(Color.Lerp(night, day, Mathf.Max(0, Mathf.Sin((h - 6) / 12f * Mathf.PI))));
        return l;
    }

    /// <summary>
    /// The order is a rule. Inventory reads _player and _tent, FlashLightInHand (called from
    /// Player) reads _leftHand and _anim, and Decor reads _tent, so Tent and Player must run before
    /// them.
    /// </summary>
    public void Build()
    {
        World();
        Tent();
        Player();
        Hud();
        Inventory();
        ActionMenu();
        InGameMenu();
        Things();
        Helicopter();
        Decor();
    }

    // ---- the ice, the sea, the sky and the weather ----
    void World()
    {
        // The ground the player stands on; its snow boxes become its children, and each is tagged
        // so that scripts can tell snow, ice and water apart.
        var field = new GameObject("IceField") { tag = "BigIceFloor" };
        // The home field does not drift: the helicopter never lands on it.
        field.transform.SetParent(new GameObject("StatikZone").transform);
        // The snow: four boxes around the opening at (10, 10), where the sea shows.
        foreach (var r in new[] { new Rect(-100, -100, 108.5f, 200), new Rect(11.5f, -100, 88.5f, 200), new Rect(8.5f, -100, 3, 108.5f), new Rect(8.5f, 11.5f, 3, 88.5f) })
        {
            // The rect's y becomes world z. Each box is 1 high and centred at y -0.5, so its top
            // lies at 0. Traced through, the rects cover x -100..8.5, x 11.5..100, and the strip x
            // 8.5..11.5 below z 8.5 and above z 11.5. That leaves a 3 by 3 gap from 8.5 to 11.5 on
            // both axes.
            var snow = Obj("Snow", field.transform, r.center.x, -0.5f, r.center.y);
            snow.tag = "Snow";
            Box(snow, new Vector3(r.width, 1, r.height));
        }
        // A separate 30 by 30 floe centred at (60, 60). It is not placed under StatikZone, but it
        // carries the same BigIceFloor tag, and its surface, like the snow's, is at y 0.
        var floe = Obj("IceFloe", null, 60, 0, 60);
        floe.tag = "BigIceFloor";
        var ice = Obj("Ice", floe.transform, 0, -0.5f, 0);
        ice.tag = "Ice";
        Box(ice, new Vector3(30, 1, 30));

        // The sea surface sits at y -1, a metre below the top of the ice.
        var sea = Obj("Sea", null, 0, -1, 0);
        sea.tag = "Water";
        sea.AddComponent<UnityStandardAssets.Water.Water>();
        // An opening in the ice: walking into it drops the player into the sea, whose level the
        // trigger marks.
        var hole = Obj("Polynya", null, 10, -1, 10);
        // A 3 by 3 trigger at (10, -1, 10), the same size and place as the gap left in the snow,
        // spanning y -1.5 to -0.5 below the ice top.
        Box(hole, new Vector3(3, 1, 3), true);
        hole.AddComponent<WaterLevelForPlayer>();

        var sun = Obj("Sun", null);
        var light = sun.AddComponent<Light>();
        light.type = LightType.Directional;
        // Registering this light as RenderSettings.sun ties the engine's sun shading to it;
        // WorldController gets the same object as _Sun below.
        RenderSettings.sun = light;

        // The cloud layers stack high above the field. Clouds2 is a child of Clouds at 300, so
        // MoveSky on the parent carries both; StormClouds sits lower at 280 and Stars above at
        // 400.
        var sky = Obj("Clouds", null, 0, 300, 0);
        R<MeshRenderer>(sky);
        R<MeshRenderer>(Obj("Clouds2", sky.transform));
        sky.AddComponent<MoveSky>();
        R<MeshRenderer>(Obj("StormClouds", null, 0, 280, 0)).gameObject.AddComponent<AtmosphereSky>();
        R<MeshRenderer>(Obj("Stars", null, 0, 400, 0)).gameObject.AddComponent<StarrySky>();

        // One object holds the weather: a looping AudioSource, the item deletion controller and
        // WorldController, whose fields are all assigned below in this same call.
        var go = new GameObject("WorldController");
        go.AddComponent<AudioSource>().loop = true;
        go.AddComponent<DeleteItemsController>();
        var w = go.AddComponent<WorldController>();
        w._Sun = sun;
        w._SkyMat = M("Sky");
        // Each temperature and weather setting starts as a fresh instance, so its values come from
        // that class's own initialisers.
        w._Temps = new WorldController.Temps();
        w._Storm = new WorldController.storm();
        w._WeatherGood = new WorldController.WeatherGoodClass();
        w._WeatherNormal = new WorldController.WeatherNormalClass();
        w._WeatherShit = new WorldController.WeatherShitClass();
        w._WeatherPizdec = new WorldController.WeatherPizdecClass();
        // MinTick is 9 * 60, that is 540. The _ColorOfPizdec lists blend toward dimmer day ends
        // (0.4 grey, Color.gray) than the _ColorOfDay lists (0.8 to 0.9, white); all four lists
        // hold 24 entries.
        w.MinTick = 9 * 60;
        w._ColorOfDay = Hours(new Color(0.05f, 0.05f, 0.1f), new Color(0.8f, 0.85f, 0.9f));
        w._ColorOfPizdec = Hours(new Color(0.03f, 0.03f, 0.05f), new Color(0.4f, 0.42f, 0.45f));
        w._ColorOfDayCloud = Hours(new Color(0.1f, 0.1f, 0.15f), Color.white);
        w._ColorOfPizdecCloud = Hours(new Color(0.05f, 0.05f, 0.08f), Color.gray);
        // Three snow effects sit under the controller: light, heavy, and a blizzard under its own
        // Wind child. The heavy one also gets a MeshRenderer with the material "HeavySnow0".
        w._SnowPS = PS("Snowfall", go.transform).gameObject;
        w._SnowPSshit = PS("HeavySnow", go.transform).gameObject;
        R<MeshRenderer>(w._SnowPSshit);
        w._SnowBuran = PS("Blizzard", Obj("Wind", go.transform).transform).gameObject;
        w._Tuman = Obj("Fog", go.transform);
        // The fog object's skinned renderer uses "Fog0", while _TumanMat is a separate material
        // named "Fog".
        R<SkinnedMeshRenderer>(w._Tuman);
        w._TumanMat = M("Fog");
        // The ice-crack sounds get their own source, with a set of three "Tresk" clips.
        w._TreskAS = Obj("IceCrack", go.transform).AddComponent<AudioSource>();
        w.TRESK = Scenes.Clips("Tresk", 3);
    }

    // ---- the tent, with what stands in it ----
    void Tent()
    {
        // _tent is kept for Inventory and Decor. The collider's mesh is given only a name and
        // bounds: 2.4 wide and deep, 1.4 high, centred at 0.7, so it spans y 0 to 1.4.
        _tent = new GameObject("Palatka");
        var mc = _tent.AddComponent<MeshCollider>();
        mc.sharedMesh = new Mesh { name = "Palatka", bounds = new Bounds(new Vector3(0, 0.7f, 0), new Vector3(2.4f, 1.4f, 2.4f)) };
        R<SkinnedMeshRenderer>(_tent);
        var t = _tent.transform;
        // The door: the collider that the use ray hits to go in.
        var door = Obj("Entrance", t, 0, 0.85f, -1.3f);
        // The use ray recognises the door by its "Palatka" tag. At 1.3 in front of the centre, it
        // stands just outside the walls at 1.2.
        door.tag = "Palatka";
        Box(door, new Vector3(1, 1.7f, 0.3f), true);
        door.AddComponent<UseInfoToHUD>();
        // Three inactive walls that match the bounds (sides at ±1.2, back at 1.2, each 1.4 high).
        // There is no wall on the door side. Palatka holds them as _FakeColliders.
        var fake = Off(Obj("FakeColliders", t));
        Box(Obj("WallL", fake.transform, -1.2f, 0.7f, 0), new Vector3(0.1f, 1.4f, 2.4f));
        Box(Obj("WallR", fake.transform, 1.2f, 0.7f, 0), new Vector3(0.1f, 1.4f, 2.4f));
        Box(Obj("WallBack", fake.transform, 0, 0.7f, 1.2f), new Vector3(2.4f, 1.4f, 0.1f));
        // The hub for the tent's stored things, 3 metres under the floor. Inventory finds it by
        // this exact name.
        Obj("InventoryHubPalatka", t, 0, -3, 0);
        // Palatka finds this object below by the name "Ydochka", so the two names must match and
        // this line must come first.
        R<MeshRenderer>(Obj("Ydochka", t, 0.6f, 0.05f, 0.5f));

        // Both fire objects on the stove start inactive, and the looping fire source already holds
        // its clip. _TempInSec has four values and starts at 0.
        var burner = Obj("Burner", t, -0.5f, 0.05f, 0.6f);
        burner.AddComponent<Animator>();
        var b = burner.AddComponent<Burner>();
        b._AS = burner.AddComponent<AudioSource>();
        b._ASfire = Obj("FireSound", burner.transform).AddComponent<AudioSource>();
        b._ASfire.loop = true;
        b._ASfire.clip = C("Fire");
        b._Handle = Obj("Handle", burner.transform);
        b._FireGO = Off(Obj("Fire", burner.transform, 0, 0.1f, 0));
        b._Light = Off(Obj("FireLight", burner.transform, 0, 0.2f, 0)).AddComponent<Light>();
        b._TempBox = Obj("TempBox", burner.transform);
        b._TempInSec = new[] { 0, 0.2f, 0.45f, 0.7f };
        b._StartBurnSound = C("StartBurn");
        b._HandleSound = C("Handle");
        b._ReloadOut = C("ReloadOut");
        b._ReloadIn = C("ReloadIn");

        // The points Palatka moves the player between: InPoint 1.8 in front of the centre, outside
        // the door; OutPoint at -1, just inside the door line; SitPoint 0.2 behind the centre.
        var p = _tent.AddComponent<Palatka>();
        p._FakeColliders = fake;
        p._InPoint = Obj("InPoint", t, 0, 0, -1.8f);
        p._OutPoint = Obj("OutPoint", t, 0, 0, -1f);
        p._SitPoint = Obj("SitPoint", t, 0, 0, 0.2f);
        p._PlayerY = 0;
        p._Ydochka = t.Find("Ydochka").gameObject;
        p._Burner = b;
        p._Knife = Obj("Knife", t, -0.8f, 0.02f, 0.6f);
        // ItemPos records the local position that was just set, so moving the Knife or Sito here
        // also moves the spot recorded for it.
        p._KnifePos = new Palatka.ItemPos { pos = p._Knife.transform.localPosition };
        p._Sito = Obj("Sito", t, -0.3f, 0.02f, 0.8f);
        p._SitoPos = new Palatka.ItemPos { pos = p._Sito.transform.localPosition };
        p._FishStack = Obj("FishStack", t, 0.8f, 0.02f, 0.8f);
        // The flashlight's resting spot is 1.3 up, and the DynamicPuh object at 1.4 sits at the
        // top of the tent's bounds.
        p._FlashlightPos = Obj("FlashlightPos", t, 0, 1.3f, 0).transform;
        Obj("Puh", t, 0, 1.4f, 0).AddComponent<DynamicPuh>();
    }

    // ---- the player: body, bones, camera, sounds and the scripts on him ----
    void Player()
    {
        // The player starts at (0, 0, 0.2). Because the tent stands at the origin, that is the
        // tent's SitPoint.
        _player = Obj("Player", null, 0, 0, 0.2f);
        _player.tag = "Player";
        var t = _player.transform;
        // The capsule is 1.8 high and centred at 0.9, so it spans from the feet at 0 to the top at
        // 1.8, with a radius of 0.35.
        var cc = _player.AddComponent<CharacterController>();
        cc.center = new Vector3(0, 0.9f, 0);
        cc.height = 1.8f;
        cc.radius = 0.35f;
        // A kinematic body on the root, so physics never pushes the player; the
        // CharacterController does the moving.
        Body(_player);

        // The rig: the Animator and PlayerIK are on the model, and get its clip events.
        var model = Obj("Body", t);
        _anim = model.AddComponent<Animator>();
        PlayerAnimatorTable(_anim);
        // Two material slots, "Body0" and "Body1". PlayerStats gets this renderer as _SM.
        var skin = R<SkinnedMeshRenderer>(model, 2);
        // Each bone is an empty child offset from its parent. Traced down a leg: hips at 0.95,
        // thigh -0.05 to 0.9, shin -0.45 to 0.45, foot -0.45 to 0, so the feet rest at the model's
        // base.
        Func<string, Transform, float, float, float, Transform> bone = (n, p, x, y, z) => Obj(n, p, x, y, z).transform;
        var hips = bone("hips", model.transform, 0, 0.95f, 0);
        var spine = bone("spine", hips, 0, 0.1f, 0);
        var chest = bone("chest", spine, 0, 0.2f, 0);
        var neck = bone("neck", chest, 0, 0.25f, 0);
        var head = bone("head", neck, 0, 0.1f, 0);
        // arm holds four bones per side and leg holds three: the left side is at 0..3 and 0..2,
        // the right side at 4..7 and 3..5. The left side uses x = -1, which mirrors every sideways
        // offset.
        Transform[] arm = new Transform[8], leg = new Transform[6];
        for (int s = 0; s < 2; s++)
        {
            string side = s == 0 ? ".L" : ".R";
            float x = s == 0 ? -1 : 1;
            // The left hand sums to x -0.7 (0.1 + 0.1 + 0.25 + 0.25 outward) at height 1.45 (hips
            // 0.95, spine 0.1, chest 0.2, shoulder 0.2).
            arm[s * 4] = bone("shoulder" + side, chest, 0.1f * x, 0.2f, 0);
            arm[s * 4 + 1] = bone("upper_arm" + side, arm[s * 4], 0.1f * x, 0, 0);
            arm[s * 4 + 2] = bone("forearm" + side, arm[s * 4 + 1], 0.25f * x, 0, 0);
            arm[s * 4 + 3] = bone("hand" + side, arm[s * 4 + 2], 0.25f * x, 0, 0);
            bone("palm.02" + side, arm[s * 4 + 3], 0.05f * x, 0, 0);
            // PlayerIK looks PointForItem up by name below, so the ".L" and ".R" suffixes must
            // stay.
            bone("PointForItem" + side, arm[s * 4 + 3], 0.08f * x, 0, 0.03f);
            leg[s * 3] = bone("thigh" + side, hips, 0.1f * x, -0.05f, 0);
            leg[s * 3 + 1] = bone("shin" + side, leg[s * 3], 0, -0.45f, 0);
            leg[s * 3 + 2] = bone("foot" + side, leg[s * 3 + 1], 0, -0.45f, 0);
        }
        // By the layout above, these are hand.L and hand.R.
        _leftHand = arm[3];
        _rightHand = arm[7];
        // The ragdoll: Player reads 0 hips, 1 and 10 the shins, 8 the right and 9 the left arm.
        var ragdoll = new[] { hips, leg[1], leg[0], leg[3], spine, chest, head, arm[1], arm[6], arm[2], leg[4] };
        // The entries' order is fixed by how Player reads them. Besides the indices noted above, 2
        // and 3 are the thighs and 7 is upper_arm.L. Each bone gets a non-kinematic body and a
        // 0.15 cube, stored in rdc in the same order.
        var rdc = new Collider[ragdoll.Length];
        for (int i = 0; i < ragdoll.Length; i++)
        {
            Body(ragdoll[i].gameObject, false);
            rdc[i] = Box(ragdoll[i].gameObject, Vector3.one * 0.15f);
        }
        // The hood hangs from the head bone. HoodController gets two rotation values, 0 for shown
        // and -90 for hidden.
        var hood = Obj("Hood", head);
        var hoodMain = Obj("HoodBoneMain", hood.transform);
        var hc = hood.AddComponent<HoodController>();
        hc._HoodBoneMain = hoodMain;
        hc._HoodBone = Obj("HoodBone", hoodMain.transform);
        hc._RotShow = 0;
        hc._RotHide = -90;

        // PlayerIK sits on the model beside the Animator. The feet it gets are leg[2] and leg[5],
        // the foot bones.
        _ik = model.AddComponent<PlayerIK>();
        _ik._Animator = _anim;
        _ik._LeftHand = _leftHand.gameObject;
        _ik._RightHand = _rightHand.gameObject;
        _ik._LeftFoot = leg[2].gameObject;
        _ik._RightFoot = leg[5].gameObject;
        _ik._Head = head;
        _ik._Hips = hips;
        _ik._PointForItemL = _leftHand.Find("PointForItem.L").gameObject;
        _ik._PointForItemR = _rightHand.Find("PointForItem.R").gameObject;
        // The snow in the hand is a child of the right hand, so it follows the hand, and it starts
        // inactive.
        _ik._SnowInHand = Off(Obj("SnowInHand", _rightHand));

        // The camera hangs on a pivot that HeadLook pins to the head.
        var pivot = Obj("CameraPivot", t, 0, 1.6f, 0);
        _cam = Obj("Camera", pivot.transform);
        // Tagged MainCamera, so Camera.main returns this camera.
        _cam.tag = "MainCamera";
        var camera = _cam.AddComponent<Camera>();
        _cam.AddComponent<AudioListener>();
        _cam.AddComponent<EnableCameraDepthInForward>();
        // The behaviour gets a new named profile, and PlayerEffectsController receives the same
        // instance as ppp.
        var ppb = _cam.AddComponent<PostProcessingBehaviour>();
        ppb.profile = new PostProcessingProfile { name = "Profile" };
        // Blur, Fisheye and the underwater effect start disabled. BlurOptimized goes to
        // PlayerEffectsController as _UIBlur, and the Fisheye is fetched again further down for
        // _FishEye.
        _cam.AddComponent<Blur>().enabled = false;
        var blurMenu = _cam.AddComponent<BlurOptimized>();
        blurMenu.enabled = false;
        _cam.AddComponent<Fisheye>().enabled = false;
        var uw = _cam.AddComponent<undwater>();
        uw._Mat = M("Underwater");
        uw.enabled = false;
        // The glasses hang under the camera, switched off, with the materials "Glasses0" and
        // "Glasses1". Player receives them as _GlassesObj.
        var glasses = Off(Obj("Glasses", _cam.transform));
        R<MeshRenderer>(glasses, 2);
        // HoodController's _Neck is the camera pivot, not the neck bone.
        hc._Cam = _cam;
        hc._Neck = pivot;

        // Each source sits on its own body part: breath on the root, then the head, both hands,
        // both feet, and wind on the camera pivot.
        var pas = _player.AddComponent<PlayerAudioSources>();
        pas._Dihanie = _player.AddComponent<AudioSource>();
        pas._HeadAS = head.gameObject.AddComponent<AudioSource>();
        pas._LeftHandAS = _leftHand.gameObject.AddComponent<AudioSource>();
        pas._RightHandAS = _rightHand.gameObject.AddComponent<AudioSource>();
        pas._LeftLegAS = leg[2].gameObject.AddComponent<AudioSource>();
        pas._RightLegAS = leg[5].gameObject.AddComponent<AudioSource>();
        pas._WindAS = pivot.AddComponent<AudioSource>();
        // The snapshots are looked up by name on that mixer: Normal, Hood and Underwater.
        pas._AudioMixer = new AudioMixer { name = "Mixer" };
        pas._AMSnapNormal = pas._AudioMixer.FindSnapshot("Normal");
        pas._AMSnapHood = pas._AudioMixer.FindSnapshot("Hood");
        pas._AMSnapUndwater = pas._AudioMixer.FindSnapshot("Underwater");

        var ps = _player.AddComponent<PlayerSounds>();
        // Sounds that repeat come as sets (three per walking surface, eight for digging); the
        // one-off sounds are single clips.
        ps._WalkSnow = Scenes.Clips("WalkSnow", 3);
        ps._WalkIce = Scenes.Clips("WalkIce", 3);
        ps._WalkSnowSmall = Scenes.Clips("WalkSnowSmall", 3);
        ps._Kopat = Scenes.Clips("Kopat", 8);
        ps._ChangePos = Scenes.Clips("ChangePos", 3);
        ps._AddToKarman = Scenes.Clips("AddToKarman", 2);
        ps._Zaglushki = Scenes.Clips("Zaglushka", 2);
        ps._VzyhVzyh = Scenes.Clips("Vzyh", 2);
        ps._Dihanie = C("Dihanie");
        ps._WaterSplash = C("WaterSplash");
        ps._WaterZahleb = C("WaterZahleb");
        ps._Drop = C("Drop");
        ps._EatSnow = C("EatSnow");
        ps._CleanFish = C("CleanFish");
        ps._EatWater = C("EatWater");
        ps._EatFish = C("EatFish");
        ps._Vidoh = C("Vidoh");
        ps._PlayerDrop = C("PlayerDrop");

        var bl = _player.AddComponent<PlayerBonesList>();
        // PlayerBonesList gets the spine chain and both arms: arm[0..3] on the left, arm[4..7] on
        // the right.
        bl._Hips = hips; bl._Spine = spine; bl._Chest = chest; bl._Neck = neck; bl._Head = head;
        bl._ShoulderL = arm[0]; bl._UpArmL = arm[1]; bl._ForearmL = arm[2]; bl._HandL = arm[3];
        bl._ShoulderR = arm[4]; bl._UpArmR = arm[5]; bl._ForearmR = arm[6]; bl._HandR = arm[7];

        // HeadLook gets the camera, the pivot and the root. MoveController is added with no fields
        // set.
        var hl = _player.AddComponent<HeadLook>();
        hl._Cam = camera;
        hl._Neck = pivot.transform;
        hl._Body = t;
        _player.AddComponent<MoveController>();

        var pec = _player.AddComponent<PlayerEffectsController>();
        pec.ppp = ppb.profile;
        // A second, named profile for the view through the glasses. The bubbles start switched off
        // under the camera.
        pec.pppGlasses = new PostProcessingProfile { name = "ProfileGlasses" };
        pec._Boobles = Off(PS("Bubbles", _cam.transform).gameObject);
        pec._UIBlur = blurMenu;
        pec._FishEye = _cam.GetComponent<Fisheye>();

        var st = _player.AddComponent<PlayerStats>();
        st._SM = skin;
        st._Par = PS("Breath", head).gameObject;

        var ih = _player.AddComponent<ItemInHandController>();
        // The pistol arrives as a prefab, while the flashlight is a live object that already hangs
        // under the left hand.
        ih._PistolPrefab = PistolPrefab();
        ih._Device_FlashLight = FlashLightInHand();

        var pp = _player.AddComponent<PlayerPalatka>();
        // The fishing settings: _KlevEveryTheseHours 1, a length range of 1 to 3, and the rod and
        // fish prefabs built below.
        pp._RybalkaSettings = new PlayerPalatka.RybalkaClass
        {
            _KlevEveryTheseHours = 1, _KlevLengthMin = 1, _KlevLengthMax = 3,
            _YdkaPrefab = RodPrefab(), _Fish = FishPrefab(),
        };

        var ul = _player.AddComponent<UsedItemsSmallLinks>();
        // Seven used-item objects; the water and the tabletki appear twice each, under different
        // names.
        ul._Items = new List<GameObject> { Used<UsedButer>("UsedButer"), Used<UsedRom>("UsedRom"), Used<UsedWater>("UsedWater1"), Used<UsedWater>("UsedWater2"), Used<UsedTabletki>("UsedTabletki1"), Used<UsedTabletki>("UsedTabletki2"), Used<UsedBatonchik>("UsedBatonchik") };

        // The player's item hub, 3 metres below like the tent's; Inventory finds it by name.
        Obj("InventoryHubPlayer", t, 0, -3, 0);
        // Player is added last, so every part it links to already exists; pp and ul then get a
        // link back to it.
        var pl = _player.AddComponent<Player>();
        pl._Animator = _anim;
        pl._HoodControl = hc;
        pl._RagDollColliders = rdc;
        pl._SnowParticle = new[] { PS("SnowL", t), PS("SnowR", t) };
        pl._PickUpParticle = new[] { PS("PickUpL", t), PS("PickUpR", t) };
        pl._GlassesObj = glasses;
        pl._Cam = _cam;
        pl._PlayerIK = _ik;
        pl._PlayerSounds = ps;
        pl._PAS = pas;
        pl._PlayerPalatka = pp;
        pp._Player = pl;
        ul._Player = pl;
    }

    /// <summary>
    /// Stands for the player's controller asset: only the states and transitions that the scripts'
    /// own names imply and wait for. Layer 0 the body, 1 hood and glasses, 2 the left hand
    /// (flashlight), 3 the right hand (pistol). Lengths are in seconds.
    /// </summary>
    static void PlayerAnimatorTable(Animator a)
    {
        // Condition builders: B(n) holds while the bool n is true, NotB while it is false, and T
        // checks the trigger n.
        Func<string, Func<Animator, bool>> B = n => Animator.Bool(n), NotB = n => Animator.Bool(n, false), T = Animator.Trigger;
        // The comparison is exact, so a value such as 1.999 matches neither 0 nor 2.
        Func<string, float, Func<Animator, bool>> F = (n, v) => x => x.GetFloat(n) == v;
        // Every Tr adds a transition on layer 0. Its last argument is true for the transitions
        // taken at the end of a clip, such as Up to Idle.
        Action<string, string, Func<Animator, bool>, bool> Tr = (from, to, when, end) => a.AddTransition(0, from, to, when, end);
        // Idle is layer 0's default state; the other listed states get lengths of 0.5 or 2
        // seconds.
        a.AddState(0, "Idle", 1, true);
        foreach (var s in new[] { "Crouch", "Up", "OutPalatka" }) a.AddState(0, s, 0.5f);
        foreach (var s in new[] { "InPalatka", "GetAim", "GetBox", "GetLunch", "EatSnow", "RagdollUp", "RagdollUp2" }) a.AddState(0, s, 2);
        // Walking, crouching and moving crouched.
        Tr("Idle", "Crouch", B("Crouch"), false);
        Tr("Walk", "Crouch", B("Crouch"), false);
        Tr("Idle", "Walk", B("Walk"), false);
        Tr("Walk", "Idle", NotB("Walk"), false);
        // The walk clip repeats while "Walk" holds; its footsteps are clip events that PlayerIK relays.
        Tr("Walk", "Walk", B("Walk"), true);
        a.AddEvent("Walk", 0.25f, "WalkSound");
        a.AddEvent("Walk", 0.75f, "WalkSoundR");
        Tr("Crouch", "CrouchIdle", null, true);
        Tr("CrouchIdle", "Up", NotB("Crouch"), false);
        Tr("SitMove", "Up", NotB("Crouch"), false);
        Tr("Up", "Idle", null, true);
        Tr("CrouchIdle", "SitMove", B("SitMove"), false);
        Tr("SitMove", "CrouchIdle", NotB("SitMove"), false);
        // Jumping, and the falls with getting up again.
        Tr("Idle", "Jump", B("Jump"), false);
        Tr("Walk", "Jump", B("Jump"), false);
        Tr("Jump", "Idle", NotB("Jump"), false);
        Tr(null, "Ragdoll", T("Ragdoll"), false);
        Tr(null, "RagdollFace", T("RagdollFace"), false);
        Tr("RagdollUp", "Idle", null, true);
        Tr("RagdollUp2", "Idle", null, true);
        // Crouched: digging (the clip repeats while "Kopat" holds), eating snow, taking things.
        Tr("CrouchIdle", "Kopat", B("Kopat"), false);
        Tr("Kopat", "CrouchIdle", NotB("Kopat"), false);
        Tr("Kopat", "Kopat", B("Kopat"), true);
        a.AddEvent("Kopat", 0.3f, "KopatLeftHand");
        a.AddEvent("Kopat", 0.8f, "KopatRightHand");
        Tr("CrouchIdle", "EatSnow", B("EatSnow"), false);
        Tr("EatSnow", "CrouchIdle", NotB("EatSnow"), false);
        Tr("CrouchIdle", "GetSmallItem", T("GetSmallItemTrig"), false);
        Tr("GetSmallItem", "CrouchIdle", null, true);
        Tr("CrouchIdle", "GetAim", B("GetAimBool"), false);
        a.AddEvent("GetAim", 0.3f, "UseAimEvent");
        Tr("GetAim", "CrouchIdle", null, true);
        // "GetBox" is a trigger that the script sets with SetBool: the transition uses it up.
        Tr("CrouchIdle", "GetBox", x => { bool v = x.GetBool("GetBox"); x.SetBool("GetBox", false); return v; }, false);
        Tr("GetBox", "CrouchIdle", null, true);
        // There is no source state here, as with the ragdoll falls: whenever ItemID is 4, the
        // lunch clip becomes the target.
        Tr(null, "GetLunch", x => x.GetInteger("ItemID") == 4, false);
        Tr("DropLunch", "CrouchIdle", null, true);
        Tr("NomNomLunch", "CrouchIdle", null, true);
        // Eating and drinking from the inventory: UseItemSmallID picks the clip, a second trigger
        // with ID 0 goes back to the pose that UseItemSmallState names.
        var eat = new[] { "EatButer", "EatRom", "EatWater", "EatTabletki", "EatBatonchik", "EatFish" };
        var pose = new[] { "Idle", "CrouchIdle", "Palatka" };
        // id and state copy the loop counters. The lambdas run later, and C# shares one variable
        // across the iterations of a for loop, so without the copies every lambda would see the
        // counter's final value.
        for (int i = 0; i < eat.Length; i++)
        {
            int id = i + 1;
            a.AddState(0, eat[i], 2);
            // Because of &&, the trigger is only checked when the ID matches. IDs 1 to 6 follow
            // the eat order, so UseItemSmallID 3 plus the trigger starts EatWater.
            Tr(null, eat[i], x => x.GetInteger("UseItemSmallID") == id && T("UseItemSmallStart")(x), false);
            for (int k = 0; k < 3; k++)
            {
                int state = k + 1;
                // To return, ID 0 with state 1, 2 or 3 goes to Idle, CrouchIdle or Palatka. For
                // example, ID 0, state 2 and the trigger end EatWater in CrouchIdle.
                Tr(eat[i], pose[k], x => x.GetInteger("UseItemSmallID") == 0 && x.GetFloat("UseItemSmallState") == state && T("UseItemSmallStart")(x), false);
            }
        }
        // The tent: in, out, fishing, the flashlight put down and taken, the stove.
        foreach (var s in new[] { "Idle", "Walk", "CrouchIdle" }) Tr(s, "InPalatka", B("Palatka"), false);
        Tr("InPalatka", "Palatka", null, true);
        Tr("Palatka", "OutPalatka", NotB("Palatka"), false);
        Tr("OutPalatka", "Idle", null, true);
        Tr("Palatka", "GetYdochka", B("Rybalka"), false);
        a.AddEvent("GetYdochka", 0.5f, "GetYdochka");
        Tr("GetYdochka", "IdleRybalka", null, true);
        Tr("IdleRybalka", "DropYdochka", NotB("Rybalka"), false);
        a.AddEvent("DropYdochka", 0.5f, "DropYdochka");
        Tr("DropYdochka", "Palatka", null, true);
        // DostatState picks the outcome of one Rybalka_Dostat trigger: 2 leads to Dostat, 0 to
        // NeDostat, and any other value leaves the pose in IdleRybalka.
        Tr("IdleRybalka", "Dostat", x => x.GetFloat("Rybalka_DostatState") == 2 && T("Rybalka_Dostat")(x), false);
        Tr("IdleRybalka", "NeDostat", x => x.GetFloat("Rybalka_DostatState") == 0 && T("Rybalka_Dostat")(x), false);
        Tr("Dostat", "IdleRybalka", null, true);
        Tr("NeDostat", "IdleRybalka", null, true);
        // The flashlight in the tent follows the same pattern: state 0 puts it down and state 2
        // takes it.
        Tr("Palatka", "DownFlashlight", x => F("Palatka_FlashlightState", 0)(x) && T("Palatka_FlashlightAction")(x), false);
        Tr("Palatka", "GetFlashlight", x => F("Palatka_FlashlightState", 2)(x) && T("Palatka_FlashlightAction")(x), false);
        Tr("DownFlashlight", "Palatka", null, true);
        Tr("GetFlashlight", "Palatka", null, true);
        Tr("Palatka", "IdleGorelka", B("Gorelka"), false);
        Tr("IdleGorelka", "Palatka", NotB("Gorelka"), false);
        // Three firings of the one trigger walk IdleGorelka through ToReload and Reload and back.
        Tr("IdleGorelka", "ToReload", T("Gorelka_Reload"), false);
        Tr("ToReload", "Reload", T("Gorelka_Reload"), false);
        Tr("Reload", "IdleGorelka", T("Gorelka_Reload"), false);
        // The first Gorelka_CleaningFish picks up the knife. Each later one replays CleaningFish
        // from its idle pose, and the separate End trigger puts the knife down.
        Tr("IdleGorelka", "TakeKnife", T("Gorelka_CleaningFish"), false);
        Tr("TakeKnife", "CleaningFish", T("Gorelka_CleaningFish"), false);
        Tr("CleaningFish", "CleaningFishIdle", null, true);
        Tr("CleaningFishIdle", "CleaningFish", T("Gorelka_CleaningFish"), false);
        Tr("CleaningFishIdle", "DropKnife", T("Gorelka_CleaningFishEnd"), false);
        Tr("DropKnife", "IdleGorelka", null, true);
        // Gorelka_Hell fires twice: once to get the sito, which then runs through DownFish on its
        // own, and once to take the fish. After that, DownSito and IdleGorelka follow at the ends
        // of the clips.
        Tr("IdleGorelka", "GetSito", T("Gorelka_Hell"), false);
        Tr("GetSito", "DownFish", null, true);
        Tr("DownFish", "TakeFish", T("Gorelka_Hell"), false);
        Tr("TakeFish", "DownSito", null, true);
        Tr("DownSito", "IdleGorelka", null, true);
        // Items in hand: the flashlight's battery change (only with the light held: the second
        // trigger restarts the pose's clip) and the pistol's cartridge; aiming the pistol.
        Func<Animator, bool> light = x => x.GetCurrentAnimatorStateInfo(2).IsName("IdleLight");
        // Each pair is a pose and its reload pose. i steps by two, giving Idle/ReloadFlashIdle,
        // CrouchIdle/FlashLightReloadSitIdle and Palatka/FlashLightReloadPalatkaIdle.
        var reload = new[] { "Idle", "ReloadFlashIdle", "CrouchIdle", "FlashLightReloadSitIdle", "Palatka", "FlashLightReloadPalatkaIdle" };
        for (int i = 0; i < reload.Length; i += 2)
        {
            Tr(reload[i], reload[i + 1], x => light(x) && T("ItemInHandReload")(x), false);
            Tr(reload[i + 1], reload[i + 1], T("ItemInHandReload"), false);
            Tr(reload[i + 1], reload[i], T("ItemInHandReloadEnd"), false);
        }
        // The pistol reload is the opposite case: it starts only from Idle and only when layer 2
        // is not in IdleLight, so one trigger never starts both reloads.
        Tr("Idle", "PistolReloadIdle", x => !light(x) && T("ItemInHandReload")(x), false);
        Tr("PistolReloadIdle", "Idle", null, true);
        // The pistol is raised from Idle or Walk and stays up while PistolUp is true.
        Tr("Idle", "UsePistol", B("PistolUp"), false);
        Tr("Walk", "UsePistol", B("PistolUp"), false);
        Tr("UsePistol", "Idle", NotB("PistolUp"), false);
        // Layer 1: hood and glasses; layers 2 and 3: the hands.
        a.AddState(1, "Idle", 1, true);
        foreach (var s in new[] { "HoodTrue", "HoodFalse", "DownGlass", "UPGlass" }) a.AddTransition(1, s, "Idle", null, true);
        a.AddState(2, "ItemNull", 1, true);
        // The flashlight layer comes on with GetLight and goes off with HideLight. The pistol
        // layer comes on with GetPistol but goes off with the HideItem trigger.
        a.AddTransition(2, "ItemNull", "IdleLight", B("GetLight"));
        a.AddTransition(2, "IdleLight", "ItemNull", B("HideLight"));
        a.AddState(3, "ItemNull", 1, true);
        a.AddTransition(3, "ItemNull", "IdlePistol", B("GetPistol"));
        a.AddTransition(3, "IdlePistol", "ItemNull", T("HideItem"));
    }

    // ---- things the player holds and uses: prefabs and the flashlight in hand ----
    FlashLight FlashLightInHand()
    {
        // Built under the left hand bone, so it moves with the hand. It has its own Animator and
        // also gets the player's.
        var go = Obj("FlashLightDevice", _leftHand);
        var f = go.AddComponent<FlashLight>();
        f._Animator = go.AddComponent<Animator>();
        f._PlayerAnimator = _anim;
        f._Base = Obj("Base", go.transform);
        R<SkinnedMeshRenderer>(f._Base, 2);
        f._Base_bat = Obj("BaseBattery", go.transform);
        f._Light = Obj("Light", go.transform).AddComponent<Light>();
        // The light is a spot light.
        f._Light.type = LightType.Spot;
        f._SpawnPoint = Obj("BatteryPoint", go.transform).transform;
        f._FlashlightPointInHand = go.transform;
        f.S_Reload = C("FlashReload");
        // The battery that is in it.
        var bat = Obj("Battery", f._SpawnPoint);
        f._Battery = bat.AddComponent<FlashLightBattery>();
        // The battery inside is hidden: its renderer is off, its body is kinematic and its
        // collider is disabled, so it neither shows nor collides until those are switched on.
        bat.AddComponent<MeshRenderer>().enabled = false;
        Body(bat);
        Box(bat, Vector3.one * 0.05f).enabled = false;
        return f;
    }

    GameObject PistolPrefab()
    {
        // The pistol is built as a loose root object and passed to EngineHost.Prefab;
        // ItemInHandController receives what that returns.
        var go = new GameObject("PistolDevice");
        var p = go.AddComponent<Pistol>();
        p._Animator = go.AddComponent<Animator>();
        p._Base = Obj("Base", go.transform);
        p._Base_rock = Obj("Cartridge", go.transform);
        p._SpawnPoint = Obj("Muzzle", go.transform, 0, 0, 0.2f).transform;
        // Aimed, the barrel points to the sky (the arm's pose of the aiming clip).
        p._SpawnPoint.localRotation = Quaternion.Euler(-80, 0, 0);
        // Euler -80 on x turns the muzzle's forward to about (0, 0.98, 0.17), nearly straight up,
        // so the Fire particles under _SpawnPoint face that way.
        p._FirePS = PS("Fire", p._SpawnPoint);
        p._AS = go.AddComponent<AudioSource>();
        p._ReloadSound = C("PistolReload");
        p._UseSound = C("PistolUse");
        p.S_Vzvod = C("Vzvod");
        p.S_Shot = C("Shot");
        p.S_ShotGood = C("ShotGood");
        p.S_Reload = C("PistolReload");
        p.S_Unload = C("Unload");
        // The spent cartridge is a 3 cm box on a kinematic body, made into its own prefab.
        var shell = new GameObject("RocketBlack");
        Body(shell);
        Box(shell, Vector3.one * 0.03f);
        p._RocketBlack = EngineHost.Prefab(shell);
        // The flare has a light, a kinematic body, a ConstantForce and _SpeedUp set to 10.
        var flare = new GameObject("SignalFlash");
        var sf = flare.AddComponent<SignalFlash>();
        sf._Light = flare.AddComponent<Light>();
        sf._RB = Body(flare);
        sf._CF = flare.AddComponent<ConstantForce>();
        sf._SpeedUp = 10;
        p._SignalFlash = EngineHost.Prefab(flare);
        return EngineHost.Prefab(go);
    }

    GameObject RodPrefab()
    {
        // The rod's fish animation starts switched off. Two sources keep the fish sounds apart
        // from the reel's.
        var go = new GameObject("Ydochka");
        var r = go.AddComponent<fishingrod>();
        r._Animator = go.AddComponent<Animator>();
        r._FishAnim = Off(Obj("FishAnim", go.transform));
        r._WaterDrop = PS("WaterDrop", go.transform);
        r._ASfish = go.AddComponent<AudioSource>();
        r._ASrod = Obj("Reel", go.transform).AddComponent<AudioSource>();
        r._Katushka = C("Katushka");
        r._Plesk = C("Plesk");
        return EngineHost.Prefab(go);
    }

    /// <summary>
    /// Builds one used-item prefab: an Animator, one AudioSource and the script T, then fills T's
    /// fields by its actual type. The casts go through object because T is only known to be a
    /// MonoBehaviour.
    /// </summary>
    GameObject Used<T>(string name) where T : MonoBehaviour
    {
        var go = new GameObject(name);
        go.AddComponent<Animator>();
        var a = go.AddComponent<AudioSource>();
        var u = go.AddComponent<T>();
        Func<string, GameObject> part = n => Obj(n, go.transform);
        // Each branch names its own parts and clips. A T that matches no branch keeps empty fields
        // and gets the two-event clip below.
        if (u is UsedButer) { var b = (UsedButer)(object)u; b._K1 = part("K1"); b._K2 = part("K2"); b._AS = a; b._BUTT = C("Bite"); }
        if (u is UsedRom) { var r = (UsedRom)(object)u; r._Kryshka = part("Lid"); r._AS = a; r._Open = C("Open"); r._Close = C("Close"); }
        if (u is UsedWater) { var w = (UsedWater)(object)u; w._Kryshka = part("Lid"); w._AS = a; w._Open = C("Open"); w._Close = C("Close"); w._Eat = C("Drink"); }
        if (u is UsedTabletki)
        {
            var p = (UsedTabletki)(object)u;
            p._Kryshka = part("Lid"); p._Tabletka = part("Pill"); p._Tabs = new[] { part("Pill1"), part("Pill2") };
            p._AS = a; p._Open = C("Open"); p._Close = C("Close"); p._Drop = C("PillDrop");
        }
        if (u is UsedBatonchik) { var b = (UsedBatonchik)(object)u; b._Base1 = part("Closed"); b._Base2 = part("Open"); b._AS = a; b._OpenSound = C("Wrapper"); }
        // Its "Use" clip, as long as the player's eating clip, with the events its names imply.
        var events = u is UsedButer ? new[] { "View", "Use", "Use" } : u is UsedRom ? new[] { "Up", "Eat", "Vidoh", "Down" }
            : u is UsedWater ? new[] { "Up", "Eat", "Down" } : u is UsedTabletki ? new[] { "Up", "DropTabletka", "DeleteTabletka", "Down" } : new[] { "Open", "NomNom" };
        var anim = go.GetComponent<Animator>();
        anim.AddState(0, "Idle", 1, true);
        anim.AddState(0, "Use", 2);
        // The events are spread evenly over the 2-second clip at (i + 1) / (count + 1). Four
        // events land at 0.2, 0.4, 0.6 and 0.8; UsedButer's three land at 0.25, 0.5 and 0.75, with
        // Use twice.
        for (int i = 0; i < events.Length; i++) anim.AddEvent("Use", (i + 1f) / (events.Length + 1), events[i]);
        return EngineHost.Prefab(go);
    }

    // ---- things lying about: item prefabs and their copies in the scene ----
    /// <summary>A thing to take: tagged "ItemSmall", a trigger box the use ray hits, a body.</summary>
    static GameObject Item(string name, string device = "", int size = 1, bool hand = false, bool eat = false, int uses = 0)
    {
        // Size 4 gets a 0.4 cube and every other size a 0.2 cube. The name, the visible-name key
        // and the icon sprite all come from name.
        var go = new GameObject(name) { tag = "ItemSmall" };
        Box(go, Vector3.one * (size == 4 ? 0.4f : 0.2f), true);
        Body(go, false);
        R<MeshRenderer>(go);
        var oi = go.AddComponent<ObjectItem>();
        oi.Name = name;
        oi.VisibleNameKey = name;
        oi.Icon = Scenes.Sprite(name);
        oi.Device = device;
        oi.Size = size;
        oi.UsableInHand = hand;
        oi.Eat = eat;
        oi.UseCount = uses;
        return go;
    }
    static GameObject Prefab(GameObject go) { return EngineHost.Prefab(go); }

    GameObject FishPrefab()
    {
        // The fish can show three materials (raw, frying, fried) and two icons.
        var go = Item("Fish", eat: true);
        var f = go.AddComponent<FishItem>();
        f._SMR = R<SkinnedMeshRenderer>(Obj("FishMesh", go.transform));
        f.mat1 = M("FishRaw");
        f.mat2 = M("FishFrying");
        f.mat3 = M("FishFried");
        f._Icons = new[] { Scenes.Sprite("Fish"), Scenes.Sprite("FishFried") };
        return Prefab(go);
    }

    GameObject Place(GameObject prefab, float x, float z)
    {
        // Instantiate adds "(Clone)" to the name, so the name is set back to the prefab's name for
        // scripts that go by it.
        var go = UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0.1f, z), Quaternion.identity);
        go.name = prefab.name;
        return go;
    }

    void Things()
    {
        var flashlight = Item("FlashLight", "FlashLight", hand: true);
        Off(Obj("Light", flashlight.transform)).AddComponent<Light>();
        // FlashLightItemLight gets the light child through Find, so that child must stay named
        // "Light".
        flashlight.AddComponent<FlashLightItemLight>()._Light = flashlight.transform.Find("Light").gameObject;
        flashlight.GetComponent<ObjectItem>()._OffsetInHand = new Vector3(0.05f, 0, 0);
        var battery = Item("Battery", "fl");
        battery.AddComponent<FlashLightBattery>();
        var rocket = Item("Rocket", "pistol");
        rocket.AddComponent<Rocket>();
        var water = Item("Water1", eat: true, uses: 3);
        water.AddComponent<WaterBottle>();
        var gas = Item("Gasbag", size: 4);
        gas.AddComponent<Gasbag>();
        // Eight things in a row. Prefab's results are not kept: Place and the crates get these
        // same objects.
        var prefabs = new[] { flashlight, Item("Pistol", "Pistol", hand: true), battery, rocket, water, Item("Batonchik", eat: true), Item("Rom", eat: true, uses: 5), gas };
        foreach (var p in prefabs) Prefab(p);
        // In a row on the ice in front of the tent, a metre apart.
        for (int i = 0; i < prefabs.Length; i++) Place(prefabs[i], i - 4, -5);
        // x = i - 4 puts the row from -4 to 3 at z -5; a second rocket lies at 4.5, past the end
        // of the row.
        Place(rocket, 4.5f, -5);

        // The pills and the sandwich exist only as prefabs here; the first-aid case, the crates
        // and the lunch box receive them.
        var pill1 = Prefab(Item("Tabletka_1", eat: true, uses: 3));
        var pill2 = Prefab(Item("Tabletka_2", eat: true, uses: 3));
        var buter = Prefab(Item("Buter", eat: true));

        // The first-aid case: taken crouched, it gives its pills.
        var aid = Obj("Aptechka", null, -4, 0.1f, -7);
        // Tagged ItemAim, with its Animator disabled at first. Aim gets three points under the
        // case and the two pill prefabs.
        aid.tag = "ItemAim";
        Box(aid, new Vector3(0.4f, 0.2f, 0.3f));
        Body(aid);
        aid.AddComponent<Animator>().enabled = false;
        aid.AddComponent<AudioSource>();
        Obj("Armature", aid.transform);
        var aim = aid.AddComponent<Aim>();
        aim._Items = new List<GameObject>();
        aim._Points = new List<GameObject> { Obj("Point1", aid.transform), Obj("Point2", aid.transform), Obj("Point3", aid.transform) };
        aim._Tabletka_1 = pill1;
        aim._Tabletka_2 = pill2;
        aim._Drop = C("AidDrop");
        aim._Touch = Scenes.Clips("AidTouch", 2);
        aim._GetItem = C("AidGet");
        aim._MainSound = C("AidOpen");

        // Two crates: one dug out, one under a snowdrift (its lid points are covered).
        Crate("Crate", 0, -8, new[] { pill1, buter }, new[] { water, battery }, new[] { rocket, gas });
        // Each crate gets its three blocks as new lists, so each crate owns its lists while the
        // objects in them are shared. The buried crate stands 4 to the right, at z -8.
        Crate("CrateBuried", 4, -8, new[] { pill2 }, new[] { battery }, new[] { rocket });
        // The drift lies 0.1 in front of the buried crate (z -7.9 against -8), as a thin box
        // tagged Snow.
        var drift = Obj("SnowDrift", null, 4, 0.6f, -7.9f);
        drift.tag = "Snow";
        Box(drift, new Vector3(1.2f, 0.2f, 0.5f));
        drift.AddComponent<SnowDrift>();

        // The lunch box, with a sandwich that can be taken once the box is opened.
        var lunch = Obj("LunchBox", null, 4, 0.1f, -6);
        lunch.tag = "ItemLunchBox";
        Box(lunch, new Vector3(0.3f, 0.15f, 0.2f));
        Body(lunch);
        lunch.AddComponent<Animator>();
        lunch.AddComponent<AudioSource>();
        var lb = lunch.AddComponent<LunchBox>();
        // A copy of the sandwich prefab becomes a child of the lunch box and keeps the plain name.
        // Its collider is off while it sits inside.
        var sandwich = UnityEngine.Object.Instantiate(buter, lunch.transform);
        sandwich.name = "Buter";
        sandwich.GetComponent<Collider>().enabled = false;
        lb._Buter = sandwich;
        lb._Drop = C("LunchDrop");
        lb._UseSound = C("LunchOpen");
    }

    void Crate(string name, float x, float z, GameObject[] block1, GameObject[] block2, GameObject[] block3)
    {
        // The crate is 0.5 high and centred at y 0.25, so it rests on y 0.
        var go = Obj(name, null, x, 0.25f, z);
        go.tag = "ItemBox";
        Box(go, new Vector3(0.8f, 0.5f, 0.5f));
        Body(go);
        go.AddComponent<Animator>().enabled = false;
        go.AddComponent<AudioSource>();
        Obj("ArmBox", go.transform);
        var b = go.AddComponent<BoxItem>();
        b._Block1 = new List<GameObject>(block1);
        b._Block2 = new List<GameObject>(block2);
        b._Block3 = new List<GameObject>(block3);
        // Two spawn points at the crate's -z side, three popas in a line across it, and a lid
        // plate the size of the top, 0.8 by 0.5, whose body is kept as b.door.
        b._SpawnPoints = new List<GameObject> { Obj("Spawn1", go.transform, -0.2f, 0.3f, -0.4f), Obj("Spawn2", go.transform, 0.2f, 0.3f, -0.4f) };
        b.popas = new[] { Obj("Popa1", go.transform, -0.3f, 0.2f, 0), Obj("Popa2", go.transform, 0, 0.2f, 0), Obj("Popa3", go.transform, 0.3f, 0.2f, 0) };
        var door = Obj("Door", go.transform, 0, 0.2f, 0);
        b.door = Body(door);
        Box(door, new Vector3(0.8f, 0.04f, 0.5f));
        door.AddComponent<BoxDoorSound>();
        b._Drop = Scenes.Clips("BoxDrop", 3);
        b._DropDoor = Scenes.Clips("BoxDoor", 3);
        b._MainSound = C("BoxOpen");
    }

    // ---- the HUD ----
    HUD _hud;
    void Hud()
    {
        // The clock is three texts: hours, ":" and minutes.
        var c = Scenes.Canvas("HUD").transform;
        _hud = c.gameObject.AddComponent<HUD>();
        _hud._TimeH = Scenes.Text("TimeH", c);
        _hud._Time = Scenes.Text("Time", c, ":");
        _hud._TimeM = Scenes.Text("TimeM", c);
        _hud._InfoTarget = Scenes.Text("InfoTarget", c);
        // Off returns the GameObject, so the Image is fetched back from it after switching it off.
        _hud._Dot = Off(Scenes.Image("Dot", c).gameObject).GetComponent<Image>();
        _hud._Fade = Off(Scenes.Image("Fade", c).gameObject).GetComponent<Image>();
        _hud._Eye = Scenes.Image("Eye", c);
        _hud._Eye.material = M("Eye");
        _hud._FaintText = Off(Scenes.Text("FaintText", c, "Faint").gameObject).GetComponent<Text>();
        _hud._UpText = Off(Scenes.Text("UpText", c).gameObject).GetComponent<Text>();
        _hud._ReloadText = Off(Scenes.Text("ReloadText", c).gameObject).GetComponent<Text>();
        var ex = Scenes.Text("ExInfo", c);
        _hud._ExInfo = ex.gameObject.AddComponent<BoxItem_exInfo>();
        _hud._ExInfo._Text = ex;

        // The EventSystem and its input module let the UI buttons take clicks; ClickSound gets the
        // "Click" clip.
        var es = new GameObject("EventSystem");
        es.AddComponent<EventSystem>();
        es.AddComponent<StandaloneInputModule>();
        es.AddComponent<AudioSource>();
        es.AddComponent<ClickSound>()._AC = C("Click");
    }

    // ---- the inventory, with the stat bars ----
    static InventoryCell Cell(string name, Transform grid)
    {
        // Each cell is an Image with an InventoryCell that holds it as _Image.
        var img = Scenes.Image(name, grid);
        var cell = img.gameObject.AddComponent<InventoryCell>();
        cell._Image = img;
        return cell;
    }
    static GameObject Grid(string name, Transform parent, string cell, int n)
    {
        // Makes n cells numbered from 1, so Grid(..., "P", 16) gives P1 to P16.
        var g = Scenes.UI(name, parent).gameObject;
        for (int i = 1; i <= n; i++) Cell(cell + i, g.transform);
        return g;
    }

    void Inventory()
    {
        var c = Scenes.Canvas("Inventory").transform;
        // InventoryMain and PlayerStatsUI share one canvas.
        var im = c.gameObject.AddComponent<InventoryMain>();
        var ui = c.gameObject.AddComponent<PlayerStatsUI>();
        // Both hubs are found by name, which is why this step must come after Tent and Player.
        im._InventoryHubPlayer = _player.transform.Find("InventoryHubPlayer");
        im._InventoryHubPalatka = _tent.transform.Find("InventoryHubPalatka");

        // The player's screen: two 2x2 grids and the two quick slots.
        var ps = Scenes.UI("PlayerScreen", c);
        im._PlayerScreen = ps;
        // The same RectTransform serves as both the screen and the inventory.
        im._PlayerInventory = ps;
        im._PlayerGridL = Grid("GridL", ps, "L", 4);
        im._PlayerGridR = Grid("GridR", ps, "R", 4);
        im._FastUseGrid = Grid("FastUse", ps, "Q", 2);
        im._FastUseSlots = new List<InventoryCell>();
        // Passing true includes inactive cells. Each quick slot gets InventoryCallFastUse and
        // joins _FastUseSlots in child order, Q1 then Q2.
        foreach (var q in im._FastUseGrid.GetComponentsInChildren<InventoryCell>(true))
        {
            q.gameObject.AddComponent<InventoryCallFastUse>();
            im._FastUseSlots.Add(q);
        }
        im._FastUseSlotsKeyInfo = new[] { Scenes.Text("Key1", im._FastUseGrid.transform), Scenes.Text("Key2", im._FastUseGrid.transform) };
        // These slot lists start out empty here.
        im._PlayerSlotsL = new List<InventoryCell>();
        im._PlayerSlotsR = new List<InventoryCell>();
        im._PalatkaSlots = new List<InventoryCell>();

        // The tent's store: a scrolled grid four cells wide, at the screen's right edge (it slides
        // in from off the right).
        var pal = Scenes.UI("PalatkaScreen", c);
        // Anchoring both corners at (1, 0.5) pins the panel to the middle of the right edge.
        pal.anchorMin = pal.anchorMax = new Vector2(1, 0.5f);
        im._PalatkaScreen = pal;
        im._InventoryPalatka = pal;
        var scroll = Scenes.UI("PalatkaScroll", pal).gameObject.AddComponent<ScrollRect>();
        im._PalatkaGrid = Grid("PalatkaInventory", scroll.transform, "P", 16);
        // Making the grid the scroll content lets the ScrollRect move all 16 cells.
        scroll.content = (RectTransform)im._PalatkaGrid.transform;
        im._PalatkaScrollRect = scroll;
        im.img_ScrollUp = Scenes.Text("ScrollUp", pal, "^");
        im.img_ScrollDown = Scenes.Text("ScrollDown", pal, "v");

        // Right click on an item: Use and Drop, on the player's screen that slides away with them;
        // the pointer leaving the menu closes it.
        var dd = Off(Scenes.UI("ItemMenu", ps).gameObject).AddComponent<InventoryItemDD>();
        dd._UseButton = Scenes.Button("Use", dd.transform, "Use");
        dd._DropButton = Scenes.Button("Drop", dd.transform, "Drop");
        dd._UseButton.onClick.AddListener(dd.Use);
        dd._DropButton.onClick.AddListener(dd.Drop);
        // triggers[0] is the PointerExit entry, because it was the first one added; it gets
        // pointerExit.
        var leave = dd.gameObject.AddComponent<EventTrigger>();
        leave.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerExit });
        leave.triggers[0].callback.AddListener(dd.pointerExit);
        im._ItemDD = dd;
        im._ItemInfoWind = Off(Scenes.Image("ItemInfo", c).gameObject);
        Scenes.Text("ItemInfoText", im._ItemInfoWind.transform);

        // The item template has no parent and becomes the prefab in _InventoryItem.
        var item = Scenes.Image("InventoryItem", null);
        var ii = item.gameObject.AddComponent<InventoryItem>();
        ii.NameText = Scenes.Text("Name", item.transform);
        ii.CountText = Scenes.Text("Count", item.transform);
        ii._BlocketSlots = new List<InventoryCell>();
        // Pointing at an item shows its info window.
        var hover = item.gameObject.AddComponent<EventTrigger>();
        hover.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter });
        hover.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerExit });
        // Indices 0 and 1 follow the order the entries were added: Enter, then Exit.
        hover.triggers[0].callback.AddListener(ii.Enter);
        hover.triggers[1].callback.AddListener(ii.Exit);
        im._InventoryItem = EngineHost.Prefab(item.gameObject);

        // The stat bars; the inventory moves and scales them.
        var stats = Scenes.Image("Stats", c);
        im._Pstats = stats;
        // The bars are filled images, so each shows its value as a fill amount.
        Func<string, Image> bar = n => Scenes.Image(n, stats.transform, Image.Type.Filled);
        ui._Eda = bar("Food"); ui._EdaBaff = bar("FoodPenalty");
        ui._Water = bar("Water"); ui._WaterBaff = bar("WaterPenalty");
        ui._Power = bar("Power"); ui._PowerBaff = bar("PowerPenalty");
        ui._Health = bar("Health");
        ui._Moral = bar("Morale");
        ui._Temp = bar("Temperature");
        ui._TempT = Scenes.Text("TemperatureValue", stats.transform);
        // The status icons, in PlayerStats' order.
        var events = Scenes.UI("StatsEvents", c).gameObject.AddComponent<ScrollRect>();
        ui._StatsEventsScrollView = events;
        ui._StatsEventsScrollViewContent = events.content = Scenes.UI("StatsEventsContent", events.transform);
        ui._StatsEventItemsList = new List<StatsEventItem>();
        // Each icon is labelled with its own name and switched off, and the list keeps this order.
        foreach (var n in new[] { "Dizziness", "Nausea", "Limp", "HeadTrauma", "Weakness", "Antipyretic", "Analgesic" })
        {
            var icon = Scenes.Image(n, ui._StatsEventsScrollViewContent);
            Scenes.Text("Label", icon.transform, n);
            ui._StatsEventItemsList.Add(Off(icon.gameObject).AddComponent<StatsEventItem>());
        }
    }

    // ---- the action menu (Q held): outside, in the tent, fishing, at the stove ----
    static Button Wedge(string name, Transform bg, float x, float y)
    {
        // A button labelled with its own name, placed by anchored position relative to the
        // background.
        var b = Scenes.Button(name, bg, name);
        ((RectTransform)b.transform).anchoredPosition = new Vector2(x, y);
        return b;
    }
    /// <summary>
    /// Each menu's background starts inactive. The menu's buttons are its children, so they hide
    /// with it.
    /// </summary>
    static Image Bg(Transform menu) { return Off(Scenes.Image("BG", menu).gameObject).GetComponent<Image>(); }

    void ActionMenu()
    {
        var c = Scenes.Canvas("ActionMenu").transform;
        var am = c.gameObject.AddComponent<PlayerActionMenu>();
        // A Key text on a button. The four _QuickButton1 texts sit on each menu's Inventory
        // button.
        Func<Button, Text> key = b => Scenes.Text("Key", b.transform);

        var o = Scenes.UI("OutsideMenu", c).gameObject.AddComponent<PlayerActionMenu_Outside>();
        var bg = (o._BG = Bg(o.transform)).transform;
        // Wedges sit 100 from the centre on the axes and at (±70, ±70) on the diagonals, which is
        // about 99 away, so together they form a ring.
        o._InventoryButton = Wedge("Inventory", bg, 0, 100);
        o._HoodButton = Wedge("Hood", bg, -100, 0);
        o._GlassesButton = Wedge("Glasses", bg, 100, 0);
        am._QuickButton1_0 = key(o._InventoryButton);

        var p = Scenes.UI("TentMenu", c).gameObject.AddComponent<PlayerActionMenu_Palatka>();
        bg = (p._BG = Bg(p.transform)).transform;
        // Eight wedges at 45° steps, clockwise from Inventory at the top: Fishing, Cooking,
        // ExitTent, Hood, Glasses, Flashlight and Sleep.
        p._InventoryButton = Wedge("Inventory", bg, 0, 100);
        p._RybalkaButton = Wedge("Fishing", bg, 70, 70);
        p._GorelkaButton = Wedge("Cooking", bg, 100, 0);
        p._ExitPalatkaButton = Wedge("ExitTent", bg, 70, -70);
        p._HoodButton = Wedge("Hood", bg, 0, -100);
        p._GlassesButton = Wedge("Glasses", bg, -70, -70);
        p._FlashlightButton = Wedge("Flashlight", bg, -100, 0);
        p._SleepButton = Wedge("Sleep", bg, -70, 70);
        am._QuickButton1_1 = key(p._InventoryButton);

        var f = Scenes.UI("FishingMenu", c).gameObject.AddComponent<PlayerActionMenu_Fishing>();
        bg = (f._BG = Bg(f.transform)).transform;
        f._InventoryButton = Wedge("Inventory", bg, 0, 100);
        f._RybalkaButton = Wedge("Fishing", bg, 0, -100);
        am._QuickButton1_2 = key(f._InventoryButton);

        var k = Scenes.UI("KitchenMenu", c).gameObject.AddComponent<PlayerActionMenu_Kitchen>();
        bg = (k._BG = Bg(k.transform)).transform;
        k._InventoryButton = Wedge("Inventory", bg, 0, 100);
        k._GorelkaButton = Wedge("Burner", bg, 100, 0);
        k._CookingButton = Wedge("Cooking", bg, -100, 0);
        k._ExitButton = Wedge("ExitKitchen", bg, 0, -100);
        am._QuickButton1_3 = key(k._InventoryButton);
        // The stove and cooking sub-menus are children of the kitchen background. The stove
        // buttons sit out to the right (x 150 to 200) and the cooking buttons out to the left (x
        // -150 to -200).
        k._MenuGorelka = Scenes.Image("BurnerMenu", bg);
        k._GorelkaPlus = Wedge("FlamePlus", k._MenuGorelka.transform, 150, 50);
        k._GorelkaMinus = Wedge("FlameMinus", k._MenuGorelka.transform, 150, -50);
        k._GorelkaReload = Wedge("GasRefill", k._MenuGorelka.transform, 200, 0);
        k._MenuCooking = Scenes.Image("CookingMenu", bg);
        k._FishCleaning = Wedge("CleanFish", k._MenuCooking.transform, -150, 50);
        k._FishCleaningBack = Wedge("CleanFishBack", k._MenuCooking.transform, -150, -50);
        k._FryFish = Wedge("FryFish", k._MenuCooking.transform, -200, 0);

        // PlayerActionMenu gets all four menus.
        am._PAM_O = o;
        am._PAM_P = p;
        am._PAM_F = f;
        am._PAM_K = k;
    }

    // ---- the in-game menu (Escape), with its settings window ----
    void InGameMenu()
    {
        var canvas = Scenes.Canvas("InGameMenu");
        // The menu starts hidden, because its canvas is disabled.
        canvas.enabled = false;
        var c = canvas.transform;
        var m = c.gameObject.AddComponent<InGameMenu>();
        m._ContinueButton = Scenes.LocButton("Continue", c, "Continue");
        m._SettingsButton = Scenes.LocButton("Settings", c, "Settings");
        m._ExitButton = Scenes.LocButton("Exit", c, "Exit");
        m._EWBackGround = Scenes.Image("ExitBackground", c);
        m._ExitWindow = Scenes.UI("ExitWindow", c);
        // Yes and No in the exit window call ClickExit and ClickExitMenuClose.
        Scenes.LocButton("ExitYes", m._ExitWindow, "Yes").onClick.AddListener(m.ClickExit);
        Scenes.LocButton("ExitNo", m._ExitWindow, "No").onClick.AddListener(m.ClickExitMenuClose);
        // The settings window is built with no parent and kept as a prefab for the menu.
        m._SettingsWindow = EngineHost.Prefab(Scenes.MakeSettingsWindow(null).gameObject);
    }

    // ---- the helicopter, waiting out of sight ----
    void Helicopter()
    {
        // The helicopter waits 20 above the origin, and its Animator's root motion moves it.
        var go = Obj("Helicopter", null, 0, 20, 0);
        var h = go.AddComponent<HelicopterMain>();
        var a = h._Animator = go.AddComponent<Animator>();
        a.AddState(0, "Idle", 1, true);
        // Its clips carry it: "Forward" flies at 50 a second, "Down" sinks at 2 (the script stops
        // it 20 lower, on the ice).
        a.applyRootMotion = true;
        // At 2 a second, Down covers the 20 down to the ice in 10 seconds.
        a.AddMotion("Forward", new Vector3(0, 0, 50));
        a.AddMotion("Down", new Vector3(0, -2, 0));
        // Forward is compared with 1 on both sides: above 1 the helicopter flies, below 1 it goes
        // back to Idle, and at exactly 1 neither transition fires, so it stays in its current
        // state.
        a.AddTransition(0, "Idle", "Forward", x => x.GetFloat("Forward") > 1);
        a.AddTransition(0, "Forward", "Idle", x => x.GetFloat("Forward") < 1);
        a.AddTransition(0, "Idle", "Down", Animator.Bool("Down"));
        a.AddTransition(0, "Down", "Idle", Animator.Bool("Down", false));
        h._Body = Obj("HelicopterBody", go.transform);
        h._Wints = new[] { Obj("Rotor", h._Body.transform, 0, 2, 0), Obj("TailRotor", h._Body.transform, 0, 1, -6) };
        var trigger = Obj("EndTrigger", go.transform, 0, 1, 0);
        // An 8 by 2 by 8 trigger centred 1 up, so it spans the helicopter's own 0 to 2 height;
        // EndTrigger sits on it.
        h._EndTrigger = Box(trigger, new Vector3(8, 2, 8), true);
        trigger.AddComponent<EndTrigger>();
    }

    // ---- decorations ----
    void Decor()
    {
        // The hare at (15, 0, 15) has its own Animator.
        var hare = Obj("Hare", null, 15, 0, 15);
        hare.AddComponent<Animator>();
        var krol = hare.AddComponent<KrolAI>();
        // KrolAI's renderer field is non-public, so it is set by reflection. If no instance field
        // named _SM exists, GetField returns null, SetValue throws, and the rest of Decor does not
        // run.
        typeof(KrolAI).GetField("_SM", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(krol, R<SkinnedMeshRenderer>(Obj("HareMesh", hare.transform)));
        // The bird gets the tent as its Target.
        Obj("Bird", null, 20, 15, 0).AddComponent<RotateAround>().Target = _tent.transform;
        Obj("Horizon", null, 0, -1, 0).AddComponent<StaticWater>();
        // An ice chunk at (30, 0, -20) with IceSmallFall and IceRagdoll.
        var chunk = Obj("IceChunk", null, 30, 0, -20);
        chunk.AddComponent<IceSmallFall>();
        chunk.AddComponent<IceRagdoll>();
        Obj("SuperUser", null).AddComponent<SuperUser>();
    }
}

/// <summary>
/// What the item prefab's EventTrigger calls: bound to the item, so that a copy's trigger calls the
/// copy, as the scene's persistent calls do.
/// </summary>
static class InventoryItemPointer
{
    /// <summary>
    /// The event data is ignored; each call forwards to the item's own pointer handler.
    /// </summary>
    public static void Enter(this InventoryItem item, BaseEventData e) { item.OnPointerEnter(); }
    public static void Exit(this InventoryItem item, BaseEventData e) { item.OnPointerExit(); }
}
