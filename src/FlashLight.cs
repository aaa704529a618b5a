/*
 * Drives the player's hand-held flashlight. Show and Hide run coroutines that set player animator
 * bools and wait on layer 2 states. While the light is on, Update drains the battery and sets
 * intensity from the charge left, and ClickReload starts a battery swap. The swap reparents the
 * flashlight, ejects the old battery as a physics object, moves a replacement from the inventory
 * to _SpawnPoint and restores the hand pose. Player.reloaditem blocks a second reload and any hide
 * while a swap is running.
 */
using UnityEngine;
using System.Collections;
using System;

public class FlashLight : MonoBehaviour {
    public Animator _Animator;
    public Animator _PlayerAnimator;
    public FlashLightBattery _Battery;
    bool _LightOn = false;
    public Light _Light;
    public GameObject _Base;
    public GameObject _Base_bat;
    Material _Mat;
    ItemInHandController _IHC;
    Player _Player;
    public bool _Show = false;

    public void s_reload()
    {
        _Player._PAS._LeftHandAS.PlayOneShot(S_Reload);
    }

    // Use this for initialization
    void Start ()
    {
        // Second material of the base mesh; Update sets its emission to white or black to match
        // the light.
        _Mat = _Base.GetComponent<SkinnedMeshRenderer>().materials[1];
        // ItemInHandController and Player are looked up on the root of the player animator's
        // hierarchy.
        _IHC = _PlayerAnimator.transform.root.GetComponent<ItemInHandController>();
        _Player = _IHC.GetComponent<Player>();

        _Base.SetActive(false);
        _Base_bat.SetActive(false);
        _Light.enabled = false;
    }

    public bool showing = false;
    public bool hiding = false;

    public void Show()
    {
        if (!_Show && !showing)
        {
            showing = true;
            StartCoroutine(ShowC());
        }
    }

    IEnumerator ShowC()
    {
        _PlayerAnimator.SetBool("GetLight", true);
        _PlayerAnimator.SetBool("HideLight", false);
        yield return new WaitForSeconds(0.2f);
        _Base.SetActive(true);
        // The flashlight counts as shown only after layer 2 reaches IdleLight or IdleLightP; until
        // then showing stays true and Show is ignored.
        yield return new WaitUntil(() => _PlayerAnimator.GetCurrentAnimatorStateInfo(2).IsName("IdleLight") || _PlayerAnimator.GetCurrentAnimatorStateInfo(2).IsName("IdleLightP"));
        _LightOn = true;
        _Show = true;
        showing = false;
        _Player._PlayerIK.flashlightIK = true;
    }

    public void Hide()
    {
        // Hide is refused while a reload runs or before Show has finished.
        if (!hiding && !_Player.reloaditem && _Show)
        {
            hiding = true;
            StartCoroutine(HideC());
        }
    }

    IEnumerator HideC()
    {
        // IK and the light go off at once, but _Show clears only after layer 2 reaches ItemNull,
        // so Show stays blocked until then.
        _Player._PlayerIK.flashlightIK = false;
        _LightOn = false;
        _PlayerAnimator.SetBool("GetLight", false);
        _PlayerAnimator.SetBool("HideLight", true);
        yield return new WaitForSeconds(0.5f);
        _Base.SetActive(false);
        yield return new WaitUntil(() => _PlayerAnimator.GetCurrentAnimatorStateInfo(2).IsName("ItemNull"));
        hiding = false;
        _Show = false;
    }

    float intens = 2f;
    bool _FirstUse = false;

