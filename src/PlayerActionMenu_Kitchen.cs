/*
 * Runs the kitchen action panel, with a _MenuGorelka submenu and a cooking submenu that open from
 * the main ring of buttons. Show and Hide only set _IsOpen. Update reads that flag each frame,
 * together with the player's getitem and reloaditem flags and the state of _PlayerPalatka. It uses
 * them to enable buttons, tilt the background after the mouse, and ease each button from the
 * anchor out to the slot recorded in Start. The fish-cleaning and frying flags on _PlayerPalatka
 * decide whether the cooking submenu is forced open and which of its buttons show and respond.
 * Button clicks forward to the player, _PlayerPalatka or the _Burner.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerActionMenu_Kitchen : MonoBehaviour
{

    public Image _BG;

    public Button _InventoryButton;
    Vector2 _InventoryButtonOriginalPos;
    RectTransform _InventoryButtonRT;

    public Button _GorelkaButton;
    Vector2 _GorelkaButtonOriginalPos;
    RectTransform _GorelkaButtonRT;

    public Button _CookingButton;
    Vector2 _CookingButtonOriginalPos;
    RectTransform _CookingButtonRT;

    public Button _ExitButton;
    Vector2 _ExitButtonOriginalPos;
    RectTransform _ExitButtonRT;

    public Image _MenuGorelka;
    public Image _MenuCooking;

    public bool _IsOpen;

    Player _Player;

    public Button _GorelkaPlus;
    Vector2 _GorelkaPlusOriginalPos;
    RectTransform _GorelkaPlusRT;

    public Button _GorelkaMinus;
    Vector2 _GorelkaMinusOriginalPos;
    RectTransform _GorelkaMinusRT;

    public Button _GorelkaReload;
    Vector2 _GorelkaReloadOriginalPos;
    RectTransform _GorelkaReloadRT;

    public Button _FishCleaning;
    Vector2 _FishCleaningOriginalPos;
    RectTransform _FishCleaningRT;
    public Button _FishCleaningBack;
    Vector2 _FishCleaningBackOriginalPos;
    RectTransform _FishCleaningBackRT;
    public Button _FryFish;
    Vector2 _FryFishOriginalPos;
    RectTransform _FryFishRT;
    /// <summary>
    /// Latch that makes UpdateFish run once each time the cooking submenu becomes visible; it is
    /// cleared when that submenu or the whole panel is hidden.
    /// </summary>
    bool _updatefish;


    void Start()
    {
        _Player = FindObjectOfType<Player>();

        //Inventory
        _InventoryButton.onClick.AddListener(() =>
        {
            ClickInventory();
        });

        // Clicks on pixels with alpha below 0.1 are ignored, so only the drawn shape reacts; every
        // button below gets the same threshold.
        _InventoryButton.image.alphaHitTestMinimumThreshold = 0.1f;
        _InventoryButtonRT = _InventoryButton.GetComponent<RectTransform>();
        // Each button's slot is read before it is zeroed, so every button starts collapsed at the
        // anchor and Update later eases it out to this value.
        _InventoryButtonOriginalPos = _InventoryButtonRT.anchoredPosition;
        _InventoryButtonRT.anchoredPosition = Vector2.zero;

        _GorelkaButton.onClick.AddListener(() =>
        {
            ClickMenuGorelka();
        });

        _GorelkaButton.image.alphaHitTestMinimumThreshold = 0.1f;
        _GorelkaButtonRT = _GorelkaButton.GetComponent<RectTransform>();
        _GorelkaButtonOriginalPos = _GorelkaButtonRT.anchoredPosition;
        _GorelkaButtonRT.anchoredPosition = Vector2.zero;

        _ExitButton.onClick.AddListener(() =>
        {
            ClickKitchenExit();
        });

        _ExitButton.image.alphaHitTestMinimumThreshold = 0.1f;
        _ExitButtonRT = _ExitButton.GetComponent<RectTransform>();
        _ExitButtonOriginalPos = _ExitButtonRT.anchoredPosition;
        _ExitButtonRT.anchoredPosition = Vector2.zero;

        // The _MenuGorelka submenu starts hidden; only ClickMenuGorelka toggles it open, and
        // closing the panel hides it again.
        _MenuGorelka.gameObject.SetActive(false);

        _GorelkaPlus.onClick.AddListener(() =>
        {
            ClickGorelkaPlus();
        });

        _GorelkaPlus.image.alphaHitTestMinimumThreshold = 0.1f;
        _GorelkaPlusRT = _GorelkaPlus.GetComponent<RectTransform>();
        _GorelkaPlusOriginalPos = _GorelkaPlusRT.anchoredPosition;
        _GorelkaPlusRT.anchoredPosition = Vector2.zero;

        _GorelkaMinus.onClick.AddListener(() =>
        {
            ClickGorelkaMinus();
        });

        _GorelkaMinus.image.alphaHitTestMinimumThreshold = 0.1f;
        _GorelkaMinusRT = _GorelkaMinus.GetComponent<RectTransform>();
        _GorelkaMinusOriginalPos = _GorelkaMinusRT.anchoredPosition;
        _GorelkaMinusRT.anchoredPosition = Vector2.zero;

        _GorelkaReload.onClick.AddListener(() =>
        {
            ClickGorelkaReload();
        });

        _GorelkaReload.image.alphaHitTestMinimumThreshold = 0.1f;
        _GorelkaReloadRT = _GorelkaReload.GetComponent<RectTransform>();
        _GorelkaReloadOriginalPos = _GorelkaReloadRT.anchoredPosition;
        _GorelkaReloadRT.anchoredPosition = Vector2.zero;

        _CookingButton.onClick.AddListener(() =>
        {
            ClickMenuCooking();
        });

        _CookingButton.image.alphaHitTestMinimumThreshold = 0.1f;
        _CookingButtonRT = _CookingButton.GetComponent<RectTransform>();
        _CookingButtonOriginalPos = _CookingButtonRT.anchoredPosition;
        _CookingButtonRT.anchoredPosition = Vector2.zero;

        _FishCleaning.onClick.AddListener(() =>
        {
            ClickCleaningFish();
        });

        _FishCleaning.image.alphaHitTestMinimumThreshold = 0.1f;
        _FishCleaningRT = _FishCleaning.GetComponent<RectTransform>();
        _FishCleaningOriginalPos = _FishCleaningRT.anchoredPosition;
        _FishCleaningRT.anchoredPosition = Vector2.zero;

        _FishCleaningBack.onClick.AddListener(() =>
        {
            ClickCleaningFishBack();
        });

        _FishCleaningBack.image.alphaHitTestMinimumThreshold = 0.1f;
        _FishCleaningBackRT = _FishCleaningBack.GetComponent<RectTransform>();
        _FishCleaningBackOriginalPos = _FishCleaningBackRT.anchoredPosition;
        _FishCleaningBackRT.anchoredPosition = Vector2.zero;
        // The back button stays hidden until _FishCleaning is set, at which point Update shows it
        // beside the cleaning button.
        _FishCleaningBack.gameObject.SetActive(false);

        _FryFish.onClick.AddListener(() =>
        {
            ClickFryFish();
        });

        _FryFish.image.alphaHitTestMinimumThreshold = 0.1f;
        _FryFishRT = _FryFish.GetComponent<RectTransform>();
        _FryFishOriginalPos = _FryFishRT.anchoredPosition;
        _FryFishRT.anchoredPosition = Vector2.zero;

        // The cooking submenu starts hidden; it opens through ClickMenuCooking or is forced open
        // in Update while _FishCleaning or _FryFish is set.
        _MenuCooking.gameObject.SetActive(false);
    }

    public void Show()
    {
        _IsOpen = true;
    }

    public void Hide()
    {
        _IsOpen = false;
    }

    void Update()
    {
        // The panel counts as closed while getitem or reloaditem is set, even if Show was called,
        // so it collapses for those frames.
        if (_IsOpen && !_Player.getitem && !_Player.reloaditem)
        {
            // The _MenuGorelka, cooking and exit buttons are disabled while _PlayerPalatka reports
            // an _Action; the inventory button's interactable state is never set here.
            _GorelkaButton.interactable = !_Player._PlayerPalatka._Action;

            // Raising the flame additionally needs Gas above 0 in the _Burner; lowering and
            // reloading have no such check.
            _GorelkaPlus.interactable = !_Player._PlayerPalatka._Action && _Player._Palatka._Burner.Gas > 0;
            _GorelkaMinus.interactable = !_Player._PlayerPalatka._Action;
            _GorelkaReload.interactable = !_Player._PlayerPalatka._Action;
            _CookingButton.interactable = !_Player._PlayerPalatka._Action;
            _ExitButton.interactable = !_Player._PlayerPalatka._Action;

            // Mouse offset from screen centre as a fraction of screen size, roughly -0.5 to 0.5,
            // so scaling by 50 tilts up to about 25 degrees. Example: with a height of 1080 and
            // mouse y at 810, (810 - 540) / 1080 = 0.25, giving a 12.5 degree tilt about x; yaw
            // uses the negated horizontal offset.
            float xrot = (Input.mousePosition.y - Screen.height / 2) / Screen.height;
            float yrot = (Input.mousePosition.x - Screen.width / 2) / Screen.width;
            _BG.transform.rotation = Quaternion.Euler(xrot * 50f, -yrot * 50f, 0);

            if (!_BG.gameObject.activeSelf)
            {
                _BG.gameObject.SetActive(true);
            }

            // Lerp with t = deltaTime * 10 closes a fixed share of the remaining gap each frame.
            // At 60 fps t is about 0.17, so a button covers about a sixth of the distance per
            // frame and eases in. Once frames last 0.1 s or longer, t reaches 1 and the button
            // snaps into place.
            _InventoryButtonRT.anchoredPosition = Vector2.Lerp(_InventoryButtonRT.anchoredPosition, _InventoryButtonOriginalPos, Time.deltaTime * 10f);
            _GorelkaButtonRT.anchoredPosition = Vector2.Lerp(_GorelkaButtonRT.anchoredPosition, _GorelkaButtonOriginalPos, Time.deltaTime * 10f);
            _CookingButtonRT.anchoredPosition = Vector2.Lerp(_CookingButtonRT.anchoredPosition, _CookingButtonOriginalPos, Time.deltaTime * 10f);
            _ExitButtonRT.anchoredPosition = Vector2.Lerp(_ExitButtonRT.anchoredPosition, _ExitButtonOriginalPos, Time.deltaTime * 10f);

            _CookingButtonRT.anchoredPosition = Vector2.Lerp(_CookingButtonRT.anchoredPosition, _CookingButtonOriginalPos, Time.deltaTime * 10f);

            // The plus, minus and reload buttons fly out only while _MenuGorelka is active;
            // otherwise they are held at the anchor so they fly out again on the next opening.
            if (_MenuGorelka.gameObject.activeSelf)
            {
                _GorelkaPlusRT.anchoredPosition = Vector2.Lerp(_GorelkaPlusRT.anchoredPosition, _GorelkaPlusOriginalPos, Time.deltaTime * 10f);
                _GorelkaMinusRT.anchoredPosition = Vector2.Lerp(_GorelkaMinusRT.anchoredPosition, _GorelkaMinusOriginalPos, Time.deltaTime * 10f);
                _GorelkaReloadRT.anchoredPosition = Vector2.Lerp(_GorelkaReloadRT.anchoredPosition, _GorelkaReloadOriginalPos, Time.deltaTime * 10f);
            }

            else
            {
                _GorelkaPlusRT.anchoredPosition = Vector2.zero;
                _GorelkaMinusRT.anchoredPosition = Vector2.zero;
                _GorelkaReloadRT.anchoredPosition = Vector2.zero;
            }

            // While _FishCleaning or _FryFish is set, the cooking submenu is reactivated every
            // frame, so ClickMenuCooking cannot keep it closed during those states.
            if (_Player._PlayerPalatka._FishCleaning || _Player._PlayerPalatka._FryFish)
            {
                if (!_MenuCooking.gameObject.activeSelf)
                {
                    _MenuCooking.gameObject.SetActive(true);
                }
            }

            if (_MenuCooking.gameObject.activeSelf)
            {
                if (!_updatefish)
                {
                    _updatefish = true;
                    _Player._PlayerPalatka.UpdateFish();
                }

                // During cleaning, the cleaning and back buttons swap slots: each one eases toward
                // the other's recorded position.
                if (_Player._PlayerPalatka._FishCleaning)
                {
                    
                    _FishCleaningBackRT.anchoredPosition = Vector2.Lerp(_FishCleaningBackRT.anchoredPosition, _FishCleaningOriginalPos, Time.deltaTime * 10f);
                    _FishCleaningRT.anchoredPosition = Vector2.Lerp(_FishCleaningRT.anchoredPosition, _FishCleaningBackOriginalPos, Time.deltaTime * 10f);
                    _FryFishRT.anchoredPosition = Vector2.Lerp(_FryFishRT.anchoredPosition, _FryFishOriginalPos, Time.deltaTime * 10f);

                    if (!_FishCleaningBack.gameObject.activeSelf)
                    {
                        _FishCleaningBack.gameObject.SetActive(true);
                    }

                    // Both buttons answer the choice on _PlayerPalatka, so they respond only while
                    // ChooseActive is set; frying stays disabled for the whole cleaning state.
                    _FishCleaning.interactable = _Player._PlayerPalatka.ChooseActive;
                    _FishCleaningBack.interactable = _Player._PlayerPalatka.ChooseActive;

                    _FryFish.interactable = false;
                }

                else
                {
                    // Outside cleaning, the back button is snapped to its own slot and hidden,
                    // ready for the next time _FishCleaning is set.
                    _FishCleaningBackRT.anchoredPosition = _FishCleaningBackOriginalPos;
                    _FishCleaningRT.anchoredPosition = Vector2.Lerp(_FishCleaningRT.anchoredPosition, _FishCleaningOriginalPos, Time.deltaTime * 10f);
                    _FryFishRT.anchoredPosition = Vector2.Lerp(_FryFishRT.anchoredPosition, _FryFishOriginalPos, Time.deltaTime * 10f);

                    if (_FishCleaningBack.gameObject.activeSelf)
                    {
                        _FishCleaningBack.gameObject.SetActive(false);
                    }

                    // Cleaning needs _FishFinded above 0. Frying needs _Fire above 0 and a
                    // positive count in either _FishFinded or _FishFinded_P; both also require no
                    // _Action.
                    _FishCleaning.interactable = !_Player._PlayerPalatka._Action && _Player._PlayerPalatka._FishFinded > 0;
                    _FryFish.interactable = !_Player._PlayerPalatka._Action && _Player._Palatka._Burner._Fire > 0 && (_Player._PlayerPalatka._FishFinded > 0 || _Player._PlayerPalatka._FishFinded_P > 0);
                }
            }

            else
            {
                // With the submenu closed, the latch is cleared so UpdateFish runs again on the
                // next opening, and the cleaning and frying buttons are kept at the anchor.
                _updatefish = false;
                _FishCleaningRT.anchoredPosition = Vector2.zero;

               _FryFishRT.anchoredPosition = Vector2.zero;
            }
        }

        else
        {

            // The submenus are hidden and the latch cleared only on the frame the background goes
            // from active to inactive; later closed frames only re-zero the main buttons.
            if (_BG.gameObject.activeSelf)
            {
                _updatefish = false;
                _BG.gameObject.SetActive(false);
                _MenuGorelka.gameObject.SetActive(false);
                _MenuCooking.gameObject.SetActive(false);
            }

            _InventoryButtonRT.anchoredPosition = Vector2.zero;
            _GorelkaButtonRT.anchoredPosition = Vector2.zero;
            _CookingButtonRT.anchoredPosition = Vector2.zero;
            _ExitButtonRT.anchoredPosition = Vector2.zero;

            _CookingButtonRT.anchoredPosition = Vector2.zero;
        }
    }

    public void ClickInventory()
    {
        // Flips the player's inventory open flag, so the same button both opens and closes the
        // inventory.
        _Player._Inventory._PlayerInventoryOpen = !_Player._Inventory._PlayerInventoryOpen;
    }

    public void ClickKitchenExit()
    {
        _Player._PlayerPalatka.KitchenOff();
    }

    public void ClickHood()
    {
        _Player.CallHood();
    }

    public void ClickGlasses()
    {
        _Player.CallGlasses();
    }

    public void ClickFlashligt()
    {
        _Player._PlayerPalatka.DownFlashlightCall();
    }

    public void ClickMenuGorelka()
    {
        // Toggles the _MenuGorelka submenu; Update then flies its three buttons out or holds them
        // at the anchor.
        _MenuGorelka.gameObject.SetActive(!_MenuGorelka.gameObject.activeSelf);
    }

    public void ClickGorelkaPlus()
    {
        // A step is allowed only while _Fire is 0, 1 or 2, so this path never raises it past 3.
        // The animator bool is set true before the shared Gorelka_Switch trigger fires.
        if(_Player._Palatka._Burner._Fire < 3)
        {
            _Player._Palatka._Burner.FirePlus();
            _Player._Animator.SetBool("Gorelka_SwitchState", true);
            _Player._Animator.SetTrigger("Gorelka_Switch");
        }
    }

    public void ClickGorelkaMinus()
    {
        // Lowers only from a non-zero _Fire, and sets the animator bool false so the same
        // Gorelka_Switch trigger runs with the bool marking a decrease.
        if (_Player._Palatka._Burner._Fire != 0)
        {
            _Player._Palatka._Burner.FireMinus();
            _Player._Animator.SetBool("Gorelka_SwitchState", false);
            _Player._Animator.SetTrigger("Gorelka_Switch");
        }
    }

    public void ClickGorelkaReload()
    {
        _Player._PlayerPalatka.CallGorelkaReload();
    }

    public void ClickMenuCooking()
    {
        _MenuCooking.gameObject.SetActive(!_MenuCooking.gameObject.activeSelf);
    }

    public void ClickGoretInHell()
    {
    }

    public void ClickCleaningFish()
    {
        // The first press starts cleaning through CallCleaningFish. Pressed again while
        // _FishCleaning is set, it answers the choice with ChooseID 1, while the back button
        // answers with 0.
        if (!_Player._PlayerPalatka._FishCleaning)
        {
            _Player._PlayerPalatka.CallCleaningFish();
        }

        else
        {
            _Player._PlayerPalatka.ChooseID = 1;
            _Player._PlayerPalatka.Choose = true;
        }
    }

    public void ClickCleaningFishBack()
    {
        _Player._PlayerPalatka.ChooseID = 0;
        _Player._PlayerPalatka.Choose = true;
    }

    public void ClickFryFish()
    {
        _Player._PlayerPalatka.CallFryFish();
    }
}
