/*
 * Drives the two quick-slot devices the player holds. Each frame it syncs Device1 and Device2 with
 * the contents of _IM._FastUseSlots, turns quick-slot key presses into a toggle of SelectedDevice,
 * and blends animator layers 2 and 3 toward a hand weight. On a key press SelectedDevice is
 * cleared at once, so the same Update hides the current device; the SwitchDevice coroutine assigns
 * the new value only after both devices report fully hidden, and the switching flag blocks further
 * presses meanwhile. The selected device is shown every frame, the other is hidden, and the HUD
 * reload prompt follows its ammo or battery state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemInHandController : MonoBehaviour
{
    /// <summary>
    /// Target hand weight for this frame: 0 with nothing selected, 0.6 while the SitMove animator
    /// bool is set, 0.2 while running, and 1 otherwise; during a reload it keeps its last value.
    /// </summary>
    public float _HandLayerWeight;
    /// <summary>
    /// Target weights fed to animator layer 2 (FlashLight) and layer 3 (Pistol); they are only
    /// assigned while a device is selected.
    /// </summary>
    public float _HandLayerWeightL;
    public float _HandLayerWeightR;

    /// <summary>
    /// Device name currently in hand, compared against "FlashLight" and "Pistol"; an empty string
    /// means the hands are free.
    /// </summary>
    public string SelectedDevice = string.Empty;
    /// <summary>
    /// Cached Device strings of fast slots 0 and 1; they are refreshed on a key press and cleared
    /// when the slot empties.
    /// </summary>
    private string Device1 = string.Empty;
    private string Device2 = string.Empty;
    private InventoryMain _IM;
    private Player _Player;
    public GameObject _PistolPrefab;
    public GameObject _FlashlightPrefab;

    private bool switching;
    /// <summary>
    /// Update calls Show or Hide on both devices every frame, so both must be assigned; Start
    /// spawns the pistol if it is missing, but not the flashlight.
    /// </summary>
    public FlashLight _Device_FlashLight;
    public Pistol _Device_Pistol;

    void Start()
    {
        _Player = GetComponent<Player>();
        _IM = _Player._Inventory;
        SpawnItemsInPlayer();
    }

    void Update()
    {
        // If the item left a slot, its cached name is dropped, and if that item was in hand, the
        // hand is emptied too.
        if (_IM._FastUseSlots[0].transform.childCount == 0) { if (SelectedDevice == Device1) { SelectedDevice = string.Empty; } Device1 = string.Empty; }
        if (_IM._FastUseSlots[1].transform.childCount == 0) { if (SelectedDevice == Device2) { SelectedDevice = string.Empty; } Device2 = string.Empty; }

        // Presses are ignored while reloading, while a switch is pending, or during the
        // _PlayerPalatka action; inside Palatka, only the "Palatka" state on layer 0 accepts them.
        if (Input.GetKeyDown(ControllSettings._FastItem1) && !_Player.reloaditem && !switching && !_Player._PlayerPalatka._Action)
        {
            if (_Player._InPalatka) { if (!_Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("Palatka")) { return; } }
            if (_IM._FastUseSlots[0].transform.childCount > 0) { Device1 = _IM._FastUseSlots[0].transform.GetChild(0).GetComponent<InventoryItem>().Device; _HandLayerWeight = 1; } else { Device1 = string.Empty; }

            // Works as a toggle: pressing the slot of a different device switches to it, and
            // pressing the slot already in hand switches to empty. SelectedDevice is emptied first
            // so that the code below hides the current device while the coroutine waits.
            if (SelectedDevice != Device1) { SelectedDevice = string.Empty; if (!switching) { switching = true; StartCoroutine(SwitchDevice(Device1)); } }
            else { SelectedDevice = string.Empty; if (!switching) { switching = true; StartCoroutine(SwitchDevice(string.Empty)); } }
        }
        if (Input.GetKeyDown(ControllSettings._FastItem2) && !_Player.reloaditem && !switching && !_Player._PlayerPalatka._Action)
        {
            if (_Player._InPalatka) { if (!_Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("Palatka")) { return; } }
            if (_IM._FastUseSlots[1].transform.childCount > 0) { Device2 = _IM._FastUseSlots[1].transform.GetChild(0).GetComponent<InventoryItem>().Device; _HandLayerWeight = 1; } else { Device2 = string.Empty; }

            if (SelectedDevice != Device2) { SelectedDevice = string.Empty; if (!switching) { switching = true; StartCoroutine(SwitchDevice(Device2)); } }
            else { SelectedDevice = string.Empty; if (!switching) { switching = true; StartCoroutine(SwitchDevice(string.Empty)); } }
        }

        // Order matters here: SitMove is checked before run, so crouch-moving while running gives
        // 0.6, not 0.2.
        if (SelectedDevice == string.Empty) { _HandLayerWeight = 0; }
        else
        if (_Player._MoveController.run || _Player._Animator.GetBool("SitMove"))
        {
            if (_Player._Animator.GetBool("SitMove")) { _HandLayerWeight = 0.6f; }
            else
            {
                _HandLayerWeight = 0.2f;
            }
        }
        else
        if (!_Player.reloaditem) { _HandLayerWeight = 1; }

        // The arm side changes only once the other device is no longer shown, so during a switch
        // the old arm keeps its weight until the old device is put away.
        if (SelectedDevice == "FlashLight" && !_Device_Pistol._Show) { _HandLayerWeightL = _HandLayerWeight; _HandLayerWeightR = 0; }
        if (SelectedDevice == "Pistol" && !_Device_FlashLight._Show) { _HandLayerWeightL = 0; _HandLayerWeightR = _HandLayerWeight; }


        // MoveTowards at 10 per second, so a full change from 0 to 1 takes 0.1 s instead of
        // snapping.
        _Player._Animator.SetLayerWeight(2, Mathf.MoveTowards(_Player._Animator.GetLayerWeight(2), _HandLayerWeightL, Time.deltaTime * 10));
        _Player._Animator.SetLayerWeight(3, Mathf.MoveTowards(_Player._Animator.GetLayerWeight(3), _HandLayerWeightR, Time.deltaTime * 10));

        // Without a battery the prompt is left as it is; with one, a charge at or below 0 shows
        // the prompt.
        if (SelectedDevice.CompareTo("FlashLight") == 0)
        {
            if (_Device_FlashLight._Battery != null)
            {
                if (_Device_FlashLight._Battery._PowerLVL <= 0) { OnReloadText(); }
                else { OffReloadText(); }
            }

            _Device_FlashLight.Show();
            // The reload key is read only while ControllSettings._Cursor is false.
            if (!ControllSettings._Cursor) { if (Input.GetKeyDown(ControllSettings._ItemReload)) { _Device_FlashLight.ClickReload(); } }
        }
        else { _Device_FlashLight.Hide(); }

        if (SelectedDevice.CompareTo("Pistol") == 0)
        {
            if (!_Device_Pistol.GetLoaded()) { OnReloadText(); }
            else { OffReloadText(); }

            _Device_Pistol.Show();
            if (!ControllSettings._Cursor) { if (Input.GetKeyDown(ControllSettings._ItemReload)) { _Device_Pistol.Reload(); } }
        }
        else { _Device_Pistol.Hide(); }

        // With nothing in hand, the prompt is turned off.
        if (SelectedDevice.CompareTo(string.Empty) == 0) { OffReloadText(); }
    }

    private void OnReloadText()
    {
        // The text is built only when the prompt is switched on, so the localized label and key
        // name are composed once per appearance, not every frame.
        if (!_Player._HUD._ReloadText.gameObject.activeSelf) 
        {
            _Player._HUD._ReloadText.text = loc_settext.GetText("ItemReload") + ": " + ControllSettings._ItemReload.ToString(); 
            _Player._HUD._ReloadText.gameObject.SetActive(true);
        }
    }
    private void OffReloadText() { if (_Player._HUD._ReloadText.gameObject.activeSelf) { _Player._HUD._ReloadText.gameObject.SetActive(false); } }

    /// <summary>
    /// Waits until neither device is shown or mid-show, then commits the new selection and reopens
    /// input; passing an empty string leaves the hands empty.
    /// </summary>
    IEnumerator SwitchDevice(string device)
    {
        yield return new WaitUntil(() => !_Device_FlashLight._Show && !_Device_FlashLight.showing);
        yield return new WaitUntil(() => !_Device_Pistol._Show && !_Device_Pistol.showing);

        SelectedDevice = device;
        switching = false;
    }

    private void SpawnItemsInPlayer() 
    {
        // The pistol is spawned only when it is not assigned, parented to the right-hand IK bone
        // with the pose stored on its Pistol component.
        if (_Device_Pistol == null)
        {
            GameObject go = Instantiate(_PistolPrefab);
            _Device_Pistol = go.GetComponent<Pistol>();
            go.transform.SetParent(_Player._PlayerIK._RightHand.transform);
            go.transform.localPosition = _Device_Pistol.SpawnPos;
            go.transform.localRotation = Quaternion.Euler(_Device_Pistol.SpawnRot);
        }
    }
}
