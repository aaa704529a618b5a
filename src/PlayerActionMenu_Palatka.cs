/*
 * Runs a menu of eight buttons that springs open from its centre while _IsOpen is set. Start
 * records each button's authored anchoredPosition and then collapses the button to zero. While the
 * menu is open and the player is not getting or reloading an item or asleep, Update eases the
 * buttons back out, tilts _BG with the mouse and sets each button's interactable state from player
 * flags. In any other frame _BG is hidden and the buttons snap back to zero. Each click handler
 * forwards to the Player or its _PlayerPalatka.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerActionMenu_Palatka : MonoBehaviour {

    public Image _BG;

    public Button _InventoryButton;
    /// <summary>
    /// Each button keeps its authored anchoredPosition and its RectTransform in a pair like this
    /// one. Start must read the position before it moves the button to zero, or the opening
    /// animation would have only zero to return to.
    /// </summary>
    private Vector2 _InventoryButtonOriginalPos;
    private RectTransform _InventoryButtonRT;

    public Button _RybalkaButton;
    private Vector2 _RybalkaButtonOriginalPos;
    private RectTransform _RybalkaButtonRT;

    public Button _GorelkaButton;
    private Vector2 _GorelkaButtonOriginalPos;
    private RectTransform _GorelkaButtonRT;

    public Button _ExitPalatkaButton;
    private Vector2 _ExitPalatkaButtonOriginalPos;
    private RectTransform _ExitPalatkaButtonRT;

    public Button _HoodButton;
    private Vector2 _HoodButtonOriginalPos;
    private RectTransform _HoodButtonRT;

    public Button _GlassesButton;
    private Vector2 _GlassesButtonOriginalPos;
    private RectTransform _GlassesButtonRT;

    public Button _FlashlightButton;
    private Vector2 _FlashlightButtonOriginalPos;
    private RectTransform _FlashlightButtonRT;

    public Button _SleepButton;
    private Vector2 _SleepButtonOriginalPos;
    private RectTransform _SleepButtonRT;

    public bool _IsOpen;
    /// <summary>
    /// Marks that the current opening has already searched for a flashlight. The closed branch of
    /// Update clears it, so each new opening searches once more.
    /// </summary>
    private bool _FirstOpen;
    // Private Refs.
    private Player _Player;

    private float xrot;
    private float yrot;
    /// <summary>
    /// Cached at the start of an opening, so putting a flashlight into a fast-use slot while the
    /// menu stays open does not change the flashlight button until the menu reopens.
    /// </summary>
    private bool HaveFlashlight;

    /// <summary>
    /// Show and Hide change nothing on screen themselves; the next Update reads _IsOpen and does
    /// the work.
    /// </summary>
    public void Show()
    {
        _IsOpen = true;
    }

    public void Hide()
    {
        _IsOpen = false;
    }

    void Start()
    {
        _Player = FindObjectOfType<Player>();

        _InventoryButton.onClick.AddListener(() => { ClickInventory(); });
        // With a threshold of 0.1, pixels of the button image with alpha below 0.1 do not take
        // clicks, so overlapping shaped buttons respond only where they are drawn.
        _InventoryButton.image.alphaHitTestMinimumThreshold = 0.1f;
        _InventoryButtonRT = _InventoryButton.GetComponent<RectTransform>();
        _InventoryButtonOriginalPos = _InventoryButtonRT.anchoredPosition;
        // Starting at zero makes the first opening animate outward from the centre, like every
        // later one.
        _InventoryButtonRT.anchoredPosition = Vector2.zero;

        _RybalkaButton.onClick.AddListener(() => { ClickRybalka(); });
        _RybalkaButton.image.alphaHitTestMinimumThreshold = 0.1f;
        _RybalkaButtonRT = _RybalkaButton.GetComponent<RectTransform>();
        _RybalkaButtonOriginalPos = _RybalkaButtonRT.anchoredPosition;
        _RybalkaButtonRT.anchoredPosition = Vector2.zero;

        _GorelkaButton.onClick.AddListener(() => { ClickCooking(); });
        _GorelkaButton.image.alphaHitTestMinimumThreshold = 0.1f;
        _GorelkaButtonRT = _GorelkaButton.GetComponent<RectTransform>();
        _GorelkaButtonOriginalPos = _GorelkaButtonRT.anchoredPosition;
        _GorelkaButtonRT.anchoredPosition = Vector2.zero;

        _ExitPalatkaButton.onClick.AddListener(() => { ClickExitPalatka(); });
        _ExitPalatkaButton.image.alphaHitTestMinimumThreshold = 0.1f;
        _ExitPalatkaButtonRT = _ExitPalatkaButton.GetComponent<RectTransform>();
        _ExitPalatkaButtonOriginalPos = _ExitPalatkaButtonRT.anchoredPosition;
        _ExitPalatkaButtonRT.anchoredPosition = Vector2.zero;

        _HoodButton.onClick.AddListener(() => { ClickHood(); });
        _HoodButton.image.alphaHitTestMinimumThreshold = 0.1f;
        _HoodButtonRT = _HoodButton.GetComponent<RectTransform>();
        _HoodButtonOriginalPos = _HoodButtonRT.anchoredPosition;
        _HoodButtonRT.anchoredPosition = Vector2.zero;

        _GlassesButton.onClick.AddListener(() => { ClickGlasses(); });
        _GlassesButton.image.alphaHitTestMinimumThreshold = 0.1f;
        _GlassesButtonRT = _GlassesButton.GetComponent<RectTransform>();
        _GlassesButtonOriginalPos = _GlassesButtonRT.anchoredPosition;
        _GlassesButtonRT.anchoredPosition = Vector2.zero;

        _FlashlightButton.onClick.AddListener(() => { ClickFlashligt(); });
        _FlashlightButton.image.alphaHitTestMinimumThreshold = 0.1f;
        _FlashlightButtonRT = _FlashlightButton.GetComponent<RectTransform>();
        _FlashlightButtonOriginalPos = _FlashlightButtonRT.anchoredPosition;
        _FlashlightButtonRT.anchoredPosition = Vector2.zero;

        _SleepButton.onClick.AddListener(() => { ClickSleep(); });
        _SleepButton.image.alphaHitTestMinimumThreshold = 0.1f;
        _SleepButtonRT = _SleepButton.GetComponent<RectTransform>();
        _SleepButtonOriginalPos = _SleepButtonRT.anchoredPosition;
        _SleepButtonRT.anchoredPosition = Vector2.zero;
    }

    void Update()
    {
        // If getitem, reloaditem or _IsSleep is set, the closed branch runs even while _IsOpen is
        // true, so the menu collapses during those states and opens again afterwards.
        if (_IsOpen && !_Player.getitem && !_Player.reloaditem && !_Player._IsSleep)
        {
            if(!_FirstOpen)
            {
                _FirstOpen = true;
                HaveFlashlight = FindFlashLight();
            }
            // Every button but the inventory one needs free hands and no running _PlayerPalatka
            // action; the inventory button is never disabled here.
            _GorelkaButton.interactable = _Player._HandsFree && !_Player._PlayerPalatka._Action;
            _RybalkaButton.interactable = _Player._HandsFree && !_Player._PlayerPalatka._Action;
            _ExitPalatkaButton.interactable = _Player._HandsFree && !_Player._PlayerPalatka._Action;
            // The flashlight button also needs a child already under the _Palatka flashlight
            // position, or a flashlight found in the fast-use slots at opening.
            _FlashlightButton.interactable = _Player._HandsFree && !_Player._PlayerPalatka._Action && (_Player._Palatka._FlashlightPos.childCount > 0 || HaveFlashlight);
            // Sleep is offered only while _Power is under 10.
            _SleepButton.interactable = _Player._HandsFree && !_Player._PlayerPalatka._Action && _Player._PlayerStats._Power < 10f;
            _HoodButton.interactable = _Player._HandsFree && !_Player._PlayerPalatka._Action;
            _GlassesButton.interactable = _Player._HandsFree && !_Player._PlayerPalatka._Action;

            // Mouse offset from the screen centre as a fraction of screen size, about -0.5 to 0.5.
            // On a 1080-pixel-high screen with the mouse at the top, xrot = (1080 - 540) / 1080 =
            // 0.5, which tilts _BG by 25 degrees about X.
            xrot = (Input.mousePosition.y - Screen.height / 2) / Screen.height;
            yrot = (Input.mousePosition.x - Screen.width / 2) / Screen.width;
            _BG.transform.rotation = Quaternion.Euler(xrot * 50f, -yrot * 50f, 0f);

            if (!_BG.gameObject.activeSelf)
            {
                _BG.gameObject.SetActive(true);
            }
            // Buttons Back To Origin Position.
            _InventoryButtonRT.anchoredPosition = Vector2.Lerp(_InventoryButtonRT.anchoredPosition, _InventoryButtonOriginalPos, Time.deltaTime * 10f);
            // The Lerp factor is deltaTime times 10. At 60 frames per second each frame closes
            // about a sixth of the remaining gap, so the buttons slow as they arrive. A frame
            // longer than 0.1 s gives a factor above 1, which Vector2.Lerp clamps, so the button
            // lands on its target.
            _GorelkaButtonRT.anchoredPosition = Vector2.Lerp(_GorelkaButtonRT.anchoredPosition, _GorelkaButtonOriginalPos, Time.deltaTime * 10f);
            _RybalkaButtonRT.anchoredPosition = Vector2.Lerp(_RybalkaButtonRT.anchoredPosition, _RybalkaButtonOriginalPos, Time.deltaTime * 10f);
            _ExitPalatkaButtonRT.anchoredPosition = Vector2.Lerp(_ExitPalatkaButtonRT.anchoredPosition, _ExitPalatkaButtonOriginalPos, Time.deltaTime * 10f);
            _HoodButtonRT.anchoredPosition = Vector2.Lerp(_HoodButtonRT.anchoredPosition, _HoodButtonOriginalPos, Time.deltaTime * 10f);
            _GlassesButtonRT.anchoredPosition = Vector2.Lerp(_GlassesButtonRT.anchoredPosition, _GlassesButtonOriginalPos, Time.deltaTime * 10f);
            _FlashlightButtonRT.anchoredPosition = Vector2.Lerp(_FlashlightButtonRT.anchoredPosition, _FlashlightButtonOriginalPos, Time.deltaTime * 10f);
            _SleepButtonRT.anchoredPosition = Vector2.Lerp(_SleepButtonRT.anchoredPosition, _SleepButtonOriginalPos, Time.deltaTime * 10f);
        }
        else
        {
            if (_BG.gameObject.activeSelf)
            {
                _BG.gameObject.SetActive(false);
            }
            // Buttons Back And Centered To Start Position.
            _InventoryButtonRT.anchoredPosition = Vector2.zero;
            _RybalkaButtonRT.anchoredPosition = Vector2.zero;
            _GorelkaButtonRT.anchoredPosition = Vector2.zero;
            _ExitPalatkaButtonRT.anchoredPosition = Vector2.zero;
            _HoodButtonRT.anchoredPosition = Vector2.zero;
            _GlassesButtonRT.anchoredPosition = Vector2.zero;
            _FlashlightButtonRT.anchoredPosition = Vector2.zero;
            _SleepButtonRT.anchoredPosition = Vector2.zero;
            // Clearing this lets the next opening run FindFlashLight again.
            _FirstOpen = false;
        }
    }

    /// <summary>
    /// Checks only the first child of fast-use slots 0 and 1. Returns true if either child's
    /// InventoryItem has Device equal to FlashLight. The item found serves only as a found flag.
    /// </summary>
    public bool FindFlashLight()
    {
        InventoryItem _FlashLightItem = null;
        if (_Player._Inventory._FastUseSlots[0].transform.childCount > 0 &&
            _Player._Inventory._FastUseSlots[0].transform.GetChild(0).GetComponent<InventoryItem>().Device.CompareTo("FlashLight") == 0)
        {
            _FlashLightItem = _Player._Inventory._FastUseSlots[0].transform.GetChild(0).GetComponent<InventoryItem>();
        }
        if (_Player._Inventory._FastUseSlots[1].transform.childCount > 0 &&
            _Player._Inventory._FastUseSlots[1].transform.GetChild(0).GetComponent<InventoryItem>().Device.CompareTo("FlashLight") == 0)
        {
            _FlashLightItem = _Player._Inventory._FastUseSlots[1].transform.GetChild(0).GetComponent<InventoryItem>();
        }
        if(_FlashLightItem != null)
        {
            return true;
        }
        return false;
    }

    public void ClickInventory()
    {
        // Toggles the flag instead of setting it, so a second click closes the inventory.
        _Player._Inventory._PlayerInventoryOpen = !_Player._Inventory._PlayerInventoryOpen;
    }

    public void ClickRybalka()
    {
        _Player._PlayerPalatka.RybalkaOnOff();
    }

    public void ClickCooking()
    {
        _Player._PlayerPalatka.KitchenOn();
    }

    public void ClickExitPalatka()
    {
        _Player.palatkaExit();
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

    public void ClickSleep()
    {
        _Player.GoToSleepCall();
    }

}
