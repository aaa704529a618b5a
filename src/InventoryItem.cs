/*
 * Drives one inventory widget that stands for a world object (LinkOnObject): it shows a hover info
 * window and a right-click menu, and it lets the player drag the widget between grid cells.
 * OnBeginDrag frees the cells listed in _BlocketSlots and lifts the widget to the root transform.
 * OnEndDrag then either claims new cells and reparents both the widget and the world object to the
 * matching hub, or restores the saved parent, position and occupancy. Size 1 takes one cell and
 * Size 4 takes a 2x2 block, in grids whose rows are 4 cells wide in the tent and 2 wide for the
 * player. The shared InventoryMain holds the info window, the menu and the slot lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InventoryItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler, IScrollHandler
{
    public InventoryMain _IM;

    /// <summary>
    /// Set while the info window is shown for this item, so OnDestroy knows whether to hide it.
    /// </summary>
    bool pointerOnThis = false;

    /// <summary>
    /// Parent and local position from before the drag; every failed drop restores both.
    /// </summary>
    Transform tempparent;
    Transform rootparent;

    //Наполнение слота
    public GameObject LinkOnObject;
    public string VisibleNameKey;
    public string Name;//локальное название
    public int Count;
    public int Size;//Ширина
    public Sprite Icon;

    public int id;

    public Text NameText;
    public Text CountText;

    /// <summary>
    /// Cells this item currently occupies, one for Size 1 and four for Size 4; their isFree flags
    /// are toggled as a group.
    /// </summary>
    public List<InventoryCell> _BlocketSlots;


    //Перетаскивание
    Vector3 StartPos;

    public bool UsableInHand;

    //Использование
    public string Device = string.Empty;
    public bool Usable;

    public GameObject _InfoWind;

    public bool ViewCount;

    void Start()
    {
        _IM = FindObjectOfType<InventoryMain>();
    }

    public void OnScroll(PointerEventData eventData)
    {
        // Because this widget handles scroll events itself, it absorbs them; for items under the
        // tent hub the event is passed on to the enclosing ScrollRect so the tent list still
        // scrolls.
        if (LinkOnObject.transform.parent.name.CompareTo("InventoryHubPalatka") == 0)
        {
            ScrollRect pSR = GetComponentInParent<ScrollRect>();
            if (pSR != null)
            {
                GetComponentInParent<ScrollRect>().GetComponent<IScrollHandler>().OnScroll(eventData);
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Button 1 is the right mouse button; the menu opens where the press started and remembers
        // this item as its target.
        if (eventData.currentInputModule.input.GetMouseButtonUp(1))
        {
            _IM._ItemDD.selecteditem = this;
            ItemDDupdInter();

            _IM._ItemDD.GetComponent<RectTransform>().position = eventData.pressPosition;
            _IM._ItemDD.gameObject.SetActive(true);
        }
    }

    private void ItemDDupdInter()
    {
        // Drop needs the player outside the tent and allowed to drop; Use needs the linked
        // ObjectItem's Eat flag and the player allowed to use.
        _IM._ItemDD._DropButton.interactable = !_IM._Player._InPalatka && _IM._Player.DropItemInInventoryAccces();

        Usable = LinkOnObject.GetComponent<ObjectItem>().Eat;
        _IM._ItemDD._UseButton.interactable = Usable && _IM._Player.UseItemInInventoryAccces();
    }

    void Update()
    {
        // Player state can change while the menu is open, so the button states are recomputed
        // every frame, but only by the item the menu targets.
        if(_IM._ItemDD.gameObject.activeSelf && _IM._ItemDD.selecteditem != null && _IM._ItemDD.selecteditem == this)
        {
            ItemDDupdInter();
        }
    }

    // Открытие окна предпросмотра и его калибровка;
    public void OnPointerEnter()
    {
        IItemInfo pII = LinkOnObject.GetComponent<IItemInfo>();

        _IM._ItemInfoWind.SetActive(true);
           
        // The window is first placed on the item, then moved down in anchored units: 100 for a
        // single cell and 150 for taller items.
        if (Size == 1)
        {
            _IM._ItemInfoWind.GetComponent<RectTransform>().position = transform.position; 
            _IM._ItemInfoWind.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 100);
        }
        else
        {
            _IM._ItemInfoWind.GetComponent<RectTransform>().position = transform.position;
            _IM._ItemInfoWind.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 150);
        }

        // Items with IItemInfo get their extra info after the localized name and a colon; others
        // show only the name.
        if (pII != null)
        {
            _IM._ItemInfoWind.transform.GetChild(0).GetComponent<Text>().text = loc_settext.GetText(LinkOnObject.GetComponent<ObjectItem>().VisibleNameKey) + ":\n" + pII.GetInfo();
        }
        else
        {
            _IM._ItemInfoWind.transform.GetChild(0).GetComponent<Text>().text = loc_settext.GetText(LinkOnObject.GetComponent<ObjectItem>().VisibleNameKey);
        }
        pointerOnThis = true;
    }

    //Закрытие  окна предпросмотра;
    public void OnPointerExit()
    {
        pointerOnThis = false;
        _IM._ItemInfoWind.SetActive(false);
	}

    private void OnDestroy()
    {
        // Hides the window only if this item opened it, so removing another item does not close a
        // window shown for a different item.
        if (pointerOnThis)
        {
            _IM._ItemInfoWind.SetActive(false);
        }
    }

    public void Drop(BaseEventData eventData)
    {

    }

    public void Use(InventoryItem ii)
    {
        if (Usable)
        {
            FindObjectOfType<UsedItemsSmallLinks>().UsedItem(Name, ii);
        }
    }

    public void DropItem(InventoryItem ii)
    {
        // Dropping is refused while the player is picking up, reloading or ragdolled.
        if(_IM._Player.getitem || _IM._Player.reloaditem || _IM._Player.GetRagdollState())
            { return; }
        
        _IM.DropInventory(ii, false);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Freeing the item's own cells first lets it be dropped back onto cells that overlap its
        // old position.
        StartPos = transform.localPosition;
        tempparent = transform.parent;
        rootparent = transform.root;
        // Parenting to the root draws the widget above every grid while it is dragged.
        transform.SetParent(rootparent);
        transform.position = Input.mousePosition;
        InventoryMain.SelectedItem = gameObject;
        // With raycasts off, pointerEnter at drag end reports the cell under the pointer rather
        // than this widget.
        gameObject.GetComponent<Image>().raycastTarget = false;
        for  (int i = 0; i < _BlocketSlots.Count; i++)
        {
            _BlocketSlots[i].isFree = true;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (Size == 1)
        {
            transform.position = Input.mousePosition;
        }
        if (Size == 4)
        {
            // The 2x2 item is offset by a fraction of the screen: on 1920x1080 that is (57.6,
            // -43.2) pixels from the pointer.
            transform.position = Input.mousePosition + new Vector3(Screen.width * 0.03f, -Screen.height * 0.04f, 0);
        }
        InventoryMain.SelectedItem = gameObject;
        return;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        InventoryMain.SelectedItem = null;
        gameObject.GetComponent<Image>().raycastTarget = true;
        // Released over nothing that takes raycasts: the item goes back and its old cells are
        // marked taken again.
        if(eventData.pointerEnter == null)
        {
            transform.SetParent(tempparent);
            transform.localPosition = StartPos;
            for (int i = 0; i < _BlocketSlots.Count; i++)
            {
                _BlocketSlots[i].isFree = false;
            }
            return;
        }
        
        // Fast-use cells are checked before normal cells, so they take this branch for any Size;
        // the same object must also carry an InventoryCell.
        if (eventData.pointerEnter.GetComponent<InventoryCallFastUse>())
        {
            InventoryCell pIC = eventData.pointerEnter.GetComponent<InventoryCell>();
            // Only items flagged UsableInHand may sit here; the world object then always moves
            // under the player hub.
            if (pIC.isFree == true && UsableInHand == true)
            {
                gameObject.transform.position = pIC.gameObject.transform.position;
                gameObject.transform.SetParent(pIC.gameObject.transform);
                for (int i = 0; i < _BlocketSlots.Count; i++)
                {
                    _BlocketSlots[i].isFree = true;
                }
                _BlocketSlots.Clear();
                pIC.isFree = false;
                _BlocketSlots.Add(pIC);


                LinkOnObject.transform.SetParent(FindObjectOfType<InventoryMain>()._InventoryHubPlayer);
            }
            else
            {
                transform.SetParent(tempparent);
                transform.localPosition = StartPos;
                for (int i = 0; i < _BlocketSlots.Count; i++)
                {
                    _BlocketSlots[i].isFree = false;
                }
            }
            return;
        }

        if (eventData.pointerEnter.GetComponent<InventoryCell>())
        {
            if(Size == 1)
            {
                InventoryCell pIC = eventData.pointerEnter.GetComponent<InventoryCell>();

                // The grid is identified by the name of the cell's parent; a free cell in a grid
                // with another name still takes the widget, but the world object keeps its parent.
                if (pIC.isFree == true)
                {
                    gameObject.transform.position = pIC.gameObject.transform.position;
                    gameObject.transform.SetParent(pIC.gameObject.transform);
                    for (int i = 0; i < _BlocketSlots.Count; i++)
                    {
                        _BlocketSlots[i].isFree = true;
                    }
                    _BlocketSlots.Clear();
                    pIC.isFree = false;
                    _BlocketSlots.Add(pIC);

                    // Определение в какой паренть записать параметр
                    // |-> На палатку проверяется место в предметах
                    if (eventData.pointerEnter.transform.parent.name == "PalatkaInventory")
                    {
                        LinkOnObject.transform.SetParent(_IM._InventoryHubPalatka);
                    }
                    // |-> На ГГ проверяется место в предметах
                    if (eventData.pointerEnter.transform.parent.name == "GridL" || eventData.pointerEnter.transform.parent.name == "GridR")
                    {
                        LinkOnObject.transform.SetParent(_IM._InventoryHubPlayer);
                    }
                }
                else
                {
                    transform.SetParent(tempparent);
                    transform.localPosition = StartPos;
                    for (int i = 0; i < _BlocketSlots.Count; i++)
                    {
                        _BlocketSlots[i].isFree = false;
                    }
                }
            }

            else if (Size == 4)
            {
                Transform pjHP = null; // Ссылка на инвентарь, в котором оказался предмет для хаба
                InventoryCell pIC = eventData.pointerEnter.GetComponent<InventoryCell>();

                if (pIC.isFree == true)
                {
                    // The slot list is chosen from the parent name; if none matches it stays
                    // empty, IndexOf gives -1, and the bounds check below sends the item back.
                    InventoryMain pInventory = FindObjectOfType<InventoryMain>();

                    bool _PalatkaSelected = false;
                    List<InventoryCell> _SelectedSlots = new List<InventoryCell>();

                    if (eventData.pointerEnter.transform.parent.name == "PalatkaInventory")
                    {
                        _PalatkaSelected = true;
                        _SelectedSlots = pInventory._PalatkaSlots;
                        pjHP = _IM._InventoryHubPalatka;
                    }
                    else
                    {
                        if (eventData.pointerEnter.transform.parent.name == "GridL")
                        {
                            _PalatkaSelected = false;
                            _SelectedSlots = pInventory._PlayerSlotsL;
                            pjHP = _IM._InventoryHubPlayer;
                        }
                        if (eventData.pointerEnter.transform.parent.name == "GridR")
                        {
                            _PalatkaSelected = false;
                            _SelectedSlots = pInventory._PlayerSlotsR;
                            pjHP = _IM._InventoryHubPlayer;
                        }
                        
                    }

                    // pSN is the top-left cell of the block and pMP the row width; the block is
                    // pSN, pSN+1, pSN+pMP and pSN+pMP+1.
                    int pSN = _SelectedSlots.IndexOf(pIC);
                    bool fitsInRow = false;
                    int pMP =0;
                    if (_PalatkaSelected)
                    { pMP = 4; }
                    else
                    {
                        pMP = 2;
                    }

                    // True unless pSN is in the last column. With pMP 2: pSN 2 gives 2/2 == 3/2,
                    // so it fits; pSN 3 gives 3/2 != 4/2, so the block would wrap to the next row.
                    if (pSN / pMP == (pSN + 1) / pMP)
                    { fitsInRow = true; }

                    // Rejects blocks whose bottom-right index would fall past the list; for
                    // example, with 8 player slots, pSN 6 gives 6+2+1 = 9, which is at least 8.
                    if (pSN + pMP + 1 >= _SelectedSlots.Count || fitsInRow == false)
                    {
                        transform.SetParent(tempparent);
                        transform.localPosition = StartPos;
                        for (int i = 0; i < _BlocketSlots.Count; i++)
                        {
                            _BlocketSlots[i].isFree = false;
                        }
                        return;
                    }

                    // The top-left cell was already checked free, so only the other three block
                    // cells are tested here.
                    if (_SelectedSlots[pSN + 1].isFree == true && _SelectedSlots[pSN + pMP].isFree == true && _SelectedSlots[pSN + pMP + 1].isFree == true)
                    {
                        // The widget is parented to the bottom-right cell and then moved up and
                        // left so that it covers the whole block.
                        gameObject.transform.position = _SelectedSlots[pSN + pMP + 1].gameObject.transform.position;
                        gameObject.transform.SetParent(_SelectedSlots[pSN + pMP + 1].gameObject.transform);
                        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-52.5f, 52.5f);
                        for (int i = 0; i < _BlocketSlots.Count; i++)
                        {
                            _BlocketSlots[i].isFree = true;
                        }
                        _BlocketSlots.Clear();
                        pIC.isFree = false;
                        _SelectedSlots[pSN + 1].isFree = false;
                        _SelectedSlots[pSN + pMP].isFree = false;
                        _SelectedSlots[pSN + pMP + 1].isFree = false;



                        _BlocketSlots.Add(pIC);
                        _BlocketSlots.Add(_SelectedSlots[pSN + 1]);
                        _BlocketSlots.Add(_SelectedSlots[pSN + pMP]);
                        _BlocketSlots.Add(_SelectedSlots[pSN + pMP + 1]);

                        if (pjHP != null)
                        {
                            LinkOnObject.transform.SetParent(pjHP);
                        }

                        // Gasbag items get an extra check in InventoryMain after every successful
                        // 2x2 placement.
                        if(Name.CompareTo("Gasbag") == 0)
                        {
                            _IM.GasbagCheck(LinkOnObject);
                        }

                        return;
                    }
                    else
                    {
                        transform.SetParent(tempparent);
                        transform.localPosition = StartPos;
                        for (int i = 0; i < _BlocketSlots.Count; i++)
                        {
                            _BlocketSlots[i].isFree = false;
                        }
                        return;
                    }
                }
                else
                {
                    transform.SetParent(tempparent);
                    transform.localPosition = StartPos;
                    for (int i = 0; i < _BlocketSlots.Count; i++)
                    {
                        _BlocketSlots[i].isFree = false;
                    }
                    return;
                }
            }
        }
        else
        {
            transform.SetParent(tempparent);
            transform.localPosition = StartPos;
            for (int i = 0; i < _BlocketSlots.Count; i++)
            {
                _BlocketSlots[i].isFree = false;
            }
            return;
        }
    }

    public void ItemUpdate()
    {
        NameText.text = loc_settext.GetText(VisibleNameKey);


        // Only these named items show a counter; it is read from the linked ObjectItem's UseCount,
        // so UseCount 3 shows "x3".
        if (Name.CompareTo("Rom") == 0 || Name.CompareTo("Water1") == 0 || Name.CompareTo("Water2") == 0 || Name.CompareTo("Tabletka_1") == 0 || Name.CompareTo("Tabletka_2") == 0)
        {
            CountText.gameObject.SetActive(true);
            Count = LinkOnObject.GetComponent<ObjectItem>().UseCount;
            CountText.text = "x" + Count;
        }
        else
        {
            CountText.gameObject.SetActive(false);
        }

        GetComponent<Image>().sprite = Icon;
    }
}
