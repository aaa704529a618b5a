/*
 * Runs the action panel shown when the player is not _InPalatka: inventory, hood and glasses
 * buttons around a tilting background. Show and Hide only set _IsOpen. Update reads that flag each
 * frame together with the player's getitem and reloaditem flags. While the panel is open, Update
 * enables the buttons, tilts the background after the mouse, and eases each button from the anchor
 * to the slot recorded in Start. While closed, it hides the background and snaps the buttons to
 * the anchor. Clicks flip the inventory open flag or call the player's CallHood and CallGlasses.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerActionMenu_Outside : MonoBehaviour
{

    public Image _BG;
    public Button _InventoryButton;
    Vector2 _InventoryButtonOriginalPos;
    RectTransform _InventoryButtonRT;

    public Button _HoodButton;
    Vector2 _HoodButtonOriginalPos;
    RectTransform _HoodButtonRT;

    public Button _GlassesButton;
    Vector2 _GlassesButtonOriginalPos;
    RectTransform _GlassesButtonRT;

    public bool _IsOpen;

    Player _Player;

    void Start()
    {
        _Player = FindObjectOfType<Player>();
        _InventoryButton.onClick.AddListener(() =>
        {
            ClickInventory();
        });

        // Clicks on pixels with alpha below 0.1 are ignored, so only the drawn shape of each
        // button responds.
        _InventoryButton.image.alphaHitTestMinimumThreshold = 0.1f;
        _InventoryButtonRT = _InventoryButton.GetComponent<RectTransform>();
        // The slot is recorded before zeroing, so the button starts collapsed at the anchor and
        // Update later eases it out to this value.
        _InventoryButtonOriginalPos = _InventoryButtonRT.anchoredPosition;
        _InventoryButtonRT.anchoredPosition = Vector2.zero;

        _HoodButton.onClick.AddListener(() =>
        {
            ClickHood();
        });

        _HoodButton.image.alphaHitTestMinimumThreshold = 0.1f;
        _HoodButtonRT = _HoodButton.GetComponent<RectTransform>();
        _HoodButtonOriginalPos = _HoodButtonRT.anchoredPosition;
        _HoodButtonRT.anchoredPosition = Vector2.zero;

        _GlassesButton.onClick.AddListener(() =>
        {
            ClickGlasses();
        });

        _GlassesButton.image.alphaHitTestMinimumThreshold = 0.1f;
        _GlassesButtonRT = _GlassesButton.GetComponent<RectTransform>();
        _GlassesButtonOriginalPos = _GlassesButtonRT.anchoredPosition;
        _GlassesButtonRT.anchoredPosition = Vector2.zero;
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


        if (_IsOpen && !_Player.getitem && !_Player.reloaditem)
        {
            // Hood and glasses respond only while _HandsFree is set and _Rybalka on _PlayerPalatka
            // is off.
            _HoodButton.interactable = _Player._HandsFree && !_Player._PlayerPalatka._Rybalka;
            _GlassesButton.interactable = _Player._HandsFree && !_Player._PlayerPalatka._Rybalka;

            // Mouse offset from screen centre as a fraction of screen size, scaled by 50, tilts
            // the background by up to about 25 degrees per axis; the horizontal offset is negated
            // for yaw.
            float xrot = (Input.mousePosition.y - Screen.height / 2) / Screen.height;
            float yrot = (Input.mousePosition.x - Screen.width / 2) / Screen.width;
            _BG.transform.rotation = Quaternion.Euler(xrot * 50f, -yrot * 50f, 0);

            if (!_BG.gameObject.activeSelf)
            {
                _BG.gameObject.SetActive(true);
            }

            // With t = deltaTime * 10, each button covers a fixed share of its remaining gap per
            // frame, about a sixth at 60 fps, which gives an ease-out; frames of 0.1 s or longer
            // snap it into place.
            _InventoryButtonRT.anchoredPosition = Vector2.Lerp(_InventoryButtonRT.anchoredPosition, _InventoryButtonOriginalPos, Time.deltaTime * 10f);
            _HoodButtonRT.anchoredPosition = Vector2.Lerp(_HoodButtonRT.anchoredPosition, _HoodButtonOriginalPos, Time.deltaTime * 10f);
            _GlassesButtonRT.anchoredPosition = Vector2.Lerp(_GlassesButtonRT.anchoredPosition, _GlassesButtonOriginalPos, Time.deltaTime * 10f);
        }

        else
        {

            if (_BG.gameObject.activeSelf)
            {
                _BG.gameObject.SetActive(false);
            }

            _InventoryButtonRT.anchoredPosition = Vector2.zero;
            _HoodButtonRT.anchoredPosition = Vector2.zero;
            _GlassesButtonRT.anchoredPosition = Vector2.zero;
        }
    }

    public void ClickInventory()
    {
        // Flips the player's inventory open flag, so one button both opens and closes the
        // inventory.
        _Player._Inventory._PlayerInventoryOpen = !_Player._Inventory._PlayerInventoryOpen;
    }

    public void ClickRybalka()
    {
        _Player._PlayerPalatka.RybalkaOnOff();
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
}
