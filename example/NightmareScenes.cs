using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The three nightmares, which LoadSceneInScene loads additively over the hidden level. The level
/// is parked while one runs, so each holds what its scripts find: its own player (Player_Lite
/// and its rig), HUD, in-game menu, event system and world, on an ice floor.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// "ShipV1": the icebreaker (NM_ship) comes at the player from 400 units behind; the
    /// difficulty's set (NM_ship_setHARD) holds the door that wins, farther on harder, and holes in
    /// the ice (NM_waterSend); the ship or the water kill, and that restarts the scene.
    /// </summary>
    static void ShipV1()
    {
        Transform hud;
        Player_Lite p = NmCommon(Vector3.zero, false, out hud);
        NmRagdollStates(p._Animator);

        var ship = Obj("Icebreaker", null, new Vector3(0, 0, -400));
        var hull = ship.AddComponent<BoxCollider>();
        hull.isTrigger = true;
        hull.size = new Vector3(20, 12, 40);
        hull.center = new Vector3(0, 6, 0);
        var s = ship.AddComponent<NM_ship>();
        s._AS = EngineHost.Prefab(Add<AudioSource>("BoomSound").gameObject).GetComponent<AudioSource>();
        s._Boom = Clips("boom", 2);
        s._PS = Add<ParticleSystem>("Splash", ship.transform);

        var hard = Add<NM_ship_setHARD>("Hard");
        hard._AS = hard.gameObject.AddComponent<AudioSource>();
        hard._Gudok = Clips("gudok", 2);
        hard._Hard0 = NmShipSet(0, 40, new Vector3(6, 0, 20));
        hard._Hard1 = NmShipSet(1, 55, new Vector3(6, 0, 20), new Vector3(0, 0, 30));
        hard._Hard2 = NmShipSet(2, 70, new Vector3(6, 0, 20), new Vector3(0, 0, 30), new Vector3(-3, 0, 50));

        // The sea under the ice: being below it is falling into the water.
        var sea = Obj("Water", null, new Vector3(0, -1, 0));
        sea.tag = "Water";
        sea.AddComponent<NM_waterSend>();
    }

    /// <summary>One difficulty's set, off until NM_ship_setHARD turns it on: the door and the holes.</summary>
    static GameObject NmShipSet(int hard, float door, params Vector3[] holes)
    {
        var set = Obj("Hard" + hard);
        var d = Obj("Door", set.transform, new Vector3(0, 0, door));
        var dc = d.AddComponent<BoxCollider>();
        dc.isTrigger = true;
        dc.size = new Vector3(3, 3, 1);
        dc.center = new Vector3(0, 1.5f, 0);
        // The hare behind the door, which comes out ("Up") when it opens.
        var krol = Add<Animator>("Krol", d.transform).gameObject;
        krol.SetActive(false);
        d.AddComponent<NM_ship_door>()._Krol = krol;
        foreach (var at in holes)
        {
            var h = Obj("Hole", set.transform, at);
            var hc = h.AddComponent<BoxCollider>();
            hc.isTrigger = true;
            hc.size = new Vector3(4, 0.5f, 4);
            h.AddComponent<NM_waterSend>();
        }
        set.SetActive(false);
        return set;
    }

    /// <summary>
    /// "Snowballs": the tent holds its health (NM_snowballs_tent), the zombie spawner and the
    /// sound of its hits (NM_snowball_Sub); zombies come from three points 15 units out, at the
    /// sides and in front, where the player is; the snow piles ("Item") give snowballs (E) that
    /// the player throws (left mouse).
    /// </summary>
    static void Snowballs()
    {
        Transform hud;
        Player_Lite p = NmCommon(new Vector3(0, 0, -4), false, out hud);
        NmSnowballStates(p._Animator);
        var sbc = p.gameObject.AddComponent<SnowBallsController>();
        sbc._Snowball = NmSnowballPrefab();
        sbc._SnowballForce = 10;

        var tent = Obj("Tent");
        var tc = tent.AddComponent<BoxCollider>();
        tc.size = new Vector3(3, 2, 3);
        tc.center = new Vector3(0, 1, 0);
        var zs = tent.AddComponent<NM_snowball_ZombieSpawner>();
        zs._SpawnPointsRoot = NmSpawnPoints(new Vector3(15, 0, 0), new Vector3(-15, 0, 0), new Vector3(0, 0, -15));
        zs._Zombies = new List<GameObject> { NmZombiePrefab(false) };
        tent.AddComponent<NM_snowballs_tent>()._HDui = Text("TentHP", hud);
        var sub = tent.AddComponent<NM_snowball_Sub>();
        sub._AS1 = Add<AudioSource>("Sound1", tent.transform);
        sub._AS2 = Add<AudioSource>("Sound2", tent.transform);
        sub._AC = Clip("tenthit");
        sub._AC2 = Clip("tenthit2");

        foreach (var at in new[] { new Vector3(4, 0, -6), new Vector3(-4, 0, -6) })
        {
            var pile = Obj("SnowPile", null, at);
            pile.tag = "Item";
            var pc = pile.AddComponent<BoxCollider>();
            pc.size = new Vector3(1, 2, 1);
            pc.center = new Vector3(0, 1, 0);
        }
    }

    /// <summary>The snowball (a prefab): held kinematic in the hand until it is thrown.</summary>
    static GameObject NmSnowballPrefab()
    {
        var b = Obj("Snowball");
        var rb = b.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.mass = 0.5f;
        b.AddComponent<SphereCollider>().radius = 0.08f;
        b.AddComponent<NM_snowball>();
        return EngineHost.Prefab(b);
    }

    /// <summary>
    /// "Zombie attack": the player gets up with the ice drill (NM_ZA_Bur, its health on the HUD);
    /// the spawner sends zombies (NM_ZA_Zombie) from three points 12 units ahead. The drill's
    /// collider is a trigger, solid only in a swing's hit window.
    /// </summary>
    static void ZombieAttack()
    {
        Transform hud;
        Player_Lite p = NmCommon(Vector3.zero, true, out hud);
        NmDrillStates(p._Animator);
        var bur = p.gameObject.AddComponent<NM_ZA_Bur>();
        var drill = Obj("Bur", null, new Vector3(0.4f, 0, 0.6f)).AddComponent<SphereCollider>();
        drill.isTrigger = true;
        drill.radius = 0.6f;
        bur._Bur = drill.gameObject;
        bur._HPimg = Image("HP", hud, UnityEngine.UI.Image.Type.Filled);
        bur._PopadanieSound = Clips("hit", 3);

        var zs = Add<NM_snowball_ZombieSpawner>("ZombieSpawner");
        zs._SpawnPointsRoot = NmSpawnPoints(new Vector3(-4, 0, 12), new Vector3(0, 0, 12), new Vector3(4, 0, 12));
        zs._Zombies = new List<GameObject> { NmZombiePrefab(true) };
    }

    // ---- the pieces the three share ----

    /// <summary>The world, the ice, the HUD, the menu and the player; the HUD canvas comes back.</summary>
    static Player_Lite NmCommon(Vector3 at, bool lookBlocked, out Transform hud)
    {
        EventSystem();
        NmWorld();
        var ice = Add<BoxCollider>("Ice");
        ice.tag = "Ice";
        ice.size = new Vector3(1000, 1, 1000);
        ice.center = new Vector3(0, -0.5f, 0);
        hud = Canvas("HUD").transform;
        NmHud(hud);
        NmMenu();
        Player_Lite p = NmPlayer(at);
        p.GetComponent<HeadLook_Lite>()._BlockControll = lookBlocked;
        return p;
    }

    /// <summary>
    /// The world controller with what it finds and drives: the sun, fog, snow, ice cracks and the
    /// sky layers; NM_setTime beside it puts the nightmare in the daytime.
    /// </summary>
    static void NmWorld()
    {
        var wc = Add<WorldController>("WorldController");
        wc.gameObject.AddComponent<AudioSource>();
        wc.gameObject.AddComponent<NM_setTime>();
        var sun = Add<Light>("Sun");
        sun.type = LightType.Directional;
        wc._Sun = sun.gameObject;
        wc._TumanMat = Material("Tuman");
        wc._Tuman = Add<SkinnedMeshRenderer>("Tuman").gameObject;
        wc._SnowPS = Add<ParticleSystem>("Snow").gameObject;
        wc._SnowPSshit = Add<ParticleSystem>("SnowHeavy").gameObject;
        wc._SnowPSshit.AddComponent<MeshRenderer>();
        wc._SnowBuran = Add<ParticleSystem>("Buran", Obj("BuranRoot").transform).gameObject;
        wc._TreskAS = Add<AudioSource>("Tresk");
        wc.TRESK = Clips("tresk", 2);
        wc._ColorOfDay = NmColors(new Color(0.6f, 0.65f, 0.7f));
        wc._ColorOfPizdec = NmColors(new Color(0.3f, 0.3f, 0.35f));
        wc._ColorOfDayCloud = NmColors(Color.white);
        wc._ColorOfPizdecCloud = NmColors(Color.gray);
        wc._Temps = new WorldController.Temps();
        wc._Storm = new WorldController.storm();
        wc._WeatherGood = new WorldController.WeatherGoodClass();
        wc._WeatherNormal = new WorldController.WeatherNormalClass();
        wc._WeatherShit = new WorldController.WeatherShitClass();
        wc._WeatherPizdec = new WorldController.WeatherPizdecClass();
        Add<MeshRenderer>("Stars").gameObject.AddComponent<StarrySky>();
        var clouds = Add<MeshRenderer>("Clouds");
        Add<MeshRenderer>("Clouds2", clouds.transform);
        clouds.gameObject.AddComponent<MoveSky>();
        Add<MeshRenderer>("Atmosphere").gameObject.AddComponent<AtmosphereSky>();
    }

    /// <summary>One colour for each hour of the day.</summary>
    static List<Color> NmColors(Color c) { return Enumerable.Repeat(c, 24).ToList(); }

    /// <summary>The HUD the lite player uses: the aimed-at text, the clock, the dot, the eye and the fade.</summary>
    static void NmHud(Transform canvas)
    {
        var hud = canvas.gameObject.AddComponent<HUD>();
        hud._InfoTarget = Text("InfoTarget", canvas);
        hud._TimeH = Text("TimeH", canvas);
        hud._TimeM = Text("TimeM", canvas);
        hud._Dot = Image("Dot", canvas);
        hud._Eye = Image("Eye", canvas);
        hud._Eye.material = Material("Eye");
        hud._Fade = Image("Fade", canvas);
        hud._Fade.gameObject.SetActive(false);
    }

    /// <summary>The in-game menu (Escape), hidden, with its settings window as a prefab.</summary>
    static void NmMenu()
    {
        var canvas = Canvas("InGameMenu");
        canvas.enabled = false;
        var m = canvas.gameObject.AddComponent<InGameMenu>();
        m._SettingsWindow = EngineHost.Prefab(MakeSettingsWindow(null).gameObject);
        m._ContinueButton = LocButton("Continue", canvas.transform, "Continue");
        m._SettingsButton = LocButton("Settings", canvas.transform, "Settings");
        m._ExitButton = LocButton("Exit", canvas.transform, "Exit");
        m._ExitWindow = UI("ExitWindow", canvas.transform);
        m._EWBackGround = Image("ExitBackground", canvas.transform);
        LocButton("Yes", m._ExitWindow, "Yes").onClick.AddListener(m.ClickExit);
        LocButton("No", m._ExitWindow, "No").onClick.AddListener(m.ClickExitMenuClose);
    }

    /// <summary>
    /// The lite player: controller, look, eyes, sounds; the body with its Animator and
    /// PlayerIK_Lite, eleven ragdoll bones, the hands (the right one holds the item point) and
    /// the camera on the neck pivot.
    /// </summary>
    static Player_Lite NmPlayer(Vector3 at)
    {
        var go = Obj("Player", null, at);
        go.tag = "Player";
        var cc = go.AddComponent<CharacterController>();
        cc.center = new Vector3(0, 1, 0);
        cc.radius = 0.3f;
        var p = go.AddComponent<Player_Lite>();
        p._EndNM = false;
        go.AddComponent<MoveController_Lite>();
        var look = go.AddComponent<HeadLook_Lite>();
        var pec = go.AddComponent<PEC_Lite>();
        go.AddComponent<PlayerSounds>()._PlayerDrop = Clip("drop");
        var pas = go.AddComponent<PlayerAudioSources>();
        pas._Dihanie = Add<AudioSource>("Breath", go.transform);
        pas._HeadAS = Add<AudioSource>("HeadSound", go.transform);
        pas._AMSnapNormal = new UnityEngine.Audio.AudioMixerSnapshot { name = "Normal" };

        var body = Obj("Body", go.transform);
        p._Animator = body.AddComponent<Animator>();
        var ik = body.AddComponent<PlayerIK_Lite>();
        ik._Animator = p._Animator;
        string[] names = { "hips", "spine", "chest", "neck", "head", "shoulder.L", "upper_arm.L", "forearm.L", "shoulder.R", "upper_arm.R", "forearm.R" };
        float[] xs = { 0, 0, 0, 0, 0, -0.15f, -0.25f, -0.3f, 0.15f, 0.25f, 0.3f };
        float[] ys = { 0.95f, 1.15f, 1.35f, 1.55f, 1.7f, 1.45f, 1.3f, 1.05f, 1.45f, 1.3f, 1.05f };
        var bones = new Transform[names.Length];
        p._RagDollColliders = new Collider[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            var b = Obj(names[i], body.transform, new Vector3(xs[i], ys[i], 0));
            var c = b.AddComponent<BoxCollider>();
            c.size = Vector3.one * 0.2f;
            p._RagDollColliders[i] = c;
            b.AddComponent<Rigidbody>();
            bones[i] = b.transform;
        }
        ik._Hips = bones[0];
        ik._Head = bones[4];
        ik._LeftHand = Obj("hand.L", body.transform, new Vector3(-0.3f, 1, 0.3f));
        Obj("palm.02.L", ik._LeftHand.transform);
        ik._RightHand = Obj("hand.R", body.transform, new Vector3(0.25f, 1.1f, 0.6f));
        Obj("palm.02.R", ik._RightHand.transform);
        ik._PointForItemR = Obj("PointForItemR", ik._RightHand.transform, new Vector3(0, 0, 0.3f));
        ik._RightHandTarget = Obj("RightHandTarget", go.transform).transform;
        p._SnowParticle = new[] { Add<ParticleSystem>("SnowL", body.transform), Add<ParticleSystem>("SnowR", body.transform) };
        p._PickUpParticle = new[] { Add<ParticleSystem>("PickUpL", body.transform), Add<ParticleSystem>("PickUpR", body.transform) };

        var bl = go.AddComponent<PlayerBonesList>();
        bl._Hips = bones[0]; bl._Spine = bones[1]; bl._Chest = bones[2]; bl._Neck = bones[3]; bl._Head = bones[4];
        bl._ShoulderL = bones[5]; bl._UpArmL = bones[6]; bl._ForearmL = bones[7]; bl._HandL = ik._LeftHand.transform;
        bl._ShoulderR = bones[8]; bl._UpArmR = bones[9]; bl._ForearmR = bones[10]; bl._HandR = ik._RightHand.transform;

        var neck = Obj("NeckCam", go.transform, new Vector3(0, 1.6f, 0));
        var cam = Add<Camera>("Camera", neck.transform);
        cam.transform.localPosition = new Vector3(0, 0.05f, 0.1f);
        cam.tag = "MainCamera";
        cam.gameObject.AddComponent<AudioListener>();
        cam.gameObject.AddComponent<undwater>()._Mat = Material("Undwater");
        look._Cam = cam;
        look._Neck = neck.transform;
        look._Body = go.transform;
        p._Cam = cam.gameObject;
        pec._Boobles = Obj("Boobles", cam.transform);
        pec._Boobles.SetActive(false);
        return p;
    }

    /// <summary>The spawn points under one root, each facing the middle.</summary>
    static Transform NmSpawnPoints(params Vector3[] points)
    {
        var root = Obj("SpawnPoints").transform;
        foreach (var at in points)
            Obj("SpawnPoint", root, at).transform.rotation = Quaternion.LookRotation(-new Vector3(at.x, 0, at.z));
        return root;
    }

    /// <summary>
    /// A zombie (a prefab), "Zombie" by tag: the drill zombie with a body that takes the drill's
    /// hit, or the snowball zombie with the burst it leaves.
    /// </summary>
    static GameObject NmZombiePrefab(bool drill)
    {
        var z = Obj("Zombie");
        z.tag = "Zombie";
        var col = z.AddComponent<CapsuleCollider>();
        col.center = new Vector3(0, 0.9f, 0);
        col.radius = 0.3f;
        col.height = 1.8f;
        var nma = z.AddComponent<NavMeshAgent>();
        var a = z.AddComponent<Animator>();
        NmZombieStates(a);
        if (drill)
        {
            z.AddComponent<Rigidbody>();
            var zz = z.AddComponent<NM_ZA_Zombie>();
            zz._NMA = nma;
            zz._Animator = a;
            zz._AttackDelay = 1;
        }
        else
        {
            var zz = z.AddComponent<NM_snowballZombie>();
            zz._NMA = nma;
            zz._Animator = a;
            zz._AttackDelay = 1;
            zz._Boom = Add<ParticleSystem>("Boom", z.transform).gameObject;
            zz._Boom.SetActive(false);
        }
        return EngineHost.Prefab(z);
    }

    // ---- the Animator tables, each standing for its controller asset ----

    /// <summary>
    /// The zombies' controller: "Up" (rising out of the ice) that the scripts wait out, walking
    /// while "Walk" is set (its root motion carries the body a unit a second), and the strike on
    /// "AttackT", whose clip calls AttackEvent halfway.
    /// </summary>
    static void NmZombieStates(Animator a)
    {
        a.AddState(0, "Up", 2, true);
        a.AddTransition(0, "Up", "Idle", null, true);
        a.AddTransition(0, "Idle", "Walk", Animator.Bool("Walk"));
        a.AddTransition(0, "Walk", "Idle", Animator.Bool("Walk", false));
        a.AddTransition(0, null, "Attack", Animator.Trigger("AttackT"));
        a.AddTransition(0, "Attack", "Idle", null, true);
        a.AddMotion("Walk", new Vector3(0, 0, 1));
        a.AddEvent("Attack", 0.5f, "AttackEvent");
    }

    /// <summary>
    /// The player's controller in "Zombie attack": getting up with the drill ("GiveBur", 3 s) into
    /// "Idle"; on layer 1 the swing "Shoot0".."Shoot2" by "ShootState" on the "Shoot" trigger, 1 s,
    /// back to "Idle".
    /// </summary>
    static void NmDrillStates(Animator a)
    {
        a.AddState(0, "GiveBur", 3, true);
        a.AddTransition(0, "GiveBur", "Idle", null, true);
        a.AddState(1, "Idle", 1, true);
        for (int i = 0; i < 3; i++)
        {
            int style = i;
            a.AddTransition(1, "Idle", "Shoot" + i, x => Mathf.RoundToInt(x.GetFloat("ShootState")) == style && Animator.Trigger("Shoot")(x));
            a.AddTransition(1, "Shoot" + i, "Idle", null, true);
        }
    }

    /// <summary>
    /// The player's controller in "ShipV1": "Idle", the falls "Ragdoll" and "RagdollFace" on their
    /// triggers, and the get-ups "RagdollUp" and "RagdollUp2" (2 s) back to "Idle".
    /// </summary>
    static void NmRagdollStates(Animator a)
    {
        a.AddState(0, "Idle", 1, true);
        a.AddTransition(0, null, "Ragdoll", Animator.Trigger("Ragdoll"));
        a.AddTransition(0, null, "RagdollFace", Animator.Trigger("RagdollFace"));
        a.AddState(0, "RagdollUp", 2);
        a.AddState(0, "RagdollUp2", 2);
        a.AddTransition(0, "RagdollUp", "Idle", null, true);
        a.AddTransition(0, "RagdollUp2", "Idle", null, true);
    }

    /// <summary>
    /// The player's controller in "Snowballs": taking a snowball ("TakeSnowBall" while "GetSnow",
    /// its clip calls SB_getSB halfway) and the throw (while "ShootB", its clip calls SB_Shoot).
    /// </summary>
    static void NmSnowballStates(Animator a)
    {
        a.AddState(0, "Idle", 1, true);
        a.AddTransition(0, null, "TakeSnowBall", Animator.Bool("GetSnow"));
        a.AddTransition(0, "TakeSnowBall", "Idle", null, true);
        a.AddState(0, "Throw", 0.6f);
        a.AddTransition(0, null, "Throw", Animator.Bool("ShootB"));
        a.AddTransition(0, "Throw", "Idle", null, true);
        a.AddEvent("TakeSnowBall", 0.5f, "SB_getSB");
        a.AddEvent("Throw", 0.4f, "SB_Shoot");
    }
}
