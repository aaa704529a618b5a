/*
 * Drives the player character every frame. It reads input, feeds movement and look values into the
 * Animator, MoveController and HeadLook, and runs longer actions as coroutines or per-frame state
 * machines: jumping, Kopat, eating snow, picking items up, opening boxes and lunch boxes, entering
 * and leaving the Palatka, sleeping, fainting and dying. Update calls Controll (only while alive),
 * then Rays, UseControll and RagdollUpdate in that order. Rays leaves its hit in _RayUse, which
 * UseControll and the Kopat handlers read. Flags such as getitem, reloaditem, jumpstart,
 * _RagDollOn, InPalatkaStart and _HandsFree act as locks that other actions test before starting,
 * and _PlayerTarget holds the object the current interaction works on. Death and the end path both
 * go through OnEndC, which loads the "Statistic" scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Water;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    #region Settings
    #region Material

    /// <summary>
    /// When true, the first Update places the player in the Palatka through StartInPalatka and
    /// clears the flag, so this happens at most once per instance.
    /// </summary>
    [Header("-----Start-----")]
    public bool StartInTent = true;


    [Header("-----KOPAT-----")]
    public float CanDeform = 1f;
    public float DeformSpeed = 0.03f;
    /// <summary>
    /// Scales the "WalkRunMultipler" animator value in Controll. With 1, a horizontal speed of 2.5
    /// gives a multiplier of 2.5.
    /// </summary>
    private float RunWalkAnimSpeed = 1f;
    #endregion

    public Animator _Animator;

    #region Var

    private string HashATemp;
    /// <summary>
    /// Integer codes appended by SetPSS and read back through GetPSS. This file adds 1 per counted
    /// minute of play, -1 per snow eaten, 2 on ExitSleepCall with win, and 15 in CallOnEnd.
    /// </summary>
    protected List<int> _PSS = new List<int>();

    private bool OnEnd;
    #region Ray&Use
    /// <summary>
    /// Rays sets this to 2 before every forward cast, so the pickup ray reaches 2 units from the
    /// camera.
    /// </summary>
    private float rayuseL = 2.5f;
    /// <summary>
    /// Both rays are built once in Rays and then re-aimed each frame, which avoids constructing new
    /// Ray values per frame.
    /// </summary>
    private Ray rayuse, rayusesnow;
    /// <summary>
    /// Shared hit result. The downward Kopat cast and the forward pickup cast both write it within
    /// one Rays call, and the forward cast runs last. Later readers such as UseControll and
    /// KopatLeftHand therefore see the forward result.
    /// </summary>
    private RaycastHit _RayUse;
    private bool rayinit;
    private float rayNB;
    #endregion


    #region Ragdoll

    /// <summary>
    /// Toggled by HoodChangeState. Update caps the neck at 10 while this is true and sets it to 30
    /// while false.
    /// </summary>
    public bool _Hood = true;
    private float _HoodRot = 18f, _HoodOffset = 0.5f;
    [Header("-----OchkoAndKapuwon-----")]
    public HoodController _HoodControl;
    /// <summary>
    /// inwater is set as soon as FallWater runs. inwaterRD is set only once the head is below the
    /// water, and it switches ragdoll drag in RagdollUpdate. RagdollToAnim, BonesReturned and
    /// ragdollstart mark the phases handled there.
    /// </summary>
    private bool inwater, inwaterRD, RagdollToAnim, BonesReturned, ragdollstart;
    /// <summary>
    /// RagdollUpdate indexes entries 1, 8, 9 and 10 directly, so the array needs at least 11
    /// colliders. Every entry's object must carry a Rigidbody.
    /// </summary>
    public Collider[] _RagDollColliders;
    /// <summary>
    /// Cleared while the hood, the glasses or a Palatka transition is in progress. CallHood,
    /// CallGlasses, the Use key and the inventory access checks all require it.
    /// </summary>
    public bool _HandsFree = true;
    private float RagdollDrag = 0.1f;
    private float XZmagnitude;
    /// <summary>
    /// RagdollButt is chosen once per stand-up, when SetNewBodyPos is false. It selects both the
    /// target bone pose and the get-up state, RagdollUp or RagdollUp2.
    /// </summary>
    private bool RagdollToAnimStart, SetNewBodyPos, RagdollButt, fixfallonface;
    /// <summary>
    /// Blend factor for the bone return. It grows by half of deltaTime per frame and is reset to 0
    /// once it reaches 0.3.
    /// </summary>
    private float BonesReturnedlerp;
    private bool _RagDollOn;

    #endregion

    #region Particle

    /// <summary>
    /// After Start, entry 0 follows the left palm and entry 1 follows the right palm.
    /// </summary>
    public ParticleSystem[] _SnowParticle;
    Vector3 Dpoint;
    /// <summary>
    /// Smoothed copy of rayNB that is written to the "Blend" animator float while Kopat is active.
    /// </summary>
    float _BlendBlend;

    #endregion

    private float HoodLayerTarget;
    private bool HoodIsChangeState;

    #region Glasses

    private bool GlassesIsChangeState;
    /// <summary>
    /// Its Renderer needs at least two materials, because GlassesChangeState fades materials[0] and
    /// materials[1].
    /// </summary>
    public GameObject _GlassesObj;
    private bool _Glasses;

    #endregion


    /// <summary>
    /// jumpstart stays true for the whole of JumpC. It blocks a second jump, item use and inventory
    /// actions, and it sets _HeadLook._OnlyHead.
    /// </summary>
    private bool jumpstart, jumpstartanim, jumpforce;
    public GameObject _Cam, _PlayerTarget;
    private Vector3 move;
    private float jumpY;
    private float jumpZ = 2f;
    /// <summary>
    /// Decided at the start of each run-speed jump. When true, the landing switches to ragdoll and
    /// may cause limping.
    /// </summary>
    private bool JumpFall = true;
    bool BlockJump;

    #region Do&Dead

    /// <summary>
    /// Set once by CallDead or CallOnEnd and never cleared, so the end sequence can start only
    /// once.
    /// </summary>
    private Coroutine OnEndCor;

    /// <summary>
    /// Non-null while OnFaint runs. CallFaint uses it to refuse a second faint, and OnEndC stops
    /// the coroutine through it.
    /// </summary>
    private Coroutine _FaintCor;

    #region ItemSmall

    /// <summary>
    /// Phase flags for UseItemSmall: startIS means the pickup trigger has been sent, getIS means
    /// the walk toward the item has stopped, and particleplay and pickupsoundIS make their effects
    /// fire once.
    /// </summary>
    private bool startIS;
    private bool getIS;
    private bool particleplay;
    private bool pickupsoundIS;
    private ObjectItem OIitemsmall;
    private float WalkSpeedToItem = 1.5f;

    #endregion
    #region Aim

    /// <summary>
    /// Phase flags for UseAim. UseAimEventOn is raised by UseAimEvent and consumed when the target
    /// is attached.
    /// </summary>
    private bool aimstart;
    private bool aimuse;
    private bool aimend;
    private bool aimgetitems;
    private bool aimsound;
    private bool UseAimEventOn;

    #endregion
    #region Box
    /// <summary>
    /// UseBoxGet is the only gate that makes UseControll call UseBox each frame. The rest mark the
    /// box phases, and UseBoxIsFree records a passed dig-out check.
    /// </summary>
    private bool UseBoxGet;
    private bool UseBoxStart;

    private bool UseBoxUse;
    private bool UseBoxEnd, UseBoxDropItems, UseBoxIsFree;
    #endregion
    #region LunchBox
    private bool LunchNull;
    #endregion
    #endregion

    #region Палатка
    /// <summary>
    /// True throughout InPalatka and OutPalatka. Update uses it to block movement, and palatkaExit
    /// and CallFaint use it to refuse overlapping requests.
    /// </summary>
    private bool InPalatkaStart;
    private bool InPalatkaAnimStart;
    private float PalatkaShapeState;

    /// <summary>
    /// Update reads this for head look and movement blocking, and Controll copies it into
    /// _Inventory.palatka every frame.
    /// </summary>
    public bool _InPalatka;

    private bool palatkasoundeffect;
    #endregion
    #endregion
    #region Particle

    public ParticleSystem[] _PickUpParticle;

    #endregion
    #region PlayerStats

    [Header("-----States-----")]
    public bool _Crouch;
    /// <summary>
    /// Mirrors the Animator "Kopat" bool each Update. It is not set directly by input.
    /// </summary>
    public bool _Kopaet;
    private Vector3 PTPdist;
    /// <summary>
    /// Horizontal distance from the player to the object last hit by the forward ray. Both the Use
    /// key and the HUD hint need it below 1.5.
    /// </summary>
    private float PTPdistF;
    #endregion
    #region Linx&Xuinx

    /// <summary>
    /// Awake fills several of these links with GetComponent and FindObjectOfType, and Start fills
    /// _SC. The others, including _PlayerIK, _PlayerSounds, _PAS and _PlayerPalatka, must be
    /// assigned before play.
    /// </summary>
    [Header("-----LinksXuinks-----")]
    public PlayerIK _PlayerIK;
    public PlayerSounds _PlayerSounds;
    public PlayerAudioSources _PAS;
    public HeadLook _HeadLook;
    public MoveController _MoveController;
    public PlayerEffectsController _PlayerEffectsController;
    public InventoryMain _Inventory;
    public InGameMenu _InGameMenu;
    public HUD _HUD;
    public PlayerPalatka _PlayerPalatka;
    public Palatka _Palatka;
    public ItemInHandController _ItemInHandController;
    public WorldController _WorldControler;
    public PlayerStats _PlayerStats;
    public SteamController _SC;

    #endregion
    #region Pipiski(Проверки)

    [Header("-----Pipiski-----")]
    #region Проверки / Основные стейты
    public bool freecur = false;
    /// <summary>
    /// reloaditem is held by the UseItemSmall and UseAim state machines, and getitem by EatSnow,
    /// LunchBoxC and UseItemInInventory. While either is set, Update blocks movement and new item
    /// actions are refused.
    /// </summary>
    public bool reloaditem = false;
    public bool getitem = false;
    public bool _Dead = false;
    /// <summary>
    /// While true, Update fades in animator layer 5 when the player moves, and Controll blocks
    /// running unless the analgesic check passes.
    /// </summary>
    public bool _Hromanie = false;

    /// <summary>
    /// True only on frames where the action-menu key is held, the player is not ragdolled and not
    /// asleep. It also forces the cursor visible.
    /// </summary>
    public bool _PlayerActionMenu = false;

    public bool _IsSleep = false;
    public bool _IsFaint = false;
    #endregion


    #endregion


    #region PlayerStats

    /// <summary>
    /// LTime counts the current minute; LTimeSumm totals the counted minutes in seconds.
    /// </summary>
    protected float LTime;
    protected float LTimeSumm;

    /// <summary>
    /// Every time LTime passes 60 s, one 1 is added to _PSS. Counting stops once LTimeSumm reaches
    /// 4320, which is about 72 entries. It uses scaled deltaTime, so it runs 50 times faster while
    /// sleep or faint sets timeScale to 50.
    /// </summary>
    protected void PSSPlayTime()
    {
        if (LTimeSumm < 4320f)
        {
            LTime += Time.deltaTime;

            if (LTime > 60f)
            {
                SetPSS(1);
                LTimeSumm += LTime;
                LTime = 0f;
            }
        }
    }

    /// <summary>
    /// Appends without any limit or de-duplication.
    /// </summary>
    public void SetPSS(int val)
    {
        _PSS.Add(val);
    }

    /// <summary>
    /// Returns the live list itself, so callers see later additions.
    /// </summary>
    public List<int> GetPSS()
    {
        return _PSS;
    }

    #endregion


    public bool GetRagdollState()
    {
        return _RagDollOn;
    }

    #endregion


    #region Add

    public bool get_inwater()
    {
        return inwater;
    }

    /// <summary>
    /// Sets inwater at once, which silences breathing and blocks ragdoll stand-up and jumping onto
    /// land. The coroutine then finishes the drowning sequence.
    /// </summary>
    public void FallWater()
    {
        inwater = true;
        StartCoroutine(FallWaterC());
    }

    /// <summary>
    /// Plays the splash, waits until the head bone sinks below the first Water object's height,
    /// switches to underwater effects and physics, and after 5 s marks the player dead. There must
    /// be a Water component in the scene.
    /// </summary>
    IEnumerator FallWaterC()
    {
        _PAS._HeadAS.PlayOneShot(_PlayerSounds._WaterSplash);

        GameObject water = FindObjectOfType<Water>().gameObject;

        yield return new WaitUntil(() => _PlayerIK._Head.position.y <= water.transform.position.y);

        inwaterRD = true;
        _PlayerEffectsController._UndWater = true;
        // Turns the water object upside down while the camera is below it.
        water.transform.up = -Vector3.up;
        _Cam.GetComponent<Blur>().enabled = true;
        FindObjectOfType<WorldController>()._Tuman.SetActive(false);

        _PAS._HeadAS.PlayOneShot(_PlayerSounds._WaterZahleb);

        _Animator.SetTrigger("Inwater");
        // With _CC disabled and the Rigidbody no longer kinematic, physics moves the body instead
        // of MoveController.
        _MoveController._CC.enabled = false;
        _MoveController.GetComponent<Rigidbody>().isKinematic = false;
        _PAS._AMSnapUndwater.TransitionTo(0.1f);

        // CallDead runs here as well as from Update once _Dead is set. The OnEndCor guard keeps
        // the end sequence to a single start.
        yield return new WaitForSeconds(5f);

        _Dead = true;
        CallDead();
    }

    #endregion

    #region Awake_Start_Update

    #region Awake_Start

    /// <summary>
    /// Resolves the links that other methods use every frame. GetComponent targets must be on this
    /// same object, and FindObjectOfType targets must exist in the scene. Running this in Awake
    /// makes them ready before Start uses _PlayerEffectsController.
    /// </summary>
    void Awake()
    {
        _HUD = FindObjectOfType<HUD>();
        _HeadLook = GetComponent<HeadLook>();
        _MoveController = GetComponent<MoveController>();
        _PlayerEffectsController = GetComponent<PlayerEffectsController>();
        _Inventory = FindObjectOfType<InventoryMain>();
        _InGameMenu = FindObjectOfType<InGameMenu>();
        _Palatka = FindObjectOfType<Palatka>();
        _ItemInHandController = GetComponent<ItemInHandController>();
        _WorldControler = FindObjectOfType<WorldController>();
        _PlayerStats = transform.GetComponent<PlayerStats>();

        UpdateControllSettings();
    }

    public void UpdateControllSettings()
    {
        ControllSettings.LoadControll();
    }

    /// <summary>
    /// Moves each particle system onto a palm bone and parents it there so it follows the hands.
    /// This needs children named "palm.02.L" and "palm.02.R" under the hand transforms. The systems
    /// are then stopped, so they play only when the Kopat, pickup and box code restarts them.
    /// </summary>
    void Start()
    {
        _SC = FindObjectOfType<SteamController>();
        #region Particle
        //Kopat
        _SnowParticle[0].transform.position = _PlayerIK._LeftHand.transform.FindChild("palm.02.L").position;
        _SnowParticle[0].transform.SetParent(_PlayerIK._LeftHand.transform.FindChild("palm.02.L"));
        _SnowParticle[0].Stop();
        _SnowParticle[1].transform.position = _PlayerIK._RightHand.transform.FindChild("palm.02.R").position;
        _SnowParticle[1].transform.SetParent(_PlayerIK._RightHand.transform.FindChild("palm.02.R"));
        _SnowParticle[1].Stop();
        //PickUp
        _PickUpParticle[0].transform.position = _PlayerIK._LeftHand.transform.FindChild("palm.02.L").position;
        _PickUpParticle[0].transform.SetParent(_PlayerIK._LeftHand.transform.FindChild("palm.02.L"));
        _PickUpParticle[0].Stop();
        _PickUpParticle[1].transform.position = _PlayerIK._RightHand.transform.FindChild("palm.02.R").position;
        _PickUpParticle[1].transform.SetParent(_PlayerIK._RightHand.transform.FindChild("palm.02.R"));
        _PickUpParticle[1].Stop();
        #endregion
        #region Ragdoll
        // Puts the ragdoll to sleep: colliders off and bodies kinematic, so the animated skeleton
        // drives the bones until RagdollUpdate switches them on.
        for (int a = 0; a < _RagDollColliders.Length; a++)
        {
            _RagDollColliders[a].enabled = false;
            _RagDollColliders[a].gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }
        #endregion
        #region Effect
        _PlayerEffectsController.CloseEye();
        #endregion
    }

    #endregion
    #region Non_Use

    void FixedUpdate()
    {
    }
    #endregion
    #region Update

    /// <summary>
    /// Order matters. Animator values and the movement block are set first, then Controll (alive
    /// only), then Rays, whose hit UseControll reads, then RagdollUpdate, which can override the
    /// movement block for that frame.
    /// </summary>
    void Update()
    {
        #region Start
        // Running this from the first Update rather than Start means every object's Start has
        // already run before the player is placed.
        if (StartInTent)
        {
            StartInTent = false;
            StartInPalatka();
        }
        #endregion
        #region Cursor

        ControllSettings.CursorUpdate();

        #endregion

        #region Animator Parametrs

        // The Animator is the source of truth for Kopat: Controll sets the bool and this line
        // reads it back on the next frame.
        _Kopaet = _Animator.GetBool("Kopat");
        // Forward speed is _Z scaled by MainSpeed. The side value is sent negated.
        _Animator.SetFloat("VelocityZ", _MoveController._Z * _MoveController.MainSpeed);
        _Animator.SetFloat("VelocityX", -_MoveController._X);

        // Layer 5 eases toward 1 at rate 5 while _CC speed exceeds 1, and toward 0 at rate 10
        // otherwise, so it fades out twice as fast. At 60 fps the step toward 1 is about 0.083 of
        // the remaining gap per frame.
        if (_Hromanie)
        {
            if (_MoveController._CC.velocity.magnitude > 1f)
                _Animator.SetLayerWeight(5, Mathf.Lerp(_Animator.GetLayerWeight(5), 1f, Time.deltaTime * 5f));
            else
                _Animator.SetLayerWeight(5, Mathf.Lerp(_Animator.GetLayerWeight(5), 0f, Time.deltaTime * 10f));
        }
        else
        {
            _Animator.SetLayerWeight(5, Mathf.Lerp(_Animator.GetLayerWeight(5), 0f, Time.deltaTime * 10f));
        }

        // Any item action, a jump or being in the Palatka limits head look to the head only.
        if (_InPalatka || reloaditem || getitem || jumpstart)
            _HeadLook._OnlyHead = true;
        else
            _HeadLook._OnlyHead = false;
        // MoveTowards at 100 degrees per second: for example, a _MaxX of 60 reaches 30 after 0.3 s
        // of Kopat.
        if (_Kopaet || _Crouch)
        {
            if (_Kopaet)
            {
                _HeadLook._MaxX = Mathf.MoveTowards(_HeadLook._MaxX, 30f, Time.deltaTime * 100f);
                _HeadLook._MinX = Mathf.MoveTowards(_HeadLook._MinX, -10f, Time.deltaTime * 100f);
                _HeadLook._NeckMax = Mathf.MoveTowards(_HeadLook._NeckMax, 5f, Time.deltaTime * 100f);
            }

            // Standing still while crouched restores the upper limit at once and eases the lower
            // limit toward -30. A moving crouch instead raises the upper limit toward 40.
            if (_Crouch && !_Kopaet && _MoveController.speed.magnitude == 0f)
            {
                _HeadLook._MaxX = _HeadLook._MaxXStandart;
                _HeadLook._MinX = Mathf.MoveTowards(_HeadLook._MinX, -30f, Time.deltaTime * 100f);

                if (_Hood)
                    _HeadLook._NeckMax = Mathf.MoveTowards(_HeadLook._NeckMax, 10f, Time.deltaTime * 100f);
                else
                    _HeadLook._NeckMax = 30f;
            }

            if (_Crouch && _MoveController.SpeedMagnitude > 0f)
                _HeadLook._MaxX = Mathf.MoveTowards(_HeadLook._MaxX, 40f, Time.deltaTime * 100f);


        }
        else
        {
            _HeadLook._MaxX = _HeadLook._MaxXStandart;
            _HeadLook._MinX = _HeadLook._MinXStandart;

            if (_Hood)
                _HeadLook._NeckMax = Mathf.MoveTowards(_HeadLook._NeckMax, 10f, Time.deltaTime * 100f);
            else
                _HeadLook._NeckMax = 30f;
        }

        // Recomputed every frame from the animator state and the action flags. The UseItemSmall,
        // UseAim and UseBox state machines set _MoveBlock true again later in the same frame, so
        // they must keep setting it every frame they run.
        if (_Kopaet ||
            _Animator.GetCurrentAnimatorStateInfo(0).IsName("Up") ||
            _Animator.GetCurrentAnimatorStateInfo(0).IsName("Crouch") ||
            _Animator.GetCurrentAnimatorStateInfo(0).IsName("Palatka") ||
            _InPalatka ||
            _RagDollOn ||
            _Animator.GetCurrentAnimatorStateInfo(0).IsName("Jump") ||
            _Animator.GetCurrentAnimatorStateInfo(0).IsName("RagdollUp") ||
            _Animator.GetCurrentAnimatorStateInfo(0).IsName("RagdollUp2") ||
            reloaditem ||
            InPalatkaStart ||
            getitem)
            _MoveController._MoveBlock = true;
        else
            _MoveController._MoveBlock = false;
        #endregion
        #region LocalStats

        // While dead, the ragdoll is switched on if needed and CallDead is called every frame. The
        // OnEndCor guard keeps the end sequence to a single start.
        if (!_Dead)
        {
            PSSPlayTime();
            Controll();
        }
        else
        {
            if (!_RagDollOn)
                ActivateRagDoll();

            CallDead();
        }
        #endregion

        #region DEKOR_ANIM

        // Breathing rises toward 0.1 at 0.05 per second (2 s from silence) while running fast or
        // doing Kopat, and falls at 0.02 per second (5 s from 0.1). Death or water mutes it at
        // once.
        if (!_Dead && !inwater)
        {
            if (_MoveController.SpeedMagnitude > (3f) || _Kopaet)
                _PAS._Dihanie.volume = Mathf.MoveTowards(_PAS._Dihanie.volume, 0.1f, Time.deltaTime * 0.05f);
            else
                _PAS._Dihanie.volume = Mathf.MoveTowards(_PAS._Dihanie.volume, 0f, Time.deltaTime * 0.02f);
        }
        else
        {
            _PAS._Dihanie.volume = 0f;
        }

        #endregion

        // Rays must come before UseControll so the Use key acts on this frame's hit.
        Rays();
        UseControll();

        RagdollUpdate();

        // Any open menu, freecur, the action menu or death shows the cursor. Controll also reads
        // ControllSettings._Cursor to block crouch actions.
        if (_Inventory._PlayerInventoryOpen || _InGameMenu._IsOpen || freecur || _PlayerActionMenu || _Dead)
            ControllSettings._Cursor = true;
        else
            ControllSettings._Cursor = false;

        // SetActive is called only when the dot's state differs, not every frame.
        if (_Crouch)
        {
            if (!_HUD._Dot.gameObject.activeSelf)
            {
                _HUD._Dot.gameObject.SetActive(true);
            }
        }
        else
        {
            if (_HUD._Dot.gameObject.activeSelf)
            {
                _HUD._Dot.gameObject.SetActive(false);
            }
        }
    }


    #endregion
    #endregion
    /// <summary>
    /// While an inventory item is selected (SelectedItem is not null), the inventory key does
    /// nothing.
    /// </summary>
    void OpenCloseInventory()
    {
        if (InventoryMain.SelectedItem == null)
            _Inventory._PlayerInventoryOpen = !_Inventory._PlayerInventoryOpen;
    }

    #region Controll

    /// <summary>
    /// Runs only while the player is alive. It turns key state into flags for MoveController and
    /// the Animator and starts actions.
    /// </summary>
    void Controll()
    {
        #region InGameMenu

        // Escape toggles the menu only when the player is neither fainting nor asleep. The next
        // check closes an open menu as soon as either state begins.
        if (Input.GetKeyDown(KeyCode.Escape) && !_IsFaint && !_IsSleep)
        {
            if (!_InGameMenu._IsOpen)
                _InGameMenu.Show();
            else
                _InGameMenu.Hide();
        }

        if (_InGameMenu._IsOpen)
        {
            if (_IsFaint || _IsSleep)
                _InGameMenu.Hide();
        }


        #endregion


        // The inventory receives the Palatka state every frame rather than only on change.
        _Inventory.palatka = _InPalatka;

        if (Input.GetKeyDown(ControllSettings._Inventory))
        {
            OpenCloseInventory();
        }

        // Unlike other toggles, this flag follows the key being held, so releasing it closes the
        // action menu.
        if (Input.GetKey(ControllSettings._ActionMenu) && !_RagDollOn && !_IsSleep)
            _PlayerActionMenu = true;
        else
            _PlayerActionMenu = false;

        #region InPalatka
        if (_InPalatka)
        {
        }
        else
        {
            // Outside the Palatka, "Rybalka" is forced false every frame.
            _Animator.SetBool("Rybalka", false);

            // _MoveBlock here is the value Update computed this frame, so jumping is refused
            // during Kopat, item actions, get-up states and Palatka transitions.
            if (Input.GetKeyDown(ControllSettings._Jump) && !_RagDollOn && !_Crouch && !_MoveController._MoveBlock && !jumpstart)
            {
                StartCoroutine(JumpC());
            }

            // While ragdolled, the jump key calls ActivateRagDoll, which in that state starts the
            // stand-up sequence. It does nothing while ragdollstart or RagdollToAnim is already
            // set.
            if (Input.GetKeyDown(ControllSettings._Jump) && _RagDollOn && !_IsFaint && !inwater)//Position Bones
                ActivateRagDoll();

            if (_RagDollOn && !_IsFaint && !inwater)
            {
                if (!_HUD._UpText.gameObject.activeSelf)
                {
                    _HUD._UpText.text = loc_settext.GetText("StandUp") + ": " + ControllSettings._Jump;
                    _HUD._UpText.gameObject.SetActive(true);
                }
            }
            else
            {
                if (_HUD._UpText.gameObject.activeSelf)
                    _HUD._UpText.gameObject.SetActive(false);
            }

        }

        #endregion

        if (!_InPalatka)
        {
            #region Crouch control
            // Crouch toggles on key press, but not during an item action or while ragdolled.
            if (Input.GetKeyDown(ControllSettings._Crouch) && !reloaditem && !getitem && !_RagDollOn)
            {
                _Crouch = !_Crouch;
            }

            // Running is blocked while crouched, and while limping unless GetAnalgesic() is true.
            if (_Crouch || (_Hromanie && !_PlayerStats.GetAnalgesic()))
                _MoveController._RunBlock = true;
            else
                _MoveController._RunBlock = false;
            #endregion

            _MoveController.run = Input.GetKey(ControllSettings._Run);
            _MoveController.crouch = _Crouch;


            #region Animator Local States



            // The run animation follows actual _CC speed above 3.5, not the run key.
            if (_MoveController._CC.velocity.magnitude > 3.5f)
                _Animator.SetBool("Run", true);
            else
                _Animator.SetBool("Run", false);


            _Animator.SetBool("Crouch", _Crouch);

            // Only horizontal velocity counts, so falling alone does not start walking.
            XZmagnitude = new Vector2(_MoveController._CC.velocity.x, _MoveController._CC.velocity.z).magnitude;
            if (XZmagnitude > 0.1f && !_MoveController._MoveBlock)
            {
                _Animator.SetFloat("WalkRunMultipler", XZmagnitude * RunWalkAnimSpeed);
                if (!_Crouch)
                    _Animator.SetBool("Walk", true);
                else
                {
                    _Animator.SetBool("Walk", false);
                    _Animator.SetBool("SitMove", true);
                }
            }
            else
            {
                _Animator.SetBool("Walk", false);
                _Animator.SetBool("SitMove", false);
            }

            // Crouch actions need the Animator's crouch bool, no item action in progress and a
            // hidden cursor.
            if (_Animator.GetBool("Crouch") && !getitem && !reloaditem && !ControllSettings._Cursor)
            {
                #region EatSnow
                // Right mouse alone on ground reported as "Snow" starts EatSnow. getitem is set
                // before the coroutine starts so that the next frame cannot start a second one.
                if (!Input.GetKey(KeyCode.Mouse0) && Input.GetKey(KeyCode.Mouse1) && _MoveController.GroundMaterial == "Snow" && !getitem)
                {
                    getitem = true;
                    StartCoroutine(EatSnow());
                }

                #endregion
                #region Kopat
                // Kopat needs left mouse, more than 4 units from _Palatka and _Power above 10. The
                // first frames only clear the hand item; the bool is set once animator layer 2
                // reports ItemNull.
                if (Input.GetKey(KeyCode.Mouse0) && Vector3.Distance(_Palatka.transform.position, transform.position) > 4f && _PlayerStats._Power > 10f)
                {
                    GetComponent<ItemInHandController>().SelectedDevice = string.Empty;
                    if (_Animator.GetCurrentAnimatorStateInfo(2).IsName("ItemNull"))
                    {
                        _Animator.SetBool("Walk", false);
                        _Animator.SetBool("SitMove", false);
                        _Animator.SetBool("Kopat", true);
                    }
                }
                else
                { _Animator.SetBool("Kopat", false); }

                #endregion
            }
            else
            { _Animator.SetBool("Kopat", false); }

            #endregion
        }
    }

    #endregion

    #region UseControll

    /// <summary>
    /// Returns early while ragdolled, fainting or starting a fall. This also pauses any pickup, aim
    /// or box state machine in progress, because those steps run below.
    /// </summary>
    void UseControll()
    {
        #region Use

        if (_RagDollOn || _IsFaint || ragdollstart)
            return;

        // The Use key needs a hit within 1.5 horizontal units and free hands. PTPdistF comes from
        // the Rays call earlier in this Update.
        if (Input.GetKeyDown(ControllSettings._Use) && _RayUse.collider != null && PTPdistF < 1.5f && (_HandsFree))
        {
            // Plain "Item" objects are handled by their own "Use" receiver, even inside the
            // Palatka. They never become _PlayerTarget.
            if (_RayUse.collider.CompareTag("Item") && _PlayerTarget == null)
            {
                _RayUse.collider.SendMessage("Use", SendMessageOptions.DontRequireReceiver);
            }

            if (!_InPalatka)
            {
                // For aim and small items this only stores the target. The per-frame UseAim and
                // UseItemSmall steps below do the rest.
                if (_RayUse.collider.CompareTag("ItemAim") && _PlayerTarget == null && _Crouch)
                {
                    _PlayerTarget = _RayUse.collider.gameObject;
                    _SC.AchievementManager("ACHIEVEMENT_10");
                }

                if (_RayUse.collider.CompareTag("ItemSmall") && _PlayerTarget == null && _Crouch)
                {
                    _PlayerTarget = _RayUse.collider.gameObject;
                    _SC.AchievementManager("ACHIEVEMENT_10");
                }

                // The Palatka needs no crouch. Its coroutine replaces the per-frame logic used by
                // the other tags.
                if (_RayUse.collider.CompareTag("Palatka") && _PlayerTarget == null)
                {
                    _PlayerTarget = _RayUse.collider.gameObject;
                    StartCoroutine(InPalatka());
                }


                // UseBox runs only while UseBoxGet is true, so the flag is raised together with
                // the target.
                if (_RayUse.collider.CompareTag("ItemBox") && _PlayerTarget == null && _Crouch)
                {
                    UseBoxGet = true;
                    _PlayerTarget = _RayUse.collider.gameObject;
                    _SC.AchievementManager("ACHIEVEMENT_10");
                }

                if (_RayUse.collider.CompareTag("ItemLunchBox") && _PlayerTarget == null && _Crouch)
                {
                    _PlayerTarget = _RayUse.collider.gameObject;
                    StartCoroutine(LunchBoxC());
                    _SC.AchievementManager("ACHIEVEMENT_10");
                }
            }
        }
        #endregion


        #region Каждая Anim

        // Each method checks the target's tag itself. The second null check is needed because
        // UseAim can clear _PlayerTarget in the same frame.
        if (_PlayerTarget != null)
            UseAim();
        if (_PlayerTarget != null)
            UseItemSmall();

        // UseBox reads _PlayerTarget at once, so UseBoxGet must only be true while a target is
        // held. UseBox clears both together.
        if (UseBoxGet)
            UseBox();

        #endregion
    }

    #endregion
    #region Rays
    /// <summary>
    /// Runs every frame before UseControll. It updates the Kopat blend from a downward cast, then
    /// the HUD hint and distance from a forward cast.
    /// </summary>
    void Rays()
    {
        #region Start Init

        // Rays are created once with the camera pose and re-aimed below each frame.
        if (!rayinit)
        {
            rayusesnow = new Ray(_Cam.transform.position, -transform.up);
            rayuse = new Ray(_Cam.transform.position, _Cam.transform.forward);

            rayinit = true;
        }

        #endregion


        #region Присед

        // During Kopat, a cast straight down from the camera sets the body blend.
        if (_Kopaet)
        {
            rayusesnow.origin = _Cam.transform.position;
            rayusesnow.direction = -transform.up;

            // The blend target is twice the distance beyond 0.6: a hit 1.1 below the camera gives
            // 1.0, and one at 0.6 gives 0. It is smoothed at rate 2.5, and a miss eases it to 0 at
            // 10 per second.
            if (Physics.Raycast(rayusesnow, out _RayUse, 2f))
            {
                //PlayerBlend
                rayNB = ((_RayUse.point - _Cam.transform.position).magnitude - 0.6f) * 2;

                _BlendBlend = Mathf.Lerp(_BlendBlend, rayNB, 2.5f * Time.deltaTime);

                _Animator.SetFloat("Blend", _BlendBlend);
            }
            else
            {
                //PlayerBlend
                _BlendBlend = Mathf.MoveTowards(_BlendBlend, 0f, 10 * Time.deltaTime);

                _Animator.SetFloat("Blend", _BlendBlend);
            }
        }
        #endregion

        #region PickUp
        // The pickup ray runs every frame, after the Kopat cast, and overwrites _RayUse.
        rayuse.origin = _Cam.transform.position;
        rayuse.direction = _Cam.transform.forward;

        rayuseL = 2f;

        if (Physics.Raycast(rayuse, out _RayUse, rayuseL) && !_RagDollOn)
        {
            #region InfoText

            // Uses the hit object's transform position rather than the hit point, and only its x/z
            // offset: an offset of (1.2, y, 0.9) gives 1.5.
            PTPdist = _RayUse.collider.transform.position - transform.position;

            PTPdistF = new Vector2(PTPdist.x, PTPdist.z).magnitude;
            // && binds tighter than ||, so item tags need crouch and a distance under 1.5, while
            // the Palatka tag shows a hint from any distance the 2-unit ray reaches.
            if ((_RayUse.collider.CompareTag("Item") || _RayUse.collider.CompareTag("ItemSmall") || _RayUse.collider.CompareTag("ItemAim") || _RayUse.collider.CompareTag("ItemBox") || _RayUse.collider.CompareTag("ItemLunchBox"))
                    && _Crouch && PTPdistF < 1.5f || _RayUse.collider.CompareTag("Palatka"))
            {
                // The hint comes from an IInfoToHUD on the hit object's root, or is "Use" if there
                // is none. It is blanked while an interaction already holds a target.
                if (_PlayerTarget == null)
                {
                    IInfoToHUD its = _RayUse.collider.transform.root.GetComponent<IInfoToHUD>();
                    if (its != null)
                    {
                        _HUD._InfoTargetText = its.GetHUDInfo();
                    }
                    else
                    {
                        _HUD._InfoTargetText = "Use";
                    }
                }
                else
                {
                    _HUD._InfoTargetText = string.Empty;
                }
            }
            else
            {
                _HUD._InfoTargetText = string.Empty;
            }

            #endregion
        }
        else
        {
            _HUD._InfoTargetText = string.Empty;
        }

        #endregion

    }
    #endregion


    #region ...*Ragdoll*...

    #region Ragdoll_Lohovskii

    /// <summary>
    /// Accepts only the Idle or Walk state on layer 0. It then picks the "Ragdoll" or "RagdollFace"
    /// trigger with even odds, since Random.Range(0, 100) returns 0 to 99 and 50 of those are below
    /// 50.
    /// </summary>
    public void OnRagDoll()
    {
        if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") || _Animator.GetCurrentAnimatorStateInfo(0).IsName("Walk"))
        {

        }
        else
        {
            return;
        }

        if (!_RagDollOn)
        {
            if (UnityEngine.Random.Range(0, 100) < 50)
                _Animator.SetTrigger("Ragdoll");
            else
                _Animator.SetTrigger("RagdollFace");

            ragdollstart = true;
        }
    }

    /// <summary>
    /// Unlike OnRagDoll, this has no animator-state check; onlyface forces "RagdollFace". When
    /// already ragdolled, it starts the return to animation unless a fall or a return is already in
    /// progress.
    /// </summary>
    public void ActivateRagDoll(bool onlyface = false)
    {
        if (!_RagDollOn)
        {
            if (UnityEngine.Random.Range(0, 100) < 50 && !onlyface)
                _Animator.SetTrigger("Ragdoll");
            else
                _Animator.SetTrigger("RagdollFace");

            ragdollstart = true;
        }
        else
        {
            if (!ragdollstart && !RagdollToAnim)
            {
                RagdollToAnim = true;
                BonesReturned = false;
            }
        }
    }

    /// <summary>
    /// Runs each frame. It sets limb drag while ragdolled, knocks the player over on icy materials,
    /// switches from the fall animation to physics once that animation nearly ends, and blends
    /// bones back into a pose before playing the get-up state.
    /// </summary>
    void RagdollUpdate()
    {
        if (_RagDollOn)
        {
            for (int a = 0; a < _RagDollColliders.Length; a++)
            {
                // After the head goes under water, every body except "hips" gets drag 80, so the
                // limbs trail while the hips move. Otherwise drag is 0.
                if (inwaterRD && _RagDollColliders[a].name != "hips")
                    _RagDollColliders[a].gameObject.GetComponent<Rigidbody>().drag = 80f;
                else
                    _RagDollColliders[a].gameObject.GetComponent<Rigidbody>().drag = 0f;
            }
        }
        else
        {
            // These checks run every frame the material matches. "IceSmall" also pushes the player
            // forward at 8 units via SimpleMove and forces the face-down trigger.
            if (_MoveController.GroundMaterial.CompareTo("IceSmall") == 0)
            {
                _MoveController._CC.SimpleMove(transform.forward * 8f);
                ActivateRagDoll(true);
            }

            if (_MoveController.GroundMaterial.CompareTo("IceLittle") == 0)
            {
                ActivateRagDoll();
            }
        }

        if (ragdollstart)
        {
            // _RagDollOn becomes true at the start of the fall animation, before physics takes
            // over, so movement and Use are already blocked during the fall.
            _RagDollOn = true;

            // Parsed as ((Ragdoll or RagdollFace) and normalizedTime > 0.95) or (dead and not in
            // water). Death on land therefore switches to physics at once, without waiting for the
            // animation.
            if ((_Animator.GetCurrentAnimatorStateInfo(0).IsName("Ragdoll") || _Animator.GetCurrentAnimatorStateInfo(0).IsName("RagdollFace")) && _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f || (_Dead && !inwater))
            {
                _MoveController._MoveBlock = true;
                _HeadLook._BlockControll = true;
                _HeadLook._FixedHead = true;

                // Every bone takes on the _CC velocity so the body keeps its momentum.
                for (int a = 0; a < _RagDollColliders.Length; a++)
                {
                    _RagDollColliders[a].enabled = true;
                    _RagDollColliders[a].gameObject.GetComponent<Rigidbody>().isKinematic = false;

                    _RagDollColliders[a].attachedRigidbody.velocity = _MoveController._CC.velocity;
                }

                //Arms
                //Right
                _RagDollColliders[8].attachedRigidbody.velocity = new Vector3(_MoveController._CC.velocity.x, 0f, _MoveController._CC.velocity.z) * 1.5f;
                //Left
                _RagDollColliders[9].attachedRigidbody.velocity = new Vector3(_MoveController._CC.velocity.x, 0f, _MoveController._CC.velocity.z) * 1.5f;
                // Only the "Ragdoll" state, not "RagdollFace", gives entries 1 and 10 the reversed
                // velocity.
                if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("Ragdoll"))
                {
                    //Shin
                    _RagDollColliders[1].attachedRigidbody.velocity = -_MoveController._CC.velocity;
                    _RagDollColliders[10].attachedRigidbody.velocity = -_MoveController._CC.velocity;
                }

                // With _CC and the Animator disabled, physics alone drives the bones. Clearing
                // ragdollstart makes this switch happen once.
                _MoveController._CC.enabled = false;
                _Animator.enabled = false;

                ragdollstart = false;

                _PAS._HeadAS.PlayOneShot(_PlayerSounds._PlayerDrop);
            }
            else
            {
                // Until the switch, the player keeps sliding at the current _CC velocity.
                _MoveController._CC.SimpleMove(_MoveController._CC.velocity);
            }
        }

        // Stand-up, started by ActivateRagDoll: a one-time repositioning, then the bone blend
        // until BonesReturned, then the get-up animation.
        if (RagdollToAnim)
        {
            if (!BonesReturned)
            {
                if (!SetNewBodyPos)
                {
                    #region RealPos


                    // Compares the head and hips against a point 2 units behind the player's
                    // transform. RagdollButt is false when the head is farther away, and true when
                    // it is as close or closer.
                    if (Vector3.Distance(transform.position - transform.forward * 2f, _PlayerIK._Head.position) > Vector3.Distance(transform.position - transform.forward * 2f, _PlayerIK._Hips.position))
                    {
                        RagdollButt = false;
                    }
                    else
                    {
                        RagdollButt = true;
                    }

                    // The bodies are made kinematic before the root moves, so the physics bodies
                    // do not resist the repositioning. The root then takes the hips' x/z, and the
                    // hips are set 0.9 below it.
                    Vector3 oldpos = _PlayerIK._Hips.transform.position;



                    //SetPos
                    for (int a = 0; a < _RagDollColliders.Length; a++)
                    {
                        _RagDollColliders[a].enabled = false;
                        _RagDollColliders[a].gameObject.GetComponent<Rigidbody>().isKinematic = true;
                    }

                    transform.position = new Vector3(oldpos.x, transform.position.y, oldpos.z);
                    _PlayerIK._Hips.transform.position = transform.position - transform.up * 0.9f;

                    // SetTemp runs once, before the first blend frame that reads the _Temp
                    // transforms below as start poses.
                    GetComponent<PlayerBonesList>().SetTemp();

                    SetNewBodyPos = true;

                    // A stand-up with RagdollButt set has a 10% chance (0 to 9 out of 0 to 99) of
                    // head trauma, skipped when get_rum() is true.
                    if (RagdollButt && !_PlayerStats.get_rum() && UnityEngine.Random.Range(0, 100) < 10)
                        _PlayerStats.OnHeadTrauma();
                    #endregion
                }

                // Blends each bone from the stored pose toward a fixed pose. The factor grows by
                // 0.5 per second and stops at 0.3, so this takes about 0.6 s and leaves bones 30%
                // of the way toward the target before the get-up state plays.
                if (RagdollButt)
                {
                    BonesReturnedlerp += Time.deltaTime * 0.5f;

                    GetComponent<PlayerBonesList>()._Hips.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempHips.localRotation, Quaternion.Euler(4.065f, 0f, 0f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._Spine.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempSpine.localRotation, Quaternion.Euler(0.305f, 0f, 0f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._Chest.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempChest.localRotation, Quaternion.Euler(-4.113f, 0f, 0f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._Neck.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempNeck.localRotation, Quaternion.Euler(13.264f, 0f, 0f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._Head.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempHead.localRotation, Quaternion.Euler(-13.641f, 0f, 0f), BonesReturnedlerp);

                    GetComponent<PlayerBonesList>()._ShoulderL.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempShoulderL.localRotation, Quaternion.Euler(-94.681f, 95.20699f, -23.77899f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._UpArmL.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempUpArmL.localRotation, Quaternion.Euler(32.903f, -131.111f, 36.839f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._ForearmL.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempForearmL.localRotation, Quaternion.Euler(125.176f, 81.725f, 49.57899f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._HandL.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempHandL.localRotation, Quaternion.Euler(-7.145f, -87.172f, 19.571f), BonesReturnedlerp);

                    GetComponent<PlayerBonesList>()._ShoulderR.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempShoulderR.localRotation, Quaternion.Euler(-94.681f, -95.207f, 23.77899f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._UpArmR.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempUpArmR.localRotation, Quaternion.Euler(30.723f, 133.822f, -36.035f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._ForearmR.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempForearmR.localRotation, Quaternion.Euler(49.57899f, -73.328f, -40.74597f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._HandR.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempHandR.localRotation, Quaternion.Euler(-22.621f, 76.76601f, -20.21f), BonesReturnedlerp);

                    GetComponent<PlayerBonesList>()._Hips.localPosition = Vector3.Lerp(GetComponent<PlayerBonesList>()._TempHips.localPosition, new Vector3(0.0002667136f, 0.0007694188f, 0.0008708287f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._Head.localPosition = Vector3.Lerp(GetComponent<PlayerBonesList>()._TempHead.localPosition, new Vector3(1.017905e-16f, 0.001282841f, -3.725291e-10f), BonesReturnedlerp);
                    if (BonesReturnedlerp >= 0.3f)
                    {
                        BonesReturned = true;
                        BonesReturnedlerp = 0f;
                    }
                }
                else
                {
                    // The same timing as above, with the pose set used when RagdollButt is false.
                    BonesReturnedlerp += Time.deltaTime * 0.5f;

                    GetComponent<PlayerBonesList>()._Hips.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempHips.localRotation, Quaternion.Euler(-179.405f, 0f, -0.00001525879f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._Spine.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempSpine.localRotation, Quaternion.Euler(0.305f, 0f, 0f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._Chest.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempChest.localRotation, Quaternion.Euler(-7.701f, 0f, 0f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._Neck.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempNeck.localRotation, Quaternion.Euler(-17.173f, -0.594f, -3.39f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._Head.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempHead.localRotation, Quaternion.Euler(-13.634f, -0f, 0f), BonesReturnedlerp);

                    GetComponent<PlayerBonesList>()._ShoulderL.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempShoulderL.localRotation, Quaternion.Euler(-94.681f, 95.20699f, -23.77899f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._UpArmL.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempUpArmL.localRotation, Quaternion.Euler(54.254f, -28.623f, 48.714f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._ForearmL.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempForearmL.localRotation, Quaternion.Euler(129.924f, 81.94499f, 53.95f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._HandL.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempHandL.localRotation, Quaternion.Euler(-2.814f, -92.01501f, 33.224f), BonesReturnedlerp);

                    GetComponent<PlayerBonesList>()._ShoulderR.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempShoulderR.localRotation, Quaternion.Euler(-94.681f, -95.207f, 23.77899f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._UpArmR.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempUpArmR.localRotation, Quaternion.Euler(46.393f, 43.185f, -31.871f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._ForearmR.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempForearmR.localRotation, Quaternion.Euler(120.069f, -68.922f, -39.97198f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._HandR.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempHandR.localRotation, Quaternion.Euler(-25.583f, 86.33801f, -40.46f), BonesReturnedlerp);

                    GetComponent<PlayerBonesList>()._Hips.localPosition = Vector3.Lerp(GetComponent<PlayerBonesList>()._TempHips.localPosition, new Vector3(0.0000002144277f, 0.003567102f, 0.002138176f), BonesReturnedlerp);
                    GetComponent<PlayerBonesList>()._Head.localPosition = Vector3.Lerp(GetComponent<PlayerBonesList>()._TempHead.localPosition, new Vector3(1.017905e-16f, 0.001282841f, -3.725291e-10f), BonesReturnedlerp);
                    if (BonesReturnedlerp >= 0.3f)
                    {
                        BonesReturned = true;
                        BonesReturnedlerp = 0f;
                    }
                }

            }
            else
            {
                // Runs once per stand-up. It re-enables _CC, jumps straight to the get-up state
                // matching RagdollButt, and then re-enables the Animator.
                if (!RagdollToAnimStart)
                {
                    _MoveController._CC.enabled = true;

                    if (RagdollButt)
                        _Animator.Play("RagdollUp");
                    else
                        _Animator.Play("RagdollUp2");

                    _Animator.enabled = true;
                    RagdollToAnimStart = true;
                }

                // Returning to Idle ends the stand-up. It releases movement and head control,
                // resets head pitch to 0 and yaw to the body's yaw, and clears every phase flag so
                // the next fall starts clean.
                if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                {
                    _MoveController._MoveBlock = false;
                    _HeadLook._X = 0;
                    _HeadLook._Y = this.transform.eulerAngles.y;
                    _HeadLook._BlockControll = false;
                    _HeadLook._FixedHead = false;
                    RagdollToAnim = false;
                    RagdollToAnimStart = false;
                    _RagDollOn = false;
                    SetNewBodyPos = false;
                }
            }
        }
    }

    #endregion
    #region AnimHoodGlassesChangeSo

    /// <summary>
    /// The hood and glasses can change only with free hands, no item action and no ragdoll. Both
    /// take _HandsFree, so only one of these coroutines runs at a time.
    /// </summary>
    public void CallHood()
    {
        if (_HandsFree && !reloaditem && !_RagDollOn)
        {
            StartCoroutine(HoodChangeState());
        }
    }

    public void CallGlasses()
    {
        if (_HandsFree && !reloaditem && !_RagDollOn)
        {
            StartCoroutine(GlassesChangeState());
        }
    }

    /// <summary>
    /// Flips _Hood first, so Update's neck limit changes at once. It then fades animator layer 1 in
    /// over about 0.2 s (weight grows by 5 per second) and waits for the hood state to reach its
    /// midpoint before applying the audio snapshot and _HoodControl. Once layer 1 returns to Idle,
    /// it fades the layer out and frees the hands.
    /// </summary>
    IEnumerator HoodChangeState()
    {
        _HandsFree = false;
        HoodIsChangeState = true;

        _Hood = !_Hood;

        if (_Hood)
        {
            _Animator.Play("HoodTrue", 1);
            float lw = 0f;
            while (lw < 1f)
            {
                _Animator.SetLayerWeight(1, lw);
                yield return null;

                lw += Time.deltaTime * 5f;
            }

            yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(1).IsName("HoodTrue"));

            // The hood-up effects fire at half of the clip, the hood-down effects at 0.4.
            yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(1).normalizedTime > 0.5f);

            _PAS._AMSnapHood.TransitionTo(0.1f);
            _HoodControl._Up = true;
            _PAS._HeadAS.PlayOneShot(_PlayerSounds._ChangePos[2]);
        }
        else
        {
            _Animator.Play("HoodFalse", 1);
            float lw = 0f;
            while (lw < 1f)
            {
                _Animator.SetLayerWeight(1, lw);
                yield return null;

                lw += Time.deltaTime * 5f;
            }

            yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(1).IsName("HoodFalse"));

            yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(1).normalizedTime > 0.4f);

            _HoodControl._Up = false;
            _PAS._AMSnapNormal.TransitionTo(0.1f);
            _PAS._HeadAS.PlayOneShot(_PlayerSounds._ChangePos[2]);
        }

        // Layer 1 returning to "Idle" marks the clip's end. The weight then fades out and is set
        // to exactly 0.
        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(1).IsName("Idle"));

        float lwOut = 1f;
        while (lwOut > 0f)
        {
            _Animator.SetLayerWeight(1, lwOut);
            yield return new WaitForSeconds(0.01f);

            lwOut -= Time.deltaTime * 5f;
        }

        _Animator.SetLayerWeight(1, 0f);
        HoodIsChangeState = false;
        _HandsFree = true;

        yield return true;

    }

    /// <summary>
    /// Putting on: shows the glasses at their start height, plays "DownGlass", lowers them in five
    /// frames, fades both materials out and hands over to the screen effect. Taking off reverses
    /// this with "UPGlass". Both finish by fading layer 1 out and freeing the hands.
    /// </summary>
    IEnumerator GlassesChangeState()
    {
        _HandsFree = false;
        GlassesIsChangeState = true;

        _Glasses = !_Glasses;

        if (_Glasses)
        {
            _GlassesObj.transform.localPosition = new Vector3(0, 0.115f, 0.06f);
            _GlassesObj.SetActive(true);

            _Animator.Play("DownGlass", 1);
            float lw = 0f;
            // The loop overshoots to 1.1 and the weight is then set to exactly 1.
            while (lw < 1.1f)
            {
                _Animator.SetLayerWeight(1, lw);
                yield return null;

                lw += Time.deltaTime * 5f;
            }

            _Animator.SetLayerWeight(1, 1f);

            yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(1).IsName("DownGlass"));

            yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(1).normalizedTime > 0.65f);

            _PAS._HeadAS.PlayOneShot(_PlayerSounds._ChangePos[0]);

            // i takes 0, 3, 6, 9, 12, so the local y steps from 0.115 down to -0.005, the same
            // height the removal branch starts from.
            for (int i = 0; i < 15; i += 3)
            {
                _GlassesObj.transform.localPosition = new Vector3(0, 0.115f - i * 0.01f, 0.06f);

                yield return null;
            }

            _PlayerEffectsController.OnGlassesFade(true);

            // i runs 255, 240, ..., 15, which is 17 fixed steps. The second material gets alpha i
            // and the first gets i/2, so it always stays half as opaque.
            for (int i = 255; i > 0; i -= 15)
            {
                _GlassesObj.GetComponent<Renderer>().materials[1].SetColor("_Color", new Color32(201, 201, 201, (byte)i));
                _GlassesObj.GetComponent<Renderer>().materials[0].SetColor("_Color", new Color32(201, 201, 201, (byte)(i / 2)));

                yield return new WaitForFixedUpdate();
            }

            _GlassesObj.SetActive(false);

            _PlayerEffectsController.OnGlasses();

            _PlayerEffectsController.OnGlassesFade(false);
        }
        else
        {
            _Animator.Play("UPGlass", 1);
            float lw = 0f;
            while (lw < 1.1f)
            {
                _Animator.SetLayerWeight(1, lw);
                yield return null;

                lw += Time.deltaTime * 5f;
            }

            _Animator.SetLayerWeight(1, 1f);

            yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(1).IsName("UPGlass"));

            _GlassesObj.transform.localPosition = new Vector3(0, 0.115f - 0.12f, 0.06f);
            _GlassesObj.SetActive(true);

            _PlayerEffectsController.OnGlassesFade(true);

            // i runs 0 to 240 in 17 fixed steps. The removal fade therefore ends at alpha 240 for
            // the second material and 120 for the first.
            for (int i = 0; i < 255; i += 15)
            {
                _GlassesObj.GetComponent<Renderer>().materials[1].SetColor("_Color", new Color32(201, 201, 201, (byte)i));
                _GlassesObj.GetComponent<Renderer>().materials[0].SetColor("_Color", new Color32(201, 201, 201, (byte)(i / 2)));

                yield return new WaitForFixedUpdate();
            }

            _PAS._HeadAS.PlayOneShot(_PlayerSounds._ChangePos[0]);

            // The glasses rise from -0.005 back to 0.115, the start height of the other branch,
            // before they are hidden.
            for (int i = 0; i < 15; i += 3)
            {
                _GlassesObj.transform.localPosition = new Vector3(0, 0.115f - 0.12f + i * 0.01f, 0.06f);

                yield return new WaitForFixedUpdate();
            }

            _GlassesObj.SetActive(false);

            _PlayerEffectsController.OffGlasses();

            _PlayerEffectsController.OnGlassesFade(false);
        }

        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(1).IsName("Idle"));

        float lwOut = 1f;
        while (lwOut > 0f)
        {
            _Animator.SetLayerWeight(1, lwOut);
            yield return null;

            lwOut -= Time.deltaTime * 5f;
        }

        _Animator.SetLayerWeight(1, 0f);
        GlassesIsChangeState = false;
        _HandsFree = true;

        yield return true;
    }
    #endregion
    #region JUMPING

    /// <summary>
    /// jumpstart is held for the whole jump. The coroutine moves _CC itself while the Jump state
    /// plays, because Update blocks MoveController movement in that state.
    /// </summary>
    IEnumerator JumpC()
    {
        jumpstart = true;

        // Only jumps started above speed 3 can end in a fall, and they cost 10 power.
        if (_MoveController._CC.velocity.magnitude > 3f)
        {
            int RAND = UnityEngine.Random.Range(0, 100);

            // A fall happens when a roll of 0 to 99 exceeds 0.7 × _Power. At _Power 100 the
            // threshold is 70, so 29 of 100 rolls fall; at _Power 50 it is 35, and 64 rolls fall.
            if (RAND > (0.7f) * GetComponent<PlayerStats>()._Power)
                JumpFall = true;
            else
                JumpFall = false;

            _PlayerStats.MinusPowerLocal(10f);
        }
        else
        {
            JumpFall = false;
        }


        jumpY = 0f;
        // Forward jump speed starts at _Z but never below 3.
        jumpZ = _MoveController._Z;

        if (jumpZ < 3f)
            jumpZ = 3f;

        _Animator.SetBool("Jump", true);


        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).IsName("Jump"));


        #region P.S.

        // Per-frame motion until the Jump clip is 90% done. Lift eases toward 4 until 60% and is
        // then zero, forward speed decays after 70% unless falling, and from 60% a falling jump
        // over anything not tagged "Water" switches to ragdoll and leaves the loop.
        while (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.9f)
        {
            if (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.6f)
            {
                // At 60 fps the factor is about 0.83, so lift reaches 4 within a few frames. At 20
                // fps or lower it would exceed 1, and Lerp then clamps it, which jumps straight to
                // 4.
                jumpY = Mathf.Lerp(jumpY, 4, Time.deltaTime * 50f);
            }
            else
            {
                jumpY = 0f;
            }


            if (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.7f && !JumpFall)
            {
                jumpZ = Mathf.Lerp(jumpZ, 0f, Time.deltaTime * 5f);
            }

            if (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.6f)
            {
                Ray ray = new Ray(transform.position, Vector3.down);
                RaycastHit rh;

                if (Physics.Raycast(ray, out rh, 5f))
                {
                    if (JumpFall && !rh.collider.CompareTag("Water"))
                    {
                        ActivateRagDoll();
                        break;
                    }
                }
            }

            // Lift and forward speed are per second and scaled by deltaTime here, then applied
            // through _CC.Move.
            move = transform.forward * jumpZ * Time.deltaTime + transform.up * jumpY * Time.deltaTime;
            _MoveController._CC.Move(move);

            yield return new WaitForEndOfFrame();
        }
        #endregion



        // After the loop, the bool is reset only once the clip passes 90%, followed by a short
        // pause.
        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f);
        _Animator.SetBool("Jump", false);
        yield return new WaitForSeconds(0.1f);

        // A fall gives a 10% chance of limping unless get_rum() is true.
        if (JumpFall && !_PlayerStats.get_rum() && UnityEngine.Random.Range(0, 100) < 10)
            _PlayerStats.OnHromanie();

        jumpstart = false;
    }
    #endregion

    #region KOPAT&SNOW!!!AHUET!!

    /// <summary>
    /// Nothing in this file calls this or its right-hand twin; they are public so they can be
    /// invoked by name. Each sends "UseSnow" with the hand position to whatever the latest Rays
    /// call hit, restarts that hand's particles, plays one of eight clips and costs 1 power.
    /// </summary>
    public void KopatLeftHand()
    {
        Dpoint = _PlayerIK._LeftHand.transform.position;

        if (_RayUse.collider != null)
        {
            // DontRequireReceiver lets the message go to any hit object without an error.
            _RayUse.collider.SendMessage("UseSnow", Dpoint, SendMessageOptions.DontRequireReceiver);

            if (_RayUse.collider.CompareTag("Snow"))
            {
                _SC.AchievementManager("ACHIEVEMENT_11");
            }
        }

        // Simulate with restart true rewinds the system, so Play starts a fresh burst each stroke.
        _SnowParticle[0].Simulate(0f, false, true, false);
        _SnowParticle[0].Play();

        // Random.Range(0, 8) on ints returns 0 to 7, so _Kopat needs at least eight clips.
        _PAS._LeftHandAS.PlayOneShot(_PlayerSounds._Kopat[UnityEngine.Random.Range(0, 8)]);

        _PlayerStats.MinusPowerLocal(1);
    }

    public void KopatRightHand()
    {
        Dpoint = _PlayerIK._RightHand.transform.position;

        if (_RayUse.collider != null)
        {
            _RayUse.collider.SendMessage("UseSnow", Dpoint, SendMessageOptions.DontRequireReceiver);

            if (_RayUse.collider.CompareTag("Snow"))
            {
                _SC.AchievementManager("ACHIEVEMENT_11");
            }
        }

        _SnowParticle[1].Simulate(0f, false, true, false);
        _SnowParticle[1].Play();

        _PAS._RightHandAS.PlayOneShot(_PlayerSounds._Kopat[UnityEngine.Random.Range(0, 8)]);

        _PlayerStats.MinusPowerLocal(1);
    }

    /// <summary>
    /// Sends "UseSnowEat" with the right-hand position to the current ray hit and restarts both
    /// hand particle systems.
    /// </summary>
    public void HandParticleDrop()
    {
        Dpoint = _PlayerIK._RightHand.transform.position;

        if (_RayUse.collider != null)
            _RayUse.collider.SendMessage("UseSnowEat", Dpoint, SendMessageOptions.DontRequireReceiver);

        _SnowParticle[0].Simulate(0f, false, true, false);
        _SnowParticle[0].Play();

        _SnowParticle[1].Simulate(0f, false, true, false);
        _SnowParticle[1].Play();
    }

    #endregion
    #region SOUNDS_HELP

    /// <summary>
    /// Plays an ice step and a swish on the left leg when L is 0, and on the right leg for any
    /// other value, whatever the ground is.
    /// </summary>
    public void WalkSoundForce(int L)
    {
        if (L == 0)
        {
            int RAND = UnityEngine.Random.Range(0, _PlayerSounds._WalkIce.Length);
            _PAS._LeftLegAS.PlayOneShot(_PlayerSounds._WalkIce[RAND]);

            int RAND2 = UnityEngine.Random.Range(0, _PlayerSounds._VzyhVzyh.Length);
            _PAS._LeftLegAS.PlayOneShot(_PlayerSounds._VzyhVzyh[RAND2]);
        }
        else
        {
            int RAND = UnityEngine.Random.Range(0, _PlayerSounds._WalkIce.Length);
            _PAS._RightLegAS.PlayOneShot(_PlayerSounds._WalkIce[RAND]);

            int RAND2 = UnityEngine.Random.Range(0, _PlayerSounds._VzyhVzyh.Length);
            _PAS._RightLegAS.PlayOneShot(_PlayerSounds._VzyhVzyh[RAND2]);
        }

    }

    /// <summary>
    /// Left-foot step. It is silent when GroundMaterial is the string "null" or the player barely
    /// moves; otherwise it plays a clip matching "Snow", "Ice" or "SnowSmall" exactly, plus a swish
    /// on any material.
    /// </summary>
    public void WalkSound()
    {
        if (_MoveController.GroundMaterial != "null")
        {
            if (_MoveController._CC.velocity.magnitude > 0.1f)
            {
                if (_MoveController.GroundMaterial.CompareTo("Snow") == 0)
                {
                    int RAND = UnityEngine.Random.Range(0, _PlayerSounds._WalkSnow.Length);
                    _PAS._LeftLegAS.PlayOneShot(_PlayerSounds._WalkSnow[RAND]);
                }

                if (_MoveController.GroundMaterial.CompareTo("Ice") == 0)
                {
                    int RAND = UnityEngine.Random.Range(0, _PlayerSounds._WalkIce.Length);
                    _PAS._LeftLegAS.PlayOneShot(_PlayerSounds._WalkIce[RAND]);
                }

                if (_MoveController.GroundMaterial.CompareTo("SnowSmall") == 0)
                {
                    int RAND = UnityEngine.Random.Range(0, _PlayerSounds._WalkSnowSmall.Length);
                    _PAS._LeftLegAS.PlayOneShot(_PlayerSounds._WalkSnowSmall[RAND]);
                }

                int RAND2 = UnityEngine.Random.Range(0, _PlayerSounds._VzyhVzyh.Length);
                _PAS._LeftLegAS.PlayOneShot(_PlayerSounds._VzyhVzyh[RAND2]);
            }
        }
    }

    /// <summary>
    /// Right-foot counterpart of WalkSound, using the right-leg source.
    /// </summary>
    public void WalkSoundR()
    {
        if (_MoveController.GroundMaterial != "null")
        {
            if (_MoveController._CC.velocity.magnitude > 0.1f)
            {
                if (_MoveController.GroundMaterial.CompareTo("Snow") == 0)
                {
                    int RAND = UnityEngine.Random.Range(0, _PlayerSounds._WalkSnow.Length);
                    _PAS._RightLegAS.PlayOneShot(_PlayerSounds._WalkSnow[RAND]);
                }

                if (_MoveController.GroundMaterial.CompareTo("Ice") == 0)
                {
                    int RAND = UnityEngine.Random.Range(0, _PlayerSounds._WalkIce.Length);
                    _PAS._RightLegAS.PlayOneShot(_PlayerSounds._WalkIce[RAND]);
                }

                if (_MoveController.GroundMaterial.CompareTo("SnowSmall") == 0)
                {
                    int RAND = UnityEngine.Random.Range(0, _PlayerSounds._WalkSnowSmall.Length);
                    _PAS._RightLegAS.PlayOneShot(_PlayerSounds._WalkSnowSmall[RAND]);
                }

                int RAND2 = UnityEngine.Random.Range(0, _PlayerSounds._VzyhVzyh.Length);
                _PAS._RightLegAS.PlayOneShot(_PlayerSounds._VzyhVzyh[RAND2]);
            }
        }
    }

    /// <summary>
    /// Plays a random change-of-position clip from the full _ChangePos array on the head source.
    /// </summary>
    public void ChangePos()
    {
        int RAND = UnityEngine.Random.Range(0, _PlayerSounds._ChangePos.Length);
        _PAS._HeadAS.PlayOneShot(_PlayerSounds._ChangePos[RAND]);
    }

    #endregion

    #region EatSnow
    /// <summary>
    /// getitem keeps movement blocked and other actions refused until the end. The coroutine waits
    /// until no item is in hand, plays "EatSnow", adds 10 water and a -1 code to _PSS, then rolls a
    /// 15% chance (0 to 14 out of 0 to 99) of weakness.
    /// </summary>
    IEnumerator EatSnow()
    {
        getitem = true;
        _HeadLook._BodyReturn = true;

        #region Walk все выключается
        _Animator.SetBool("Walk", false);
        _Animator.SetBool("SitMove", false);
        #endregion
        #region соблюдение условия(Все рука,стейт выкл)
        // WaitHideHandItem also clears the selected device each frame it is tested, which is what
        // empties the hand.
        yield return new WaitUntil(() => WaitHideHandItem());
        _Animator.SetBool("EatSnow", true);
        #endregion
        #region стейт заюзать
        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).IsName("EatSnow"));
        #endregion
        #region Слушать нормалТайм
        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f);
        #endregion
        _PAS._LeftHandAS.PlayOneShot(_PlayerSounds._Kopat[UnityEngine.Random.Range(0, 8)]);
        #region Слушать нормалТайм(2)
        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f);
        #endregion
        #region Резет Anim
        _Animator.SetBool("EatSnow", false);
        #endregion
        _PAS._HeadAS.PlayOneShot(_PlayerSounds._EatSnow);

        _PlayerStats.AddWater(10);

        SetPSS(-1);

        yield return new WaitForSeconds(0.1f);
        if (UnityEngine.Random.Range(0, 100) < 15)
            _PlayerStats.OnWeakness();

        getitem = false;
    }
    #endregion

    #region Item


    /// <summary>
    /// Per-frame state machine, called every Update while _PlayerTarget is set. It walks to the
    /// item, triggers the pickup once in CrouchIdle, attaches the item to the left hand at 30% of
    /// "GetSmallItem", plays a sound at 60%, and at 90% adds it to the inventory and clears every
    /// flag.
    /// </summary>
    void UseItemSmall()
    {
        if (_PlayerTarget.CompareTag("ItemSmall"))
        {
            _MoveController._MoveBlock = true;
            _HeadLook._BodyReturn = true;
            #region Sit

            _Animator.SetBool("SitMove", false);
            #endregion
            #region reload - true
            // Before the trigger is sent, the machine waits here until the hand item is put away.
            if ((!WaitHideHandItem() && !startIS))
                return;

            reloaditem = true;

            #endregion
            #region Pointer

            if (!getIS)
            {
                _MoveController._MoveBlock = true;
                _HeadLook._BlockControll = true;
                _HeadLook._BodyReturn = true;

                // Slides toward a point 0.95 units behind the item along the player's forward, at
                // 1.5 units per second, keeping the player's height. This continues each frame
                // until getIS.
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(_PlayerTarget.transform.position.x, transform.position.y, _PlayerTarget.transform.position.z) - transform.forward * 0.95f, WalkSpeedToItem * Time.deltaTime);
            }
            #endregion
            #region Start
            if (!startIS)
            {
                _MoveController._MoveBlock = true;
                _HeadLook._BlockControll = true;
                _HeadLook._BodyReturn = true;

                #region Sit

                // The trigger is sent only from "CrouchIdle"; until then this returns every frame.
                if (!_Animator.GetCurrentAnimatorStateInfo(0).IsName("CrouchIdle"))
                    return;

                #endregion

                _Animator.SetTrigger("GetSmallItemTrig");
                OIitemsmall = _PlayerTarget.GetComponent<ObjectItem>();
                startIS = true;

                _PAS._HeadAS.PlayOneShot(_PlayerSounds._ChangePos[2]);
            }
            #endregion
            #region Get
            if (startIS)
            {
                // The target needs a BoxCollider. Its body is made kinematic so it does not fall
                // while parented to the hand.
                if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("GetSmallItem"))
                {
                    //fix
                    if (_PlayerTarget.GetComponent<BoxCollider>().attachedRigidbody)
                        _PlayerTarget.GetComponent<BoxCollider>().attachedRigidbody.isKinematic = true;
                    #region getIS
                    if (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f)
                    {
                        getIS = true;

                        // particleplay makes the particles and the hand attachment happen once;
                        // the offsets come from the item's ObjectItem.
                        if (!particleplay)
                        {
                            _PickUpParticle[0].Simulate(0f, false, true, false);
                            _PickUpParticle[0].Play();
                            particleplay = true;

                            _PlayerTarget.transform.SetParent(_PlayerIK._LeftHand.transform);
                            _PlayerTarget.transform.localPosition = OIitemsmall._OffsetInHand;
                            _PlayerTarget.transform.localRotation = Quaternion.Euler(OIitemsmall._RotationInHand);
                        }
                    }
                    #endregion
                    #region PickSound
                    if (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.6f && !pickupsoundIS)
                    {
                        int RAND = UnityEngine.Random.Range(0, _PlayerSounds._AddToKarman.Length);
                        _PAS._LeftHandAS.PlayOneShot(_PlayerSounds._AddToKarman[RAND], 0.5f);
                        pickupsoundIS = true;
                    }
                    #endregion

                    // At 90% the item is unparented and offered to the inventory. Names
                    // "FlashLight" and "Pistol" are also passed to DeleteItemsController on the
                    // world controller. If the inventory refuses, the item gets physics back and a
                    // forward impulse of 5, and the HUD shows "InventoryIsFull".
                    if (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
                    {
                        _PlayerTarget.transform.SetParent(null);
                        if (_Inventory.AddToInventoryPlayer(_PlayerTarget))
                        {
                            if (OIitemsmall.Name.CompareTo("FlashLight") == 0)
                                _WorldControler.GetComponent<DeleteItemsController>().DelFL(OIitemsmall);

                            if (OIitemsmall.Name.CompareTo("Pistol") == 0)
                                _WorldControler.GetComponent<DeleteItemsController>().DelPist(OIitemsmall);
                        }
                        else
                        {
                            if (_PlayerTarget.GetComponent<Rigidbody>())
                            {
                                _PlayerTarget.GetComponent<BoxCollider>().attachedRigidbody.isKinematic = false;
                                _PlayerTarget.GetComponent<Rigidbody>().AddForceAtPosition(transform.forward * 5f, transform.position, ForceMode.Impulse);
                            }

                            _PlayerTarget.GetComponent<BoxCollider>().isTrigger = false;

                            _HUD._ExInfo.Show("InventoryIsFull");
                        }


                        // Clearing _PlayerTarget stops UseControll from calling this again, and
                        // reloaditem is released last.
                        _PlayerTarget = null;
                        startIS = false;
                        _MoveController._MoveBlock = false;
                        _HeadLook._BlockControll = false;
                        _HeadLook._BodyReturn = false;

                        getIS = false;
                        pickupsoundIS = false;
                        particleplay = false;

                        reloaditem = false;
                    }
                }
            }
            #endregion
        }
    }

    //анимация була закончена
    public void UseAimEvent()
    {
        // Nothing in this file calls this; it is public so it can be invoked by name. UseAim
        // consumes and clears the flag when attaching the target during "GetAim".
        UseAimEventOn = true;
    }

    /// <summary>
    /// Per-frame state machine for "ItemAim" targets. It walks to 0.75 units from the target,
    /// starts "GetAim" in CrouchIdle, attaches the target and plays its "Action" once UseAimEventOn
    /// arrives, tracks the hand from 65% and calls SetItems at 80%, then after 98% drops the target
    /// with an impulse.
    /// </summary>
    void UseAim()
    {
        if (_PlayerTarget.CompareTag("ItemAim"))
        {
            _MoveController._MoveBlock = true;
            #region Sit

            _Animator.SetBool("SitMove", false);

            #endregion
            #region reload - true

            // Waits for an empty hand only until the sequence has started.
            if ((!WaitHideHandItem() && !aimstart))
                return;

            reloaditem = true;

            #endregion
            #region Pointer

            if (!aimuse)
            {
                _MoveController._MoveBlock = true;
                _HeadLook._BlockControll = true;
                _HeadLook._BodyReturn = true;

                transform.position = Vector3.MoveTowards(transform.position, new Vector3(_PlayerTarget.transform.position.x, transform.position.y, _PlayerTarget.transform.position.z) - transform.forward * 0.75f, WalkSpeedToItem * Time.deltaTime);
                _HeadLook._BodyReturn = true;
            }


            #endregion
            #region Start
            if (!aimstart)
            {
                _MoveController._MoveBlock = true;
                _HeadLook._BlockControll = true;
                _HeadLook._BodyReturn = true;

                //FREE
                if (Input.GetKeyDown(ControllSettings._Crouch))
                {
                    // The crouch key cancels only before the animation starts. It drops the
                    // target, resets every aim flag and also stands the player up.
                    _PlayerTarget = null;
                    aimstart = false;
                    aimuse = false;
                    aimend = false;
                    aimgetitems = false;
                    aimsound = false;
                    _MoveController._MoveBlock = false;

                    _Crouch = false;

                    GetComponent<HeadLook>()._BlockControll = false;
                    reloaditem = false;
                    return;
                }

                #region Sit

                if (!_Animator.GetCurrentAnimatorStateInfo(0).IsName("CrouchIdle"))
                    return;

                #endregion

                // The target must have a Rigidbody, an Animator, an AudioSource and an Aim
                // component.
                _PlayerTarget.GetComponent<Rigidbody>().isKinematic = true;
                _Animator.SetBool("GetAimBool", true);
                _PlayerTarget.GetComponent<Animator>().enabled = true;

                _PAS._HeadAS.PlayOneShot(_PlayerSounds._ChangePos[2]);

                aimstart = true;
            }
            #endregion
            #region Гиви гиви
            if (aimstart && !aimuse)
            {
                if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("GetAim"))
                {
                    if (!aimsound)
                    {
                        _PlayerTarget.GetComponent<AudioSource>().PlayOneShot(_PlayerTarget.GetComponent<Aim>()._MainSound);
                        aimsound = true;
                    }

                    // The target is parented to the Animator's object at its origin, so its own
                    // "Action" clip places it relative to the player.
                    if (UseAimEventOn)
                    {
                        _Animator.SetBool("GetAimBool", false);
                        _PlayerTarget.transform.SetParent(_Animator.transform);
                        _PlayerTarget.transform.localPosition = Vector3.zero;
                        _PlayerTarget.transform.localRotation = Quaternion.identity;
                        _PlayerTarget.GetComponent<Animator>().Play("Action");
                        aimuse = true;
                        _HeadLook._BlockControll = false;

                        _PickUpParticle[0].Simulate(0f, false, true, false);
                        _PickUpParticle[0].Play();
                        _PickUpParticle[1].Simulate(0f, false, true, false);
                        _PickUpParticle[1].Play();

                        UseAimEventOn = false;
                    }
                }
            }
            #endregion
            if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("GetAim"))
            {
                #region aimend

                if (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.98f)
                {
                    aimend = true;
                }

                #endregion

                if (!aimgetitems)
                {
                    #region tracking

                    // Tracking runs every frame after 65%. SetItems runs once after 80%, guarded
                    // by aimgetitems.
                    if (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.65f)
                    {
                        _PlayerTarget.GetComponent<Aim>().Tracking(_PlayerIK._PointForItemR.transform);
                    }

                    #endregion
                    #region grid
                    if (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.8f)
                    {
                        _PlayerTarget.GetComponent<Aim>().SetItems(_Inventory);
                        aimgetitems = true;
                    }
                    #endregion
                }
            }

            // The end runs from 98% of "GetAim". If the target's animator is not yet in "Null"
            // when checked, the block repeats next frame.
            if (aimend)
            {
                // The "Armature" child's rotation is read before the target is detached, then
                // combined with a fixed offset so the dropped object keeps the pose it had in the
                // hand.
                Quaternion rot = _PlayerTarget.transform.FindChild("Armature").rotation;
                _PlayerTarget.GetComponent<Animator>().Play("Null");
                if (_PlayerTarget.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Null"))
                {
                    _PlayerTarget.GetComponent<Animator>().enabled = false;
                    _PlayerTarget.transform.SetParent(null);
                    _PlayerTarget.transform.rotation = rot * Quaternion.Euler(-140, 10, 0);
                    _PlayerTarget.transform.position = _PlayerIK._LeftHand.transform.position + _PlayerIK._LeftHand.transform.forward * 0.15f + _PlayerIK._LeftHand.transform.up * 0.15f;
                    _PlayerTarget.GetComponent<Rigidbody>().isKinematic = false;
                    _PlayerTarget.GetComponents<BoxCollider>()[0].enabled = true;
                    _PlayerTarget.GetComponent<Rigidbody>().AddForceAtPosition(transform.forward * 5f, transform.position, ForceMode.Impulse);
                    // Untagging makes Rays and UseControll ignore the emptied object from now on.
                    _PlayerTarget.tag = "Untagged";
                    _PlayerTarget = null;
                    aimstart = false;
                    aimuse = false;
                    aimend = false;
                    _MoveController._MoveBlock = false;
                    _HeadLook._BodyReturn = false;

                    aimgetitems = false;
                    aimsound = false;

                    reloaditem = false;
                }
            }
        }
    }




    /// <summary>
    /// Per-frame state machine for "ItemBox" targets. It first requires the box to be dug out, then
    /// walks up, starts "GetBox" in CrouchIdle, attaches the box at 15.5%, calls BoxItem.Use at
    /// 60%, and after 87% drops it with an impulse and clears every flag.
    /// </summary>
    void UseBox()
    {
        if (_PlayerTarget.CompareTag("ItemBox"))
        {
            _MoveController._MoveBlock = true;
            _HeadLook._BodyReturn = true;
            #region Sit

            _Animator.SetBool("SitMove", false);

            #endregion
            #region Free
            // Casts down from 1 unit above each of the first three popas points of the root's
            // BoxItem. The box counts as free only when all three first hits belong to an object
            // whose root is tagged "ItemBox".
            if (!UseBoxIsFree)
            {
                bool[] pointHits = new bool[3];
                for (int i = 0; i < 3; i++)
                {
                    GameObject go = _PlayerTarget.transform.root.GetComponent<BoxItem>().popas[i];
                    Ray ray = new Ray(go.transform.position + Vector3.up, -Vector3.up);
                    RaycastHit rh;

                    if (Physics.Raycast(ray, out rh, 5f) && rh.transform.root.CompareTag("ItemBox"))
                    {
                        pointHits[i] = true;
                    }
                }

                if (pointHits[0] && pointHits[1] && pointHits[2])
                {
                    UseBoxIsFree = true;
                }
            }
            #endregion
            // A blocked box aborts the whole interaction and shows "NotExcavated". The next Use
            // press checks again.
            if (!UseBoxIsFree)
            {
                _PlayerTarget = null;
                UseBoxIsFree = false;
                UseBoxGet = false;
                UseBoxStart = false;
                UseBoxUse = false;
                UseBoxEnd = false;
                UseBoxDropItems = false;
                UseBoxIsFree = false;

                _HUD._ExInfo.Show("NotExcavated");
                return;
            }

            _MoveController._MoveBlock = true;
            _HeadLook.ProgtamLookSet(20f, 0f, 100f, false);

            #region Sit
            _Animator.SetBool("SitMove", false);
            #endregion
            #region reload - true
            if ((!WaitHideHandItem() && !UseBoxStart))
                return;

            #endregion
            #region Pointer
            if (!UseBoxUse)
            {
                _MoveController._MoveBlock = true;
                _HeadLook._BlockControll = true;
                _HeadLook._BodyReturn = true;

                // Walks to 1 unit behind the box along the player's forward at 1.5 units per
                // second.
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(_PlayerTarget.transform.position.x, transform.position.y, _PlayerTarget.transform.position.z) - transform.forward, WalkSpeedToItem * Time.deltaTime);
            }


            #endregion
            #region Start
            if (!UseBoxStart)
            {
                // From here on the target is the box root, so the root must also carry the
                // "ItemBox" tag for later frames to pass the first check.
                _PlayerTarget = _PlayerTarget.transform.root.gameObject;

                //Controll Free
                _MoveController._MoveBlock = true;
                _HeadLook._BlockControll = true;
                _HeadLook._BodyReturn = true;

                #region Sit
                if (!_Animator.GetCurrentAnimatorStateInfo(0).IsName("CrouchIdle"))
                    return;
                #endregion

                _PlayerTarget.GetComponent<Rigidbody>().isKinematic = true;
                _Animator.SetBool("GetBox", true);
                _PlayerTarget.GetComponent<Animator>().enabled = true;
                UseBoxStart = true;

                _PAS._HeadAS.PlayOneShot(_PlayerSounds._ChangePos[2]);

                _PlayerTarget.GetComponent<BoxItem>().StartUse();
            }
            #endregion

            if (UseBoxStart && !UseBoxUse)
            {
                if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("GetBox"))
                {

                    // At 15.5% of "GetBox" the box is parented to the Animator's object and its
                    // "Action" clip plays. Until then head pitch eases to 0 at 50 degrees per
                    // second.
                    if (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.155f)
                    {
                        _PlayerTarget.transform.SetParent(_Animator.transform);
                        _PlayerTarget.transform.localPosition = Vector3.zero;
                        _PlayerTarget.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                        _PlayerTarget.GetComponent<Animator>().Play("Action");
                        UseBoxUse = true;

                        _PickUpParticle[0].Simulate(0f, false, true, false);
                        _PickUpParticle[0].Play();
                        _PickUpParticle[1].Simulate(0f, false, true, false);
                        _PickUpParticle[1].Play();
                    }
                }

                this.GetComponent<HeadLook>()._X = Mathf.MoveTowards(GetComponent<HeadLook>()._X, 0f, Time.deltaTime * 50f);
            }

            if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("GetBox"))
            {
                #region UseBoxEnd

                // UseBoxEnd is raised after 87%, and BoxItem.Use runs once after 60%, guarded by
                // UseBoxDropItems.
                if (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.87f)
                {
                    UseBoxEnd = true;
                }

                #endregion

                if (!UseBoxDropItems)
                {
                    if (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.6f)
                    {
                        _PlayerTarget.GetComponent<BoxItem>().Use();
                        UseBoxDropItems = true;
                    }
                }
            }

            if (UseBoxEnd)
            {
                Quaternion rot = _PlayerTarget.transform.FindChild("ArmBox").rotation;
                _PlayerTarget.GetComponent<Animator>().Play("Null");
                if (_PlayerTarget.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Null"))
                {
                    _PlayerTarget.GetComponent<Animator>().enabled = false;
                    _PlayerTarget.transform.SetParent(null);


                    _PlayerTarget.transform.rotation = _PlayerTarget.transform.FindChild("ArmBox").rotation;
                    // The box is placed relative to the left hand and thrown with an impulse of
                    // 40, eight times the impulse used for small items.
                    _PlayerTarget.transform.position = _PlayerIK._LeftHand.transform.position + _PlayerIK._LeftHand.transform.forward * 0.45f + _PlayerIK._LeftHand.transform.up * 0.28f - _PlayerIK._LeftHand.transform.right * 0.05f;
                    _PlayerTarget.GetComponent<Rigidbody>().isKinematic = false;
                    _PlayerTarget.GetComponents<BoxCollider>()[0].enabled = true;
                    _PlayerTarget.GetComponent<Rigidbody>().AddForceAtPosition(transform.forward * 40f, transform.position, ForceMode.Impulse);

                    _PlayerTarget.GetComponent<BoxItem>().Use2();
                    // Untagging keeps the opened box from being targeted again.
                    _PlayerTarget.tag = "Untagged";
                    _PlayerTarget = null;
                    UseBoxGet = false;
                    UseBoxStart = false;
                    UseBoxUse = false;
                    UseBoxEnd = false;
                    UseBoxDropItems = false;
                    _MoveController._MoveBlock = false;
                    _HeadLook._BodyReturn = false;
                    _HeadLook._BlockControll = false;
                    UseBoxIsFree = false;
                }
            }
        }
    }

    /// <summary>
    /// getitem blocks movement and other actions throughout. The coroutine walks to the lunch box,
    /// lifts it with the right hand in step with its own "Up" clip, then either drops it empty or
    /// takes the _Buter object into the inventory before throwing the box away.
    /// </summary>
    IEnumerator LunchBoxC()
    {
        getitem = true;
        _HeadLook._BodyReturn = true;

        #region Walk все выключается
        _Animator.SetBool("Walk", false);
        _Animator.SetBool("SitMove", false);
        #endregion
        #region соблюдение условия(Все рука,стейт выкл)
        yield return new WaitUntil(() => WaitHideHandItem());
        #endregion

        // The target becomes the root, which must have a Rigidbody, an Animator and a LunchBox
        // component.
        _PlayerTarget = _PlayerTarget.transform.root.gameObject;
        _PlayerTarget.GetComponent<Rigidbody>().isKinematic = true;
        Animator lbA = _PlayerTarget.GetComponent<Animator>();
        Transform lbP = GetComponent<PlayerBonesList>()._HandR.transform;
        LunchBox lbLB = lbA.GetComponent<LunchBox>();

        Vector3 targetpos = new Vector3(_PlayerTarget.transform.position.x, transform.position.y, _PlayerTarget.transform.position.z) - transform.forward * 0.95f;

        // MoveTowards lands exactly on targetpos, so the loop ends. Steps are paced by fixed
        // updates at 1.5 units per second.
        while (transform.position != targetpos)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetpos, WalkSpeedToItem * Time.deltaTime);
            yield return new WaitForFixedUpdate();
        }

        _PAS._HeadAS.PlayOneShot(_PlayerSounds._ChangePos[2]);
        lbLB.Use();

        // ItemID 4 leads to "GetLunch", and it is set back to 0 once the box is in hand.
        _Animator.SetInteger("ItemID", 4);

        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).IsName("GetLunch"));

        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.22f);

        // The box's "Up" clip starts 0.115 behind the player's clip so the two stay in step.
        lbA.Play("Up", 0, _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime - 0.115f);
        _PlayerTarget.transform.SetParent(lbP);

        _PlayerTarget.transform.localPosition = new Vector3(0f, 0.000759f, 0);
        _PlayerTarget.transform.localRotation = Quaternion.Euler(90f, 0, 0);

        _Animator.SetInteger("ItemID", 0);

        _PAS._HeadAS.PlayOneShot(_PlayerSounds._ChangePos[1]);

        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.35f);

        _HeadLook._BlockControll = false;

        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f);

        // Whether _Buter is null at the end of "GetLunch" picks the empty-drop path or the
        // take-out path.
        GameObject buter = _PlayerTarget.GetComponent<LunchBox>()._Buter;

        if (buter == null)
            LunchNull = true;
        else
            LunchNull = false;

        #region DONT WAIT BUTER
        if (LunchNull)
        {
            yield return new WaitUntil(() => lbA.GetCurrentAnimatorStateInfo(0).IsName("Up"));

            yield return new WaitUntil(() => lbA.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f);

            // Both animators switch together. At 85% of "DropLunch" the box is released with
            // impulse 5 forward and 2 to the right.
            _Animator.Play("DropLunch"); lbA.Play("Drop");

            yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).IsName("DropLunch"));

            yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.85f);
            _PlayerTarget.transform.SetParent(null);
            _PlayerTarget.GetComponent<Rigidbody>().isKinematic = false;
            _PlayerTarget.GetComponent<Rigidbody>().AddForceAtPosition(transform.forward * 5f + transform.right * 2f, transform.position, ForceMode.Impulse);
        }
        #endregion

        #region WAIT BUTER
        else
        {
            yield return new WaitUntil(() => lbA.GetCurrentAnimatorStateInfo(0).IsName("Up"));

            yield return new WaitUntil(() => lbA.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f);

            // "NomNomLunch" on the player pairs with "Get" on the box. At 35% the _Buter object
            // moves to the left hand.
            _Animator.Play("NomNomLunch"); lbA.Play("Get");

            yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).IsName("NomNomLunch"));

            yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.35f);

            buter.transform.SetParent(_PlayerIK._LeftHand.transform);
            buter.transform.localPosition = new Vector3(0.00022f, 0.00085f, 0.0007f);
            buter.transform.localRotation = Quaternion.Euler(-20f, 60f, 0f);

            yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.85f);
            _PlayerTarget.transform.SetParent(null);
            buter.transform.SetParent(null);
            // When the inventory refuses _Buter, it falls free with a forward impulse and the HUD
            // shows "InventoryIsFull".
            if (_Inventory.AddToInventoryPlayer(buter))
            {

            }
            else
            {
                if (buter.GetComponent<Rigidbody>())
                {
                    buter.GetComponent<Rigidbody>().isKinematic = false;
                    buter.GetComponent<Rigidbody>().AddForceAtPosition(transform.forward * 5f, transform.position, ForceMode.Impulse);
                }

                buter.GetComponent<BoxCollider>().isTrigger = false;

                _HUD._ExInfo.Show("InventoryIsFull");
            }

            _PlayerTarget.transform.SetParent(null);
            _PlayerTarget.GetComponent<Rigidbody>().isKinematic = false;
            _PlayerTarget.GetComponent<Rigidbody>().AddForceAtPosition(transform.forward * 4f + transform.right * 4f, transform.position, ForceMode.Impulse);
        }
        #endregion
        // Clearing _Buter and the tag means a second Use on the same box cannot repeat this
        // sequence.
        _PlayerTarget.GetComponent<LunchBox>()._Buter = null;
        _PlayerTarget.tag = "Untagged";
        _PlayerTarget = null;
        _MoveController._MoveBlock = false;
        _HeadLook._BodyReturn = false;
        _HeadLook._BlockControll = false;
        getitem = false;
    }

    #endregion
    #region ItemInInventory

    /// <summary>
    /// Starts the inventory-use coroutine only from a calm state. getitem is set here, before the
    /// coroutine starts, so a second call in the same frame is refused.
    /// </summary>
    public void UseItemInInventoryCalling(string animname, int ID, int indx = 0, GameObject useObj = null)
    {
        if (!getitem && !reloaditem && !jumpstart && !_RagDollOn && !_PlayerPalatka._Action)
            //Animatiions Idle or Walk(speed less than 1.5f)
            if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") || (_Animator.GetCurrentAnimatorStateInfo(0).IsName("Walk") && _MoveController.SpeedMagnitude < 1.5f) || _Animator.GetCurrentAnimatorStateInfo(0).IsName("CrouchIdle") || _Animator.GetCurrentAnimatorStateInfo(0).IsName("Palatka") || _Animator.GetCurrentAnimatorStateInfo(0).IsName("SitMove"))
            {
                getitem = true;
                StartCoroutine(UseItemInInventory(animname, ID, indx, useObj));
            }
    }

    /// <summary>
    /// Same animator-state test as UseItemInInventoryCalling, plus free hands and not asleep.
    /// </summary>
    public bool UseItemInInventoryAccces()
    {
        if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") || (_Animator.GetCurrentAnimatorStateInfo(0).IsName("Walk") && _MoveController.SpeedMagnitude < 1.5f) || _Animator.GetCurrentAnimatorStateInfo(0).IsName("CrouchIdle") || _Animator.GetCurrentAnimatorStateInfo(0).IsName("Palatka") || _Animator.GetCurrentAnimatorStateInfo(0).IsName("SitMove"))
        {
            if (!getitem && !reloaditem && !jumpstart && !_RagDollOn && !_PlayerPalatka._Action && _HandsFree && !_IsSleep)
            {
                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Has no animator-state test, but also refuses while fainting.
    /// </summary>
    public bool DropItemInInventoryAccces()
    {
        if (!getitem && !reloaditem && !jumpstart && !_RagDollOn && !_PlayerPalatka._Action && _HandsFree && !_IsSleep && !_IsFaint)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Stops a running faint and resets timeScale, fades the eyes and mutes the listener. When
    /// SteamManager.Initialized is true, it starts the score upload and waits up to about 10 s of
    /// scaled time for it. It then waits for the fade to reach exactly 1 and a further second
    /// before loading "Statistic".
    /// </summary>
    IEnumerator OnEndC()
    {
        OnEnd = true;

        if (_FaintCor != null)
        {
            StopCoroutine(_FaintCor);
            Time.timeScale = 1;
        }


        _PlayerEffectsController.EyeFade(true);
        _Cam.GetComponent<AudioListener>().enabled = false;

        // Without an initialized SteamManager the upload step is skipped entirely.
        if(SteamManager.Initialized)
        {
            StartCoroutine(_SC.CheckScoreAndUpload());


            float timeout = 0f;
            while (!_SC.GetSUploadedStatus() && timeout < 10f)
            {
                timeout += Time.deltaTime;
                yield return null;
            }   
        }

        yield return new WaitUntil(() => _PlayerEffectsController.GetEyeValue() == 1f);

        if (_Dead)
        {
            yield return new WaitForSeconds(1f);
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }

        UnityEngine.SceneManagement.SceneManager.LoadScene("Statistic");

        yield return null;
    }
    #endregion
    #region Palatka

    /// <summary>
    /// Instant version of entering the Palatka, used by StartInTent. It places the player at
    /// _SitPoint at _PlayerY in the "Palatka" state, hides the snow effects and turns DynamicPuh
    /// off, without the walk-in animation.
    /// </summary>
    void StartInPalatka()
    {
        // Making the MeshCollider a trigger and enabling _FakeColliders keeps the player's
        // collider from being pushed out of the Palatka mesh.
        _Palatka.GetComponent<MeshCollider>().isTrigger = true;
        _Palatka._FakeColliders.SetActive(true);

        GameObject palatkaSitPoint = _Palatka._SitPoint;
        float palatkaPlayerY = _Palatka._PlayerY;

        _HeadLook._BlockControll = true;
        _HeadLook.ProgtamLookSet(0f, 0f, 50f, true);
        _MoveController._MoveBlock = true;

        _Animator.SetBool("Walk", false);
        _Animator.SetBool("SitMove", false);

        _Animator.SetBool("Palatka", true);
        _Animator.Play("Palatka");

        _WorldControler._SnowPSshit.SetActive(false);
        _WorldControler._SnowPS.SetActive(false);
        _WorldControler._SnowBuran.SetActive(false);
        _WorldControler.MuteSound = 2f;


        FindObjectOfType<DynamicPuh>()._On = false;


        transform.rotation = palatkaSitPoint.transform.rotation;
        transform.position = new Vector3(palatkaSitPoint.transform.position.x, palatkaPlayerY, palatkaSitPoint.transform.position.z);

        // Head control is released only after the pose is set, and _InPalatka becomes true last.
        _HeadLook.BlockControlOff();

        _InPalatka = true;
    }

    /// <summary>
    /// Animated entry. It rotates and moves to _InPoint in about 0.5 s, plays "InPalatka", drives
    /// blend shape 0 up to 100 in 0.4 s, moves to 1 unit past _OutPoint on z, then turns and slides
    /// onto _SitPoint over 1 s while the shape returns to 0. The target's parent must carry a
    /// Palatka component.
    /// </summary>
    IEnumerator InPalatka()
    {
        InPalatkaStart = true;
        _HandsFree = false;

        _PlayerTarget.transform.root.GetComponent<MeshCollider>().isTrigger = true;
        _Palatka._FakeColliders.SetActive(true);
        _PlayerTarget.transform.root.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(0, PalatkaShapeState);

        GameObject playerInPoint = _PlayerTarget.transform.parent.GetComponent<Palatka>()._InPoint;
        GameObject playerOutPoint = _PlayerTarget.transform.parent.GetComponent<Palatka>()._OutPoint;

        GameObject palatkaSitPoint = _PlayerTarget.transform.parent.GetComponent<Palatka>()._SitPoint;

        float palatkaPlayerY = _PlayerTarget.transform.parent.GetComponent<Palatka>()._PlayerY;
        #region Sit
        _HeadLook._BlockControll = true;
        _HeadLook.ProgtamLookSet(0f, 0f, 50f, true);
        _MoveController._MoveBlock = true;
        _Animator.SetBool("Walk", false);
        _Animator.SetBool("SitMove", false);

        yield return new WaitUntil(() => WaitHideHandItem());
        #endregion
        yield return new WaitForSeconds(0.1f);

        float slerpK = 0f;
        Vector3 pospos = transform.position;

        while (slerpK < 1f)
        {
            slerpK += Time.deltaTime * 2f;

            transform.rotation = Quaternion.Slerp(transform.rotation, playerInPoint.transform.rotation, slerpK);
            transform.position = Vector3.Lerp(pospos, new Vector3(playerInPoint.transform.position.x, palatkaPlayerY, playerInPoint.transform.position.z), slerpK);
            yield return new WaitForEndOfFrame();
        }


        _Animator.SetBool("Palatka", true);

        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).IsName("InPalatka"));

        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.2f);

        _WorldControler._SnowPSshit.SetActive(false);
        _WorldControler._SnowPS.SetActive(false);
        _WorldControler._SnowBuran.SetActive(false);

        _PAS._HeadAS.PlayOneShot(_PlayerSounds._ChangePos[0]);

        float bsh = 0f;

        // bsh rises at 250 per second and is clamped to exactly 100, so the != test ends the loop.
        while (bsh != 100f)
        {
            bsh += Time.deltaTime * 250f;
            _PlayerTarget.transform.root.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(0, bsh);

            if (bsh > 100f) bsh = 100f;

            yield return new WaitForEndOfFrame();
        }

        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.35f);
        _WorldControler.MuteSound = 2f;

        Vector3 sitpos = new Vector3(playerOutPoint.transform.position.x, palatkaPlayerY, playerOutPoint.transform.position.z + 1f);

        Vector3 strpos = transform.position;

        slerpK = 0f;

        while (slerpK < 1f)
        {
            slerpK += Time.deltaTime * 1.5f;
            transform.position = Vector3.Lerp(strpos, sitpos, slerpK);

            yield return new WaitForEndOfFrame();
        }

        FindObjectOfType<DynamicPuh>()._On = false;

        Quaternion q = transform.rotation;
        Vector3 p = transform.position;
        float perc = 0f;

        // perc is clamped to exactly 1 for the same reason, and it also drives the blend shape
        // back from 100 to 0.
        while (perc != 1f)
        {
            perc += Time.deltaTime;

            if (perc > 1f)
                perc = 1f;

            transform.rotation = Quaternion.Slerp(q, palatkaSitPoint.transform.rotation, perc);
            transform.position = Vector3.Lerp(p, new Vector3(palatkaSitPoint.transform.position.x, p.y, palatkaSitPoint.transform.position.z), perc);

            _PlayerTarget.transform.root.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(0, 100f - perc * 100f);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).IsName("Palatka"));

        _PlayerTarget = null;
        _HeadLook._BlockControll = false;
        yield return new WaitForEndOfFrame();
        _InPalatka = true;
        InPalatkaStart = false;
        _HandsFree = true;
    }

    /// <summary>
    /// Ignored while a transition runs or when not in the Palatka.
    /// </summary>
    public void palatkaExit()
    {
        if (!InPalatkaStart && _InPalatka)
        {
            StartCoroutine(OutPalatka());
        }
    }

    /// <summary>
    /// Animated exit. It waits for the "Palatka" state, turns to face away from _OutPoint while
    /// moving beside it over about 1.25 s, plays "OutPalatka", opens the Palatka and restores snow
    /// and DynamicPuh at 34%. It then moves to _InPoint over about 1.4 s, closes the Palatka and
    /// makes the collider solid again.
    /// </summary>
    IEnumerator OutPalatka()
    {
        InPalatkaStart = true;
        _HandsFree = false;

        _Animator.SetBool("Rybalka", false);

        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).IsName("Palatka"));

        Palatka palatkascript = FindObjectOfType<Palatka>();

        _PlayerTarget = palatkascript._InPoint;

        _PlayerTarget.transform.root.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(0, PalatkaShapeState);

        GameObject playerOutPoint = _PlayerTarget.transform.parent.GetComponent<Palatka>()._OutPoint;

        GameObject palatkaMovePoint = _PlayerTarget.transform.parent.GetComponent<Palatka>()._InPoint;

        float palatkaPlayerY = _PlayerTarget.transform.parent.GetComponent<Palatka>()._PlayerY;

        yield return new WaitUntil(() => WaitHideHandItem());
        // _InPalatka is cleared before the walk-out, but InPalatkaStart still blocks movement and
        // a second exit until the end.
        _InPalatka = false;
        yield return new WaitForEndOfFrame();


        _HeadLook._BlockControll = true;
        _HeadLook.ProgtamLookSet(0f, 0f, 50f, true);

        _WorldControler._SnowPSshit.SetActive(true);
        _WorldControler._SnowPS.SetActive(true);
        _WorldControler._SnowBuran.SetActive(true);

        // The snow objects are re-enabled before SetWeather runs.
        _WorldControler.SetWeather();

        float slerpK = 0f;

        Vector3 pospos = transform.position;

        while (slerpK < 1f)
        {
            slerpK += Time.deltaTime * 0.8f;

            transform.rotation = Quaternion.Slerp(transform.rotation, playerOutPoint.transform.rotation * Quaternion.Euler(0f, 180f, 0f), slerpK);
            transform.position = Vector3.Lerp(pospos, new Vector3(playerOutPoint.transform.position.x + 0.05f, palatkaPlayerY, playerOutPoint.transform.position.z), slerpK);
            yield return new WaitForEndOfFrame();
        }

        _Animator.SetBool("Palatka", false);

        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).IsName("OutPalatka"));

        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.34f);

        _WorldControler.MuteSound = 1f;
        palatkascript.Open(400f);

        _PAS._HeadAS.PlayOneShot(_PlayerSounds._ChangePos[0]);

        FindObjectOfType<DynamicPuh>()._On = true;

        yield return new WaitForSeconds(0.1f);

        Vector3 movepos = new Vector3(palatkaMovePoint.transform.position.x, palatkaPlayerY, palatkaMovePoint.transform.position.z);

        pospos = transform.position;

        slerpK = 0f;


        while (slerpK < 1f)
        {
            slerpK += Time.deltaTime * 0.7f;

            transform.position = Vector3.Lerp(pospos, movepos, slerpK);
            yield return new WaitForEndOfFrame();
        }
        palatkascript.Close(150f);
        // Collisions with the Palatka mesh return only after the player is back at _InPoint.
        _PlayerTarget.transform.root.GetComponent<MeshCollider>().isTrigger = false;
        _Palatka._FakeColliders.SetActive(false);

        _PlayerTarget = null;
        _HeadLook._BlockControll = false;

        yield return new WaitForEndOfFrame();

        _InPalatka = false;
        InPalatkaStart = false;
        _HandsFree = true;


    }
    #endregion

    #region Sleep

    /// <summary>
    /// Finishes a sleep that went through the nightmare scene. Either outcome resets _Temp to 36,
    /// adds 10 health and removes weakness; a win also gives more power and moral and a 2 code in
    /// _PSS.
    /// </summary>
    public void ExitSleepCall(bool win)
    {
        _WorldControler.ReloadLight();
        _Animator.SetBool("Palatka", true);
        _Animator.Play("Palatka");

        if (win)
        {
            _PlayerStats.AddPower(100f);
            _PlayerStats.AddMoral(20f);
            _PlayerStats._Temp = 36;
            _PlayerStats.AddHealth(10);
            _SC.StatManager("stat_NMWin", 1);

            _PSS.Add(2);
        }
        else
        {
            _PlayerStats.AddPower(70f);
            _PlayerStats.AddMoral(-20f);
            _PlayerStats._Temp = 36;
            _PlayerStats.AddHealth(10);
        }

        _PlayerStats.OffWeakness();

        _IsSleep = false;
    }

    /// <summary>
    /// Only one sleep can run, since _IsSleep is set as the coroutine starts.
    /// </summary>
    public void GoToSleepCall()
    {
        if (!_IsSleep)
        {
            StartCoroutine(GoToSleep());
        }
    }

    /// <summary>
    /// After 2 s, sleeps 480 s of scaled time at timeScale 50, about 9.6 s of real time, unless the
    /// helicopter's _GoToEndPoint wakes the player early with 20 power. There must be a
    /// HelicopterMain in the scene.
    /// </summary>
    IEnumerator GoToSleep()
    {
        _IsSleep = true;

        yield return new WaitForSeconds(2);

        float SleepTime = 480f;

        float t = SleepTime;

        HelicopterMain hc = FindObjectOfType<HelicopterMain>();

        // timeScale is set every frame, which restores it if something else changes it during the
        // sleep.
        while (t > 0)
        {
            Time.timeScale = 50;
            if (hc._GoToEndPoint)
            {
                _IsSleep = false;

                _PlayerStats.AddPower(20f);
                break;
            }
            yield return null;
            t -= Time.deltaTime;
        }

        Time.timeScale = 1f;
        yield return new WaitForSeconds(1f);
        _WorldControler.BackUpLight();

        // When nightmares are on, moral chooses the level: 60 or more gives 0, 30 to 59 gives 1,
        // below 30 gives 2. A moral of 45 loads level 1. _IsSleep stays true until ExitSleepCall
        // clears it.
        if (_IsSleep && GameSettings._GetNM())
        {
            int nightmareLevel = 0;

            if (_PlayerStats._Moral >= 60)
                nightmareLevel = 0;
            if (_PlayerStats._Moral < 60 && _PlayerStats._Moral >= 30)
                nightmareLevel = 1;

            if (_PlayerStats._Moral < 30)
                nightmareLevel = 2;

            FindObjectOfType<LoadSceneInScene>().NigtmareCall(nightmareLevel);
        }
        //nightmarescene
        if (_IsSleep && !GameSettings._GetNM())
        {
            // Without nightmares, the sleep ends here with full rewards and no outcome roll.
            _PlayerStats.AddPower(100f);
            _PlayerStats.AddMoral(10f);
            _PlayerStats._Temp = 36;
            _PlayerStats.AddHealth(10);
            _PlayerStats.OffWeakness();
            _IsSleep = false;
        }



    }

    #endregion

    #region Faint
    /// <summary>
    /// Accepted only from "Idle" or "Walk", never during a Palatka transition, inside the Palatka
    /// or during an item action, and only when no faint is running.
    /// </summary>
    public void CallFaint()
    {
        if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") || _Animator.GetCurrentAnimatorStateInfo(0).IsName("Walk"))
        {

        }
        else
        {
            return;
        }

        if (InPalatkaStart || getitem || _InPalatka)
            return;

        if (_FaintCor == null)
        {
            _FaintCor = StartCoroutine(OnFaint());
        }
    }

    /// <summary>
    /// Knocks the player down through OnRagDoll, then runs 120 s of scaled time at timeScale 50,
    /// about 2.4 s of real time. _IsFaint blocks standing up, the menu and Use until it clears and
    /// 20 power is added.
    /// </summary>
    IEnumerator OnFaint()
    {
        _IsFaint = true;

        _HUD._FaintText.gameObject.SetActive(true);
        OnRagDoll();

        yield return new WaitForSeconds(2);
        float FaintTime = 120f;

        float t = FaintTime;

        while (t > 0)
        {
            Time.timeScale = 50;
            yield return null;
            t -= Time.deltaTime;
        }

        Time.timeScale = 1f;
        yield return new WaitForSeconds(1f);

        _HUD._FaintText.gameObject.SetActive(false);

        _PlayerStats.AddPower(20f);
        _IsFaint = false;

        _FaintCor = null;
    }

    #region Предыдущие состояния

    /// <summary>
    /// Used as a WaitUntil predicate, so it runs every frame until true. Each call clears the
    /// selected device, and it returns true only when animator layers 2 and 3 are both in
    /// "ItemNull".
    /// </summary>
    public bool WaitHideHandItem()
    {
        GetComponent<ItemInHandController>().SelectedDevice = string.Empty;
        if (_Animator.GetCurrentAnimatorStateInfo(2).IsName("ItemNull"))
        {
            if (_Animator.GetCurrentAnimatorStateInfo(3).IsName("ItemNull"))
            {

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Nothing in this file calls WaitSit or WaitHandsFree. They report the "CrouchIdle" state and
    /// _HandsFree.
    /// </summary>
    bool WaitSit()
    {
        if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("CrouchIdle"))
        {
            return true;
        }
        return false;
    }

    bool WaitHandsFree()
    {
        if (_HandsFree)
        {
            return true;
        }
        return false;
    }

    #endregion

    #endregion

    /// <summary>
    /// Plays a small-item use animation. animname must be the layer-0 state that ID leads to,
    /// because the coroutine and the getitem lock wait for that state to start and then to end.
    /// </summary>
    IEnumerator UseItemInInventory(string animname, int ID, int indx, GameObject useObj)
    {
        getitem = true;
        #region Condition

        yield return new WaitUntil(() => WaitHideHandItem());
        UsedItemsSmallLinks uisl = GetComponent<UsedItemsSmallLinks>();
        GameObject uis;
        Animator uisA;

        // Without useObj, a copy of _Items[indx] is created under the right-hand item point. A
        // passed useObj is hidden instead and later destroyed along with it, so callers must not
        // reuse it.
        if (useObj == null)
        {
            uis = Instantiate(uisl._Items[indx], _PlayerIK._PointForItemR.transform);
            uis.transform.localPosition = Vector3.zero;
            uis.transform.localRotation = Quaternion.identity;

            uisA = uis.GetComponent<Animator>();
        }
        else
        {
            uis = useObj;
            useObj.SetActive(false);

            uisA = uis.GetComponent<Animator>();
        }

        // The blend value picks the standing (1), crouched (2) or in-Palatka (3) variant; inside
        // the Palatka, 3 wins over the crouch state.
        if (!_Crouch && !_InPalatka)
            _Animator.SetFloat("UseItemSmallState", 1);
        if (_Crouch && !_InPalatka)
            _Animator.SetFloat("UseItemSmallState", 2);
        if (_InPalatka)
            _Animator.SetFloat("UseItemSmallState", 3);



        _Animator.SetInteger("UseItemSmallID", ID);
        _Animator.SetTrigger("UseItemSmallStart");

        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).IsName(animname));

        if (uisA != null)
        {
            uisA.Play("Use");
        }
        #endregion

        // A passed useObj is shown only until 80% of the clip.
        if (useObj != null)
        {
            uis.SetActive(true);
            yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.8f);
            uis.SetActive(false);
        }
        // Setting ID 0 and firing the trigger again after 99% lets the Animator leave the use
        // state.
        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f);
        _Animator.SetInteger("UseItemSmallID", 0);
        _Animator.SetTrigger("UseItemSmallStart");


        Destroy(uis);


        yield return new WaitUntil(() => !_Animator.GetCurrentAnimatorStateInfo(0).IsName(animname));

        getitem = false;
    }





    #endregion




    #region Others

    /// <summary>
    /// Hides the _Ydochka object on the first Palatka found and informs _PlayerPalatka; DropYdochka
    /// does the reverse.
    /// </summary>
    public void GetYdochka()
    {
        FindObjectOfType<Palatka>()._Ydochka.SetActive(false);
        _PlayerPalatka.GetYdochka();
    }

    public void DropYdochka()
    {
        FindObjectOfType<Palatka>()._Ydochka.SetActive(true);
        _PlayerPalatka.DropYdochka();
    }

    #region Do&Dead

    /// <summary>
    /// Death path: sets StatisticMenu.SceneID to 1. Both this and CallOnEnd share OnEndCor, so
    /// whichever runs first decides the scene id.
    /// </summary>
    public void CallDead()
    {
        if (OnEndCor == null)
        {
            StatisticMenu.SceneID = 1;
            OnEndCor = StartCoroutine(OnEndC());
        }
    }

    /// <summary>
    /// Normal end: sets SceneID 0, adds a 15 code to _PSS and passes "ACHIEVEMENT_8" to
    /// _SC.AchievementManager before starting the same end coroutine.
    /// </summary>
    public void CallOnEnd()
    {
        if (OnEndCor == null)
        {
            StatisticMenu.SceneID = 0;

            SetPSS(15);
            _SC.AchievementManager("ACHIEVEMENT_8");

            OnEndCor = StartCoroutine(OnEndC());
        }
    }

    #endregion


    #endregion
}