    // Update is called once per frame
    void Update ()
    {
        // _FirstUse limits the achievement call to the first frame the light is on for this
        // component.
        if (_LightOn)
        {
            if (_FirstUse == false)
            {
                _Player._SC.AchievementManager("ACHIEVEMENT_9");
                _FirstUse = true;
            }
            if (_Battery != null)
            {
                if (_Battery._PowerLVL <= 0)
                {
                    // An empty battery turns _LightOn off, so the next frame disables the light
                    // and sets the emission to black.
                    _LightOn = false;
                }
                else
                {
                    // Charge drains one unit per second of light, so 100 lasts about 100 seconds.
                    // Above 20 the intensity is intens (2). From 20 down to just above 2 it is
                    // charge/20, so 10 gives 0.5. At 2 or below it flickers randomly between 0 and
                    // 0.3.
                    _Battery._PowerLVL -= Time.deltaTime;
                    _Light.enabled = true;
                    _Mat.SetColor("_EmissionColor", Color.white);
                    if (_Battery._PowerLVL > 20)
                    {
                        _Light.intensity = intens;
                    }
                    else if (_Battery._PowerLVL > 2)
                    {
                        _Light.intensity = Mathf.Clamp(_Battery._PowerLVL / 20, 0, intens);
                    }
                    else
                    {
                        _Light.intensity = UnityEngine.Random.Range(0, 0.3f);
                    }
                }
            }
        }
        else
        {
            _Light.enabled = false;
            _Mat.SetColor("_EmissionColor", Color.black);
        }
        // Layer 4 gets full weight only while layer 2 is in Pizdec and no hide is running.
        if (_PlayerAnimator.GetCurrentAnimatorStateInfo(2).IsName("Pizdec") && !hiding)
        {
            _PlayerAnimator.SetLayerWeight(4, 1);
        }
        else
        {
            _PlayerAnimator.SetLayerWeight(4, 0);
        }
    }
    public Transform _SpawnPoint;
    public AudioClip S_Reload;
    public Transform _FlashlightPointInHand;

    Vector3 _TempPos;
    Quaternion _TempRot;
    Transform _TempParent;

