/*
 * Runs the fishing action panel. Show and Hide only set _IsOpen, and Update turns that flag into
 * the panel's state each frame. While the panel is open and neither the player's getitem nor
 * reloaditem flag is set, the background tilts after the mouse and the inventory and
 * _RybalkaButton buttons glide from the anchor to their recorded slots. Otherwise the background
 * is hidden and the buttons snap back to zero. Clicks either flip the inventory open flag or call
 * RybalkaOnOff on _PlayerPalatka.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerActionMenu_Fishing : MonoBehaviour
{

    public Image _BG;
    public Button _InventoryButton;
    Vector2 _InventoryButtonOriginalPos;
    RectTransform _InventoryButtonRT;

    public Button _RybalkaButton;
    Vector2 _RybalkaButtonOriginalPos;
    RectTransform _RybalkaButtonRT;

    public bool _IsOpen;

    Player _Player;

    void Start()
    {
        _Player = FindObjectOfType<Player>();
        _InventoryButton.onClick.AddListener(() =>
        {
            ClickInventory();
        });

        // Clicks on pixels with alpha below 0.1 are ignored, so only the drawn shape of the button
        // responds.
        _InventoryButton.image.alphaHitTestMinimumThreshold = 0.1f;
        _InventoryButtonRT = _InventoryButton.GetComponent<RectTransform>();
        // The slot must be read before the position is zeroed: the panel starts collapsed at the
        // anchor, and Update eases the button out to this value.
        _InventoryButtonOriginalPos = _InventoryButtonRT.anchoredPosition;
        _InventoryButtonRT.anchoredPosition = Vector2.zero;

        _RybalkaButton.onClick.AddListener(() =>
        {
            ClickRybalka();
        });

        _RybalkaButton.image.alphaHitTestMinimumThreshold = 0.1f;
        _RybalkaButtonRT = _RybalkaButton.GetComponent<RectTransform>();
        _RybalkaButtonOriginalPos = _RybalkaButtonRT.anchoredPosition;
        _RybalkaButtonRT.anchoredPosition = Vector2.zero;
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
            // The _RybalkaButton responds only while _HandsFree is set and _PlayerPalatka reports
            // no _Action.
            _RybalkaButton.interactable = _Player._HandsFree && !_Player._PlayerPalatka._Action;
            float xrot = (Input.mousePosition.y - Screen.height / 2) / Screen.height;
            float yrot = (Input.mousePosition.x - Screen.width / 2) / Screen.width;
            _BG.transform.rotation = Quaternion.Euler(xrot * 50f, -yrot * 50f, 0);

            if (!_BG.gameObject.activeSelf)
            {
                _BG.gameObject.SetActive(true);
            }

            _InventoryButtonRT.anchoredPosition = Vector2.Lerp(_InventoryButtonRT.anchoredPosition, _InventoryButtonOriginalPos, Time.deltaTime * 10f);
            _RybalkaButtonRT.anchoredPosition = Vector2.Lerp(_RybalkaButtonRT.anchoredPosition, _RybalkaButtonOriginalPos, Time.deltaTime * 10f);
        }

        else
        {

            if (_BG.gameObject.activeSelf)
            {
                _BG.gameObject.SetActive(false);
            }

            _InventoryButtonRT.anchoredPosition = Vector2.zero;
            _RybalkaButtonRT.anchoredPosition = Vector2.zero;
        }
    }

    public void ClickInventory()
    {
        _Player._Inventory._PlayerInventoryOpen = !_Player._Inventory._PlayerInventoryOpen;
    }

    public void ClickRybalka()
    {
        _Player._PlayerPalatka.RybalkaOnOff();
    }
}
