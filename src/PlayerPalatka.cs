/*
 * Runs the player's actions inside the tent: fishing with a rod held in the right hand, setting
 * down and picking up a flashlight, and, once the stove is up, swapping its gas, cleaning fish and
 * frying fish. Public entry points (RybalkaOnOff, DownFlashlightCall, KitchenOn/KitchenOff,
 * CallGorelkaReload, CallCleaningFish, CallFryFish) check the current Animator state and start a
 * coroutine. Each coroutine fires Animator triggers and then waits for named states and
 * normalizedTime thresholds before moving props between hand points, tent positions and the
 * inventory. The shared fields cor and _Action keep these sequences from overlapping. Update
 * drives the fishing bite timers and drains the placed flashlight's battery.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerPalatka : MonoBehaviour
{
    /// <summary>
    /// Owner of the animator, IK hand points, inventory and tent props that every sequence here
    /// reads and moves.
    /// </summary>
    public Player _Player;

    /// <summary>
    /// True from RybalkaOnOff until RybalkaOff reaches the "Palatka" state; Update only runs
    /// RybalkaUpdate while this is set and the player is in the tent.
    /// </summary>
    public bool _Rybalka;
    /// <summary>
    /// Set only after KitchenOnc reaches "IdleGorelka" and cleared only after KitchenOffc returns
    /// to "Palatka".
    /// </summary>
    public bool _Gorelka;
    /// <summary>
    /// True while the flashlight sits at the tent's flashlight position; this chooses between
    /// DownFlashlight and GetFlashlight and enables the battery drain in Update.
    /// </summary>
    public bool _Flashlight;
    /// <summary>
    /// Raised for the whole of CleaningFish, including the time spent waiting for the player's
    /// repeat choice.
    /// </summary>
    public bool _FishCleaning;
    /// <summary>
    /// Raised for the whole of FryFish.
    /// </summary>
    public bool _FryFish;

    /// <summary>
    /// Light component of the flashlight that was set down; assigned in DownFlashlight and cleared
    /// in GetFlashlight.
    /// </summary>
    private FlashLightItemLight _FlashlightObj;

    [Serializable]
    public class RybalkaClass
    {
        [Header("Base")]
        public bool _Kluet;

        [Header("Period(in Hours)")]
        public int _KlevEveryTheseHours;
        /// <summary>
        /// Integer bounds for Random.Range, whose upper bound is excluded: with 1 and 3 the period
        /// lasts 60 or 120 seconds.
        /// </summary>
        public int _KlevLengthMin;
        public int _KlevLengthMax;
        [HideInInspector]
        public float _KlevTime;
        [HideInInspector]
        public float _KlevLength;

        [Header("links")]
        public GameObject _YdkaPrefab;
        /// <summary>
        /// Rod component the fishing calls drive (Kluet, NeKluet, Dostat, NeDostat, Drop, Get,
        /// FishAnimOn/Off); Start creates it from _YdkaPrefab when none is assigned.
        /// </summary>
        public fishingrod _YdkaBlyat;
        public GameObject _Fish;

        [Header("Parameters")]
        public float _TimeToKluet = 10;
        public float _TimeToKluet_MIN = 20;
        public float _TimeToKluet_MAX = 10;
        [Space(24)]
        public float _TimeKluetLength = 3;
        public float _TimeKluetLength_MIN = 1;
        public float _TimeKluetLength_MAX = 3;

    }
    public RybalkaClass _RybalkaSettings;

    public bool _PlayerTarget;
    RaycastHit RayHit;

    /// <summary>
    /// Seconds after start during which the rod object is kept active, before Update hides it once.
    /// </summary>
    float RunAnimatorDelay = 0.5f;
    bool RunAnimator;

    /// <summary>
    /// Single slot shared by RybalkaOff, KitchenOnc, KitchenOffc, GorelkaReload, CleaningFish and
    /// FryFish. Each entry point starts its sequence only while this is null, and each sequence
    /// clears it at its end, so only one of them runs at a time.
    /// </summary>
    Coroutine cor;

    /// <summary>
    /// True while DostatRibky runs; it blocks new clicks, the right-button animation, starting a
    /// twitch and ending a twitch.
    /// </summary>
    bool _DostaetRibky;
    /// <summary>
    /// Fish created by RibkaSpawn and held hidden in the left hand until DostatRibky reveals it and
    /// DropFish hands it on.
    /// </summary>
    GameObject _FishTemp;

    public GameObject _VZRIV;

    /// <summary>
    /// Busy flag raised by every coroutine here; DownFlashlightCall, CallGorelkaReload,
    /// CallCleaningFish and CallFryFish refuse to start while it is set.
    /// </summary>
    public bool _Action;

    /// <summary>
    /// Makes sure the achievement in DownFlashlight is requested only once per component lifetime.
    /// </summary>
    bool _FirstUseFL;

    Coroutine corKitchen;
    /// <summary>
    /// Raised while CleaningFish waits for a choice; CleaningFish only reads Choose and ChooseID,
    /// so other code has to set Choose to true and ChooseID for the wait to end.
    /// </summary>
    public bool ChooseActive;
    public bool Choose;
    public int ChooseID;

    /// <summary>
    /// Total cleanings across all CleaningFish runs; it is never reset, so the check for exactly 30
    /// fires only once.
    /// </summary>
    int CleaningFishCount;

    /// <summary>
    /// Set by FiringFish when the stove stops while the fish's cooking weight is under 50;
    /// SetFishInInventory then keeps the fish's state and clears the flag.
    /// </summary>
    bool BurnerFailed;

    /// <summary>
    /// Inventory fish counts by FishItem state 0, 1, 2 and 3, rebuilt from zero by UpdateFish.
    /// </summary>
    public int _FishFinded;
    public int _FishFinded_P;
    public int _FishFinded_F;
    public int _FishFinded_FP;

    // Use this for initialization
    void Start()
    {
        // Creates the rod when none was assigned in the inspector and parents it to the right hand
        // at the offset and rotation the rod component itself declares.
        if (_RybalkaSettings._YdkaBlyat == null)
        {
            GameObject ydk = Instantiate(_RybalkaSettings._YdkaPrefab);
            _RybalkaSettings._YdkaBlyat = ydk.GetComponent<fishingrod>();
            ydk.transform.SetParent(_Player._PlayerIK._RightHand.transform);
            ydk.transform.localPosition = _RybalkaSettings._YdkaBlyat.SpawnPos;
            ydk.transform.localRotation = Quaternion.Euler(_RybalkaSettings._YdkaBlyat.SpawnRot);
        }
        // Starts the first bite-period countdown.
        UpdRybalkaTime();
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the rod active for the first RunAnimatorDelay seconds and then hides it once;
        // RunAnimator stops this block from running again.
        if (!RunAnimator)
        {
            RunAnimatorDelay -= Time.deltaTime;
            _RybalkaSettings._YdkaBlyat.gameObject.SetActive(true);
            if (RunAnimatorDelay < 0) { RunAnimator = true; _RybalkaSettings._YdkaBlyat.gameObject.SetActive(false); }
        }

        // The bite-period timers keep running even when the player is not fishing or not in the
        // tent.
        _RybalkaSettings._KlevTime -= Time.deltaTime;
        if (_RybalkaSettings._KlevTime < 0)
        {
            _RybalkaSettings._KlevLength -= Time.deltaTime;
            if (_RybalkaSettings._KlevLength < 0)
            {
                UpdRybalkaTime();
            }
        }

        // The battery drains at one unit per second while the flashlight is set down. At zero the
        // light is switched off, and it is not switched back on here.
        if (_Flashlight && _FlashlightObj != null)
        {
            _Player._ItemInHandController._Device_FlashLight._Battery._PowerLVL -= Time.deltaTime;
            if (_Player._ItemInHandController._Device_FlashLight._Battery._PowerLVL < 0 && _FlashlightObj._Light.activeSelf)
                _FlashlightObj._Light.SetActive(false);
        }

        if (_Player._InPalatka)
        {
            if (_Rybalka) RybalkaUpdate();
        }
    }

    void UpdRybalkaTime()
    {
        // Resets the cycle: for example _KlevEveryTheseHours 2, Min 1 and Max 3 give 120 seconds
        // of waiting and then a bite period of 60 or 120 seconds.
        _RybalkaSettings._KlevTime = _RybalkaSettings._KlevEveryTheseHours * 60;
        _RybalkaSettings._KlevLength = UnityEngine.Random.Range(_RybalkaSettings._KlevLengthMin, _RybalkaSettings._KlevLengthMax) * 60;
    }

    void RybalkaUpdate ()
    {

        // управление
        if (_Rybalka)
        {
            // right mouse button
            if (!ControllSettings._Cursor)
            {
                if (Input.GetKey(KeyCode.Mouse1) && !_DostaetRibky)
                {
                    _Player._Animator.SetBool("Rybalka_Draznit", true);
                }
                else
                {
                    _Player._Animator.SetBool("Rybalka_Draznit", false);
                }

                // left mouse button
                if (Input.GetKeyDown(KeyCode.Mouse0) && !_DostaetRibky)
                {
                    // The coroutine sets _DostaetRibky on its first step, so further clicks are
                    // ignored until it finishes.
                    StartCoroutine(DostatRibky());
                }
            }


            // Поклевка
            if (!_RybalkaSettings._Kluet)
            {
                // Twitches are only scheduled while the bite period is open (_KlevTime below
                // zero).
                if (_RybalkaSettings._KlevTime < 0)
                {
                    // Время до клевка
                    _RybalkaSettings._TimeToKluet -= Time.deltaTime;

                    if (_RybalkaSettings._TimeToKluet < 0)
                    {
                        // Both timers are re-rolled even when a reel-in is running, so in that
                        // case the twitch is skipped and the next countdown starts anyway.
                        _RybalkaSettings._TimeToKluet = UnityEngine.Random.Range(_RybalkaSettings._TimeToKluet_MIN, _RybalkaSettings._TimeToKluet_MAX);
                        _RybalkaSettings._TimeKluetLength = UnityEngine.Random.Range(_RybalkaSettings._TimeKluetLength_MIN, _RybalkaSettings._TimeKluetLength_MAX);
                        if(!_DostaetRibky)
                        {
                            // Подёргивания
                            _RybalkaSettings._Kluet = true;
                            _RybalkaSettings._YdkaBlyat.Kluet();
                        }
                    }
                }
            }
            else
            {
                // Время клички
                _RybalkaSettings._TimeKluetLength -= Time.deltaTime;

                // A twitch that runs out during a reel-in is left to DostatRibky, which clears
                // _Kluet itself when it ends.
                if (_RybalkaSettings._TimeKluetLength < 0 && !_DostaetRibky)
                {

                    // Прекращение подёргиваний
                    _RybalkaSettings._Kluet = false;
                    _RybalkaSettings._YdkaBlyat.NeKluet();
                }

            }
        }
    }

    public void RybalkaOnOff()
    {
        // Fishing can only be started from the "Palatka" animator state. Stopping goes through
        // RybalkaOff and needs cor to be free.
        if (!_Rybalka && _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("Palatka"))
        {
            _Rybalka = true;
            _Player._Animator.SetBool("Rybalka", true);
            _RybalkaSettings._Kluet = false;
            // Called for its side effect; the bool it returns is ignored here, unlike the
            // WaitUntil uses in the other sequences.
            _Player.WaitHideHandItem();
        }
        else if (_Rybalka)
        {
            if (cor == null)
            {
                cor = StartCoroutine(RybalkaOff());
                _RybalkaSettings._Kluet = false;
            }
        }
    }
    /// <summary>
    /// _Rybalka stays true until the animator is back in "Palatka", so fishing input keeps being
    /// handled during the put-away animation.
    /// </summary>
    IEnumerator RybalkaOff()
    {
        _Action = true;
        _Player._Animator.SetBool("Rybalka", false);
        _RybalkaSettings._YdkaBlyat.Drop();
        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("Palatka"));
        _Rybalka = false;
        _Action = false;
        cor = null;
    }
    /// <summary>
    /// Reels in. The result depends only on whether the rod was twitching at the click. On success
    /// the fish is spawned hidden, revealed at 28% of the "Dostat" state, dropped at 38% and
    /// counted; otherwise the "NeDostat" animation plays. Both paths wait for "IdleRybalka" before
    /// freeing input.
    /// </summary>
    IEnumerator DostatRibky()
    {
        _DostaetRibky = true;
        _RybalkaSettings._YdkaBlyat.NeKluet();
        bool _rybka = false;
        // RibkaSpawn returns true in every case, so a click during a twitch always lands a fish
        // and a click outside one never does.
        if (_RybalkaSettings._Kluet) _rybka = RibkaSpawn();

        if (_rybka)
        {
            // Float value 2 together with the shared trigger selects the catch branch of the
            // animator; value 0 below selects the miss branch.
            _Player._Animator.SetFloat("Rybalka_DostatState", 2);
            _Player._Animator.SetTrigger("Rybalka_Dostat");
            _RybalkaSettings._YdkaBlyat.Dostat();
            yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("Dostat"));
            yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.28f);
            // Guards the reveal and the drop, since DropFish leaves _FishTemp null.
            if (_FishTemp != null)
            {
                _RybalkaSettings._YdkaBlyat.FishAnimOff();
                _FishTemp.SetActive(true);
                
                yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.38f);
                DropFish();
                _Player._SC.StatManager("stat_Fish", 1);
            }
            yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("IdleRybalka"));
        }
        else
        {
            _Player._Animator.SetFloat("Rybalka_DostatState", 0);
            _Player._Animator.SetTrigger("Rybalka_Dostat");
            _RybalkaSettings._YdkaBlyat.NeDostat();
            yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("NeDostat"));
            yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("IdleRybalka"));
        }
        _DostaetRibky = false;
        // Cleared on both paths, so a twitch that was running when the player clicked does not
        // carry over.
        _RybalkaSettings._Kluet = false;
    }
    public void GetYdochka()
    {
        _RybalkaSettings._YdkaBlyat.gameObject.SetActive(true);
        _RybalkaSettings._YdkaBlyat.Get();
    }
    public void DropYdochka()
    {
        _RybalkaSettings._YdkaBlyat.gameObject.SetActive(false);
    }
    public bool RibkaSpawn ()
    {
        // Instantiates the fish prefab under the left-hand item point, hidden and with a fixed
        // local pose, and switches the rod to its fish animation.
        int _shans = UnityEngine.Random.Range(0, 100);

        _FishTemp = Instantiate(_RybalkaSettings._Fish, _Player._PlayerIK._PointForItemL.transform);

        _FishTemp.transform.localRotation = Quaternion.Euler(90, 0, 0);
        _FishTemp.transform.localPosition = new Vector3(0, 0.00027f, 0);

        _FishTemp.SetActive(false);

        _RybalkaSettings._YdkaBlyat.FishAnimOn();

        return true;
    }
    public void DropFish ()
    {
        // Moves the fish under the tent's fish stack, makes it physical and pushes it forward and
        // to the right: the direction is forward times a random 1 to 1.4 plus right, scaled by
        // 100.
        _FishTemp.transform.SetParent(_Player._Palatka._FishStack.transform);
        _FishTemp.GetComponent<Rigidbody>().isKinematic = false;
        _FishTemp.GetComponent<Rigidbody>().AddForceAtPosition((transform.forward * UnityEngine.Random.Range(1f, 1.4f) + transform.right) * 100, transform.position);

        // If the inventory refuses the fish, the fish is destroyed and is not left lying in the
        // tent.
        bool _addToInventory = _Player._Inventory.AddToInventoryPalatka(_FishTemp, false);
        if (!_addToInventory) { UnityEngine.Object.Destroy(_FishTemp); }

        _FishTemp = null;
    }


    public void DownFlashlightCall()
    {
        // Ignored while any sequence holds _Action; otherwise it toggles between setting the
        // flashlight down and picking it up.
        if (!_Action)
        {
            if (!_Flashlight)
            {
                StartCoroutine(DownFlashlight());
            }
            else
            {
                StartCoroutine(GetFlashlight());
            }
        }
    }
    IEnumerator DownFlashlight()
    {
        _Action = true;
        // Waits until WaitHideHandItem reports true; it is polled every frame, so the hand is
        // emptied first.
        yield return new WaitUntil(() => _Player.WaitHideHandItem());

        InventoryItem ii = null;
        // Searches fast slots 0 and 1 for an item whose Device is "FlashLight"; if both hold one,
        // slot 1 wins because its check runs last.
        if (_Player._Inventory._FastUseSlots[0].transform.childCount > 0 &&
            _Player._Inventory._FastUseSlots[0].transform.GetChild(0).GetComponent<InventoryItem>().Device.CompareTo("FlashLight") == 0)
        {
            ii = _Player._Inventory._FastUseSlots[0].transform.GetChild(0).GetComponent<InventoryItem>();
        }
        if (_Player._Inventory._FastUseSlots[1].transform.childCount > 0 && 
            _Player._Inventory._FastUseSlots[1].transform.GetChild(0).GetComponent<InventoryItem>().Device.CompareTo("FlashLight") == 0)
        {
            ii = _Player._Inventory._FastUseSlots[1].transform.GetChild(0).GetComponent<InventoryItem>();
        }

        {
            GameObject fl = null;

            if (ii != null)
            {
                // The flashlight leaves the inventory into the left hand and is lit at once if the
                // battery still has charge; the animation then carries it to the tent.
                fl = _Player._Inventory.DropInventoryToParent(ii, _Player._PlayerIK._LeftHand.transform);

                fl.transform.localPosition = fl.GetComponent<ObjectItem>()._OffsetInHand;
                fl.transform.localRotation = Quaternion.Euler(fl.GetComponent<ObjectItem>()._RotationInHand);

                _FlashlightObj = fl.GetComponent<FlashLightItemLight>();
                if (_Player._ItemInHandController._Device_FlashLight._Battery._PowerLVL > 0)
                    _FlashlightObj._Light.SetActive(true);
            }

            if (!_Flashlight && ii != null)
            {
                _Player._Animator.SetFloat("Palatka_FlashlightState", 0);
                _Player._Animator.SetTrigger("Palatka_FlashlightAction");

                yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("DownFlashlight"));
                yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.5f);

                // At half of the "DownFlashlight" state the light is re-parented to the tent's
                // flashlight position, and _Flashlight is set only then.
                DownFlashlightEvent(fl);

                yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("Palatka"));
            }
        }

        _Action = false;
        // Runs after every pass, including one where no flashlight was found in the fast slots.
        if (!_FirstUseFL)
        {
            _Player._SC.AchievementManager("ACHIEVEMENT_9");
            _FirstUseFL = true;
        }
    }
    /// <summary>
    /// Leaves _Flashlight unchanged when no object was passed in.
    /// </summary>
    void DownFlashlightEvent(GameObject fl)
    {
        if (fl != null)
        {
            fl.transform.SetParent(_Player._Palatka._FlashlightPos);
            fl.transform.localPosition = Vector3.zero;
            fl.transform.localRotation = Quaternion.identity;

            _Flashlight = true;
        }
    }
    IEnumerator GetFlashlight()
    {
        _Action = true;
        yield return new WaitUntil(() => _Player.WaitHideHandItem());

        // Picks a free fast slot, preferring slot 1; without one nothing happens apart from the
        // wait for the hand.
        int freeslot = -1;
        if (_Player._Inventory._FastUseSlots[0].isFree) { freeslot = 0; }
        if (_Player._Inventory._FastUseSlots[1].isFree) { freeslot = 1; }

        if (freeslot > -1)
        {
            _Player._Animator.SetFloat("Palatka_FlashlightState", 2);
            _Player._Animator.SetTrigger("Palatka_FlashlightAction");

            yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("GetFlashlight"));
            yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f);

            // At 30% of "GetFlashlight" the placed flashlight moves into the left hand with its
            // in-hand pose.
            ObjectItem oi = _Player._Palatka._FlashlightPos.GetComponentInChildren<ObjectItem>();
            if (oi != null)
            {
                oi.transform.SetParent(_Player._PlayerIK._LeftHand.transform);
                oi.transform.localPosition = oi._OffsetInHand;
                oi.transform.localRotation = Quaternion.Euler(oi._RotationInHand);
            }

            // At 80% the flashlight goes back into a fast slot, its light is turned off, and the
            // placed-light state is cleared.
            yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.8f);

            GetFlashLightEvent(oi);

            // hide light
            _FlashlightObj._Light.SetActive(false);

            _FlashlightObj = null;
            _Flashlight = false;

            yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("Palatka"));
        }

        _Action = false;
        yield return null;
    }
    void GetFlashLightEvent(ObjectItem oi)
    {
        _Player._Inventory.AddToFastSlot(oi.gameObject);
    }

    void KitchenUpdate ()
    {
        
    }
    /// <summary>
    /// Only allowed from "IdleGorelka" with no sequence running. Of the "Gasbag" items found, the
    /// last one in enumeration order that still has gas above zero is used.
    /// </summary>
    public void CallGorelkaReload ()
    {
        if (cor == null)
        {
            if (_Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("IdleGorelka") && !_Action)
            {
                InventoryItem ii_gas = null;
                var foundItem = _Player._Inventory.FindInInventory("Gasbag");

                if (foundItem != null)
                {
                    foreach (InventoryItem item in foundItem)
                    {
                        if (item.LinkOnObject.GetComponent<Gasbag>()._Gas > 0)
                            ii_gas = item;
                    }

                    if (ii_gas != null)
                    {
                        cor = StartCoroutine(GorelkaReload(ii_gas));
                    }
                }
            }
        }
    }
    IEnumerator GorelkaReload (InventoryItem ii_gas)
    {
        _Action = true;

        // The burner's fire is put out first, and its world pose is saved so it can be put back
        // after the animation carries it.
        _Player._Palatka._Burner.FireOff();

        Vector3 pos = _Player._Palatka._Burner.transform.position;
        Quaternion rot = _Player._Palatka._Burner.transform.rotation;

        // reload burner
        {
            // Swaps the gas amounts: the burner takes the bag's gas and the bag keeps what was
            // left in the burner, so no gas is lost.
            float GasTemp = _Player._Palatka._Burner.Gas;
            _Player._Palatka._Burner.Gas = ii_gas.LinkOnObject.GetComponent<Gasbag>()._Gas;
            ii_gas.LinkOnObject.GetComponent<Gasbag>()._Gas = GasTemp;

            _Player._Animator.SetTrigger("Gorelka_Reload");
            yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("ToReload"));
        }

        // The same trigger "Gorelka_Reload" is fired three times, each one once the current state
        // is at least 99% or 93% through, to step the animator through its reload stages.
        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f);
        _Player._Animator.SetTrigger("Gorelka_Reload");

        _Player._Palatka._Burner.GetComponent<Animator>().SetTrigger("Reload");
        // During "Reload" the burner rides in the left-hand item point while its own Animator
        // plays "Reload".
        _Player._Palatka._Burner.transform.SetParent(_Player._PlayerIK._PointForItemL.transform);
        _Player._Palatka._Burner.transform.localPosition = Vector3.zero;
        _Player._Palatka._Burner.transform.localRotation = Quaternion.identity;

        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("Reload"));
        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.93f);

        // At 93% of "Reload" the burner's animator is reset to "Idle" and the burner goes back
        // under the tent at the saved world pose.
        _Player._Palatka._Burner.GetComponent<Animator>().Play("Idle");
        _Player._Palatka._Burner.transform.SetParent(_Player._Palatka.transform);
        _Player._Palatka._Burner.transform.position = pos;
        _Player._Palatka._Burner.transform.rotation = rot;

        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f);
        _Player._Animator.SetTrigger("Gorelka_Reload");

        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("IdleGorelka"));

        cor = null;
        _Action = false;

    }
    public void KitchenOn()
    {
        // The stove can only be set up from the "Palatka" state and while no other sequence holds
        // cor.
        if (_Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("Palatka") && cor == null)
        {
            cor = StartCoroutine(KitchenOnc());
        }
    }
    IEnumerator KitchenOnc()
    {
        _Action = true;
        // The hand item has to be put away before the "Gorelka" animator bool is raised.
        yield return new WaitUntil(() => _Player.WaitHideHandItem());
        // Gorelka OnOff
        _Player._Animator.SetBool("Gorelka", true);
        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("IdleGorelka"));
        _Gorelka = true;
        cor = null;
        _Action = false;
    }
    public void KitchenOff()
    {
        // Unlike KitchenOn, there is no animator-state check, only the cor guard.
        if (cor == null)
        {
            cor = StartCoroutine(KitchenOffc());
        }

    }
    IEnumerator KitchenOffc()
    {
        _Action = true;
        // Gorelka OnOff
        _Player._Animator.SetBool("Gorelka", false);
        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("Palatka"));
        _Gorelka = false;
        cor = null;
        _Action = false;
    }
    public void CallCleaningFish ()
    {
        // Cleaning needs the tent's knife. It runs only from "IdleGorelka" with no sequence
        // running and at least one fish in state 0.
        if (_Player._Palatka._Knife == null) return;

        if (cor == null)
        {
            if (_Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("IdleGorelka") && !_Action)
            {
                InventoryItem ii_fish = ForCleaningFindFish();
                if (ii_fish != null)
                {
                    cor = StartCoroutine(CleaningFish(ii_fish));
                }
            }
        }
    }
    /// <summary>
    /// Returns the first "Fish" item whose FishItem state is 0, or null when there is none.
    /// </summary>
    InventoryItem ForCleaningFindFish ()
    {
        InventoryItem ii_fish = null;
        var foundItem = _Player._Inventory.FindInInventory("Fish");

        if (foundItem != null)
        {
            foreach(InventoryItem item in foundItem)
            {
                if (item.LinkOnObject.GetComponent<FishItem>().GetState() == 0)
                {
                    ii_fish = item;
                    return ii_fish;
                }
            }
        }
        return ii_fish;
    }
    /// <summary>
    /// Takes the knife at 20% of "TakeKnife", then cleans one fish: at the start of "CleaningFish"
    /// the fish is taken into the right hand, at 40% SetShape and the sound run, and at 94% the
    /// fish returns to the inventory in state 1. It then keeps offering another cleaning while
    /// state-0 fish remain, and ends by putting the knife down at 80% of "DropKnife" and recounting
    /// the fish.
    /// </summary>
    IEnumerator CleaningFish(InventoryItem ii_fish)
    {
        _Action = true;
        _FishCleaning = true;

        _Player._Animator.SetTrigger("Gorelka_CleaningFish");
        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("TakeKnife"));
        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.2f);
        KnifeUp();
        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f);
        _Player._Animator.SetTrigger("Gorelka_CleaningFish");


        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("CleaningFish"));
        GameObject go_fish = CookingGetFish(ii_fish);
        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.4f);
        ii_fish.LinkOnObject.GetComponent<FishItem>().SetShape(100, 100);
        _Player._PAS._RightHandAS.PlayOneShot(_Player._PlayerSounds._CleanFish);
        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.94f);

        CookingSetNewFish(go_fish.GetComponent<ObjectItem>());

        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("CleaningFishIdle"));
        _Player.SetPSS(1);
        CleaningFishCount++;


        // Repeats while the player picks ChooseID 1; any other choice, or running out of state-0
        // fish, leads to the end trigger.
        bool cleanAgain = true;
        while (cleanAgain)
        {
            cleanAgain = false;

            // Choose is reset before the wait so that an earlier answer is not taken as the new
            // one.
            Choose = false;
            // Checked right after each cleaning, so it fires when the total reaches exactly 30.
            if (CleaningFishCount == 30)
            {
                // achievement Buhanka
                _Player._SC.AchievementManager("ACHIEVEMENT_13");
            }
            ii_fish = ForCleaningFindFish();
            if (ii_fish != null)
            {
                ChooseActive = true;
                yield return new WaitUntil(() => Choose == true);
                ChooseActive = false;

                if (ChooseID == 1)
                {
                    // ещё обработать
                    yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f);
                    _Player._Animator.SetTrigger("Gorelka_CleaningFish");

                    yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("CleaningFish"));
                    go_fish = CookingGetFish(ii_fish);
                    yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.4f);
                    ii_fish.LinkOnObject.GetComponent<FishItem>().SetShape(100, 100);
                    _Player._PAS._RightHandAS.PlayOneShot(_Player._PlayerSounds._CleanFish);
                    yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.94f);

                    CookingSetNewFish(go_fish.GetComponent<ObjectItem>());

                    yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("CleaningFishIdle"));
                    _Player.SetPSS(1);
                    CleaningFishCount++;
                    cleanAgain = true;
                }
            }
        }


        _Player._Animator.SetTrigger("Gorelka_CleaningFishEnd");

        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("DropKnife"));
        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.8);
        KnifeDown();

        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("IdleGorelka"));

        // Refreshes the per-state fish counters now that states have changed.
        UpdateFish();
        cor = null;
        _Action = false;
        _FishCleaning = false;
    }
    /// <summary>
    /// Moves the knife into the left-hand item point at a fixed local pose.
    /// </summary>
    void KnifeUp()
    {
        _Player._Palatka._Knife.transform.SetParent(_Player._PlayerIK._PointForItemL.transform);

        _Player._Palatka._Knife.transform.localPosition = new Vector3(0.00034f, 0.000218f, -0.000106f);
        _Player._Palatka._Knife.transform.localRotation =  Quaternion.Euler(-104.28f, -90, -77.065f);
    }
    /// <summary>
    /// Puts the knife back under the tent at the stored pose in _KnifePos.
    /// </summary>
    void KnifeDown ()
    {
        _Player._Palatka._Knife.transform.SetParent(_Player._Palatka.transform);
        _Player._Palatka._Knife.transform.localPosition = _Player._Palatka._KnifePos.pos;
        _Player._Palatka._Knife.transform.localRotation = _Player._Palatka._KnifePos.rot;
    }
    /// <summary>
    /// Takes the fish out of the inventory into the right-hand item point and makes its Rigidbody
    /// kinematic so it follows the hand.
    /// </summary>
    GameObject CookingGetFish (InventoryItem ii_fish)
    {
        GameObject go_fish = _Player._Inventory.DropInventoryToParent(ii_fish, _Player._PlayerIK._PointForItemR.transform);
        go_fish.GetComponent<Rigidbody>().isKinematic = true;
        go_fish.transform.localPosition = new Vector3(0, 0.000301f, 0);
        go_fish.transform.localRotation = Quaternion.Euler(56.836f, -3.923f, -169.244f);
        return go_fish;
    }
    /// <summary>
    /// Marks the fish as state 1 and returns it to the inventory with the flag true, the same call
    /// SetFishInInventory uses.
    /// </summary>
    void CookingSetNewFish (ObjectItem oi_fish)
    {
        oi_fish.GetComponent<FishItem>().SetState(1);
        _Player._Inventory.AddToInventoryPalatka(oi_fish.gameObject, true);
    }



    /// <summary>
    /// Frying prefers a fish in state 1 and falls back to state 0; null when neither exists.
    /// </summary>
    InventoryItem ForFryFindFish()
    {
        InventoryItem ii_fish = null;
        var foundItem = _Player._Inventory.FindInInventory("Fish");

        if (foundItem != null)
        {
            // сырая рыба
            foreach (InventoryItem item in foundItem)
            {
                if (item.LinkOnObject.GetComponent<FishItem>().GetState() == 1)
                {
                    ii_fish = item;
                    return ii_fish;
                }
            }
            // полусырая
            foreach (InventoryItem item in foundItem)
            {
                if (item.LinkOnObject.GetComponent<FishItem>().GetState() == 0)
                {
                    ii_fish = item;
                    return ii_fish;
                }
            }
        }

        return ii_fish;
    }
    public void CallFryFish()
    {
        if (cor == null)
        {
            if (_Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("IdleGorelka") && !_Action)
            {
                InventoryItem ii_fish = ForFryFindFish();
                // cor holds the frying, as it holds the other stove actions, so the stove cannot
                // be switched off until FryFish clears it.
                if (ii_fish != null)
                    cor = StartCoroutine(FryFish(ii_fish));
            }
        }
    }
    /// <summary>
    /// Picks up the sito at 30% of "GetSito". At 25% of "DownFish" the fish is taken from the
    /// inventory into the right hand, and at 65% it is laid on the sito. The coroutine then waits
    /// while FiringFish cooks it every frame, takes it back at 30% of "TakeFish", stores it at 70%,
    /// and puts the sito away at 30% of "DownSito".
    /// </summary>
    IEnumerator FryFish (InventoryItem ii_fish)
    {
        _Action = true;
        _FryFish = true;
        _Player._Animator.SetTrigger("Gorelka_Hell");

        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("GetSito"));
        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f);
        GetSito();

        // The fish object is cached here, because after DownFishInHand the inventory item is no
        // longer used to reach it.
        FishItem fi_fish = ii_fish.LinkOnObject.GetComponent<FishItem>();
        GameObject go_fish = ii_fish.LinkOnObject;

        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("DownFish"));
        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.25f);
        DownFishInHand(ii_fish);

        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.65f);
        DownFishOnSito(go_fish);

        // WaitUntil calls FiringFish once per frame, so cooking advances each frame until it
        // reports done.
        yield return new WaitUntil(() => FiringFish(fi_fish));
        _Player._Animator.SetTrigger("Gorelka_Hell");

        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("TakeFish"));
        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f);
        GetFishInHand(go_fish);

        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.7f);
        SetFishInInventory(go_fish);

        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("DownSito"));
        yield return new WaitUntil(() => _Player._Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f);

        DownSito();

        UpdateFish();
        _Action = false;
        _FryFish = false;
        cor = null;
    }
    void GetSito()
    {
        _Player._Palatka._Sito.transform.SetParent(_Player._PlayerIK._PointForItemL.transform);

        _Player._Palatka._Sito.transform.localPosition = new Vector3(0.001788f, 0.000186f, -0.000202f);
        _Player._Palatka._Sito.transform.localRotation = Quaternion.Euler(156.7f, 6.354996f, 2.252991f);
    }
    void DownSito()
    {
        _Player._Palatka._Sito.transform.SetParent(_Player._Palatka.transform);
        _Player._Palatka._Sito.transform.localPosition = _Player._Palatka._SitoPos.pos;
        _Player._Palatka._Sito.transform.localRotation = _Player._Palatka._SitoPos.rot;
    }
    /// <summary>
    /// Ends cooking when the burner has no gas or _Fire is below 1; if the fish's cooking weight is
    /// still under 50 at that moment it is marked as failed. Otherwise it adds 6 times _Fire per
    /// frame, for example 12 at _Fire 2, and returns what CookingAdd returns.
    /// </summary>
    bool FiringFish (FishItem fi)
    {
        if (_Player._Palatka._Burner.Gas <= 0 || _Player._Palatka._Burner._Fire < 1)
        {
            if (fi.GetCookingWeight() < 50f) BurnerFailed = true;
            return true;
        }

        return fi.CookingAdd(6 * _Player._Palatka._Burner._Fire);
    }
    void DownFishInHand (InventoryItem ii_fish)
    {
        // Same right-hand pose as CookingGetFish, so the fish looks the same whether it is being
        // cleaned or fried.
        GameObject go_fish = _Player._Inventory.DropInventoryToParent(ii_fish, _Player._PlayerIK._PointForItemR.transform);
        go_fish.GetComponent<Rigidbody>().isKinematic = true;
        go_fish.transform.localPosition = new Vector3(0, 0.000301f, 0);
        go_fish.transform.localRotation = Quaternion.Euler(56.836f, -3.923f, -169.244f);
    }
    void GetFishInHand (GameObject go)
    {
        go.transform.SetParent(_Player._PlayerIK._PointForItemR.transform);
        go.transform.localPosition = new Vector3(0, 0.000301f, 0);
        go.transform.localRotation = Quaternion.Euler(56.836f, -3.923f, -169.244f);
    }
    void DownFishOnSito (GameObject go_fish)
    {
        go_fish.transform.SetParent(_Player._Palatka._Sito.transform);
        go_fish.transform.localPosition = new Vector3(0.189f, 0.014f, -0.002f);
        go_fish.transform.localRotation = Quaternion.Euler(-89.73f, -167f, -0.013f);
    }
    /// <summary>
    /// After a successful fry, state 0 becomes 2 and state 1 becomes 3; any other state, or a
    /// failed burner, leaves the state as it is. The fish returns to the inventory either way.
    /// </summary>
    void SetFishInInventory(GameObject go_fish)
    {
        if (!BurnerFailed)
        {
            switch (go_fish.GetComponent<FishItem>().GetState())
            {
                case 0:
                    go_fish.GetComponent<FishItem>().SetState(2);
                    break;
                case 1:
                    go_fish.GetComponent<FishItem>().SetState(3);
                    break;
            }
        }
        BurnerFailed = false;
        _Player._Inventory.AddToInventoryPalatka(go_fish, true);
    }


    /// <summary>
    /// Counts every "Fish" inventory item by its FishItem state; states other than 0 to 3 are not
    /// counted, and with no fish found all four counters stay at zero.
    /// </summary>
    public void UpdateFish ()
    {
        _FishFinded = 0;
        _FishFinded_P = 0;
        _FishFinded_F = 0;
        _FishFinded_FP = 0;
        var foundItem = _Player._Inventory.FindInInventory("Fish");

        if (foundItem != null)
        {
            foreach (InventoryItem item in foundItem)
            {
                switch (item.LinkOnObject.GetComponent<FishItem>().GetState())
                {
                    case 0:
                        _FishFinded++;
                        break;
                    case 1:
                        _FishFinded_P++;
                        break;
                    case 2:
                        _FishFinded_F++;
                        break;
                    case 3:
                        _FishFinded_FP++;
                        break;
                }
            }
        }
    }

}