    public void ClickReload()
    {
        // A reload needs layer 2 outside Pizdec, a battery in the inventory hub, no reload already
        // running, and layer 0 in Idle, CrouchIdle or Palatka.
        if (_PlayerAnimator.GetCurrentAnimatorStateInfo(2).IsName("Pizdec"))
        {
            return;
        }
        if (FindBattery() && _IHC.GetComponent<Player>().reloaditem == false)
        {
            if (_PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle") ||
                _PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("CrouchIdle") ||
                _PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Palatka"))
            {
                _Player.reloaditem = true;
                StartCoroutine(ReloadItem());
            }
        }
    }

    IEnumerator ReloadItem()
    {
        yield return new WaitForEndOfFrame();
        string pose = string.Empty;
        string action = string.Empty;
        string endPose = string.Empty;
        // The pose, action and return state come from the current layer 0 state; for example,
        // CrouchIdle gives FlashLightReloadSitIdle, ActionSit and a return to CrouchIdle.
        if (_PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            pose = "ReloadFlashIdle";
            action = "Action";
            endPose = "Idle";
        }

        if (_PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("CrouchIdle"))
        {
            pose = "FlashLightReloadSitIdle";
            action = "ActionSit";
            endPose = "CrouchIdle";
        }


        if (_PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Palatka"))
        {
            pose = "FlashLightReloadPalatkaIdle";
            action = "ActionP";
            endPose = "Palatka";
        }


        // The local placement and parent are saved so the flashlight can go back to its hand
        // position afterwards.
        _TempPos = transform.localPosition;
        _TempRot = transform.localRotation;
        _TempParent = transform.parent;
        _Base_bat.SetActive(false);
        _Player._PlayerIK.flashlightIK = false;
        // The reload trigger fires only after IK is released and the left hand IK weight drops
        // below 0.1.
        yield return new WaitUntil(() => _Animator.GetIKRotationWeight(AvatarIKGoal.LeftHand) < 0.1f);
        _PlayerAnimator.SetTrigger("ItemInHandReload");
        yield return new WaitUntil(() => _PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName(pose));
        _IHC._HandLayerWeight = 0;
        _PlayerAnimator.SetLayerWeight(2, 0);
        transform.SetParent(transform.root.GetComponent<Player>()._Animator.transform);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(0,0,0);
        _Battery.GetComponent<MeshRenderer>().enabled = true;
        _PlayerAnimator.SetTrigger("ItemInHandReload");
        _Animator.Play(action, 0);
        s_reload();
        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).IsName(action));
        // Progress points in the action clip: at 0.4 the old battery slides back 0.14 units, at
        // 0.45 it is detached with physics on and a backward impulse, at 0.55 the spare battery
        // mesh appears, and past 0.99 the flashlight returns to its saved place.
        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.4f);
        if (_Battery != null)
        {
            _Battery.transform.position -= _Battery.transform.forward * 0.14f;
        }
        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.45f);
        if (_Battery != null)
        {
            _Battery.gameObject.transform.SetParent(null);
            _Battery.GetComponent<Rigidbody>().isKinematic = false;
            _Battery.GetComponent<BoxCollider>().enabled = true;
            _Battery.GetComponent<Rigidbody>().AddForce(-_Battery.transform.forward, ForceMode.Impulse);
            _Battery = null;
        }
        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.55f);
        _Base_bat.SetActive(true);
        yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f);
        _Animator.Play("Null");
        transform.SetParent(_TempParent);
        transform.localPosition = _TempPos;
        transform.localRotation = _TempRot;
        _Base_bat.SetActive(false);
        // The replacement is taken from the inventory, made kinematic with its collider off,
        // placed at _SpawnPoint and hidden.
        _Battery = GetBattery();
        _Battery.GetComponent<Rigidbody>().isKinematic = true;
        _Battery.GetComponent<BoxCollider>().enabled = false;
        _Battery.gameObject.transform.SetParent(_SpawnPoint);
        _Battery.transform.rotation = _SpawnPoint.rotation;
        _Battery.transform.position = _SpawnPoint.position;
        _Battery.GetComponent<MeshRenderer>().enabled = false;
        // Hand layer weights return once layer 0 is back in the reload pose; the end trigger then
        // waits for endPose before restoring the light, reloaditem and IK.
        yield return new WaitUntil(() => _PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName(pose));
        _IHC._HandLayerWeight = 1;
        _PlayerAnimator.SetLayerWeight(2, 1);
        _PlayerAnimator.SetTrigger("ItemInHandReloadEnd");
        yield return new WaitUntil(() => _PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName(endPose));
        _LightOn = true;
        _IHC.GetComponent<Player>().reloaditem = false;
        _Player._PlayerIK.flashlightIK = true;
    }

    bool FindBattery()
    {
        // Checks only the children of the inventory hub, while GetBattery searches the player
        // slots by Device value.
        InventoryMain IM = FindObjectOfType<InventoryMain>();

        for (int i = 0; i < IM._InventoryHubPlayer.transform.childCount; i++)
        {
            if (IM._InventoryHubPlayer.transform.GetChild(i).GetComponent<FlashLightBattery>())
            {
                return true;
            }
        }
        return false;
    }

    FlashLightBattery GetBattery()
    {
        // Searches left slots before right ones and moves the first top item whose Device is fl
        // under _SpawnPoint; returns null if nothing matches.
        InventoryMain IM = FindObjectOfType<InventoryMain>();

        for (int i = 0; i < IM._PlayerSlotsL.Count; i++)
        {
            if (IM._PlayerSlotsL[i].transform.childCount > 0)
            {
                if (IM._PlayerSlotsL[i].transform.GetChild(0).GetComponent<InventoryItem>().Device == "fl")
                {
                    return IM.DropInventoryToParent(IM._PlayerSlotsL[i].transform.GetChild(0).GetComponent<InventoryItem>(), _SpawnPoint).GetComponent<FlashLightBattery>();
                }
            }
        }


        for (int i = 0; i < IM._PlayerSlotsR.Count; i++)
        {
            if (IM._PlayerSlotsR[i].transform.childCount > 0)
            {
                if (IM._PlayerSlotsR[i].transform.GetChild(0).GetComponent<InventoryItem>().Device == "fl")
                {
                    return IM.DropInventoryToParent(IM._PlayerSlotsR[i].transform.GetChild(0).GetComponent<InventoryItem>(), _SpawnPoint).GetComponent<FlashLightBattery>();
                }
            }
        }

        return null;
    }
}
