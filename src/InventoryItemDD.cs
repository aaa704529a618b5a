/*
 * Right-click menu for one InventoryItem: Use and Drop pass the remembered item to its own methods
 * and close the menu, as does the pointer leaving it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InventoryItemDD : MonoBehaviour {

    public InventoryItem selecteditem;

    public Button _UseButton;
    public Button _DropButton;

    public void Use()
    {
        selecteditem.Use(selecteditem);
        gameObject.SetActive(false);
    }
    public void Drop()
    {
        selecteditem.DropItem(selecteditem);
        gameObject.SetActive(false);
    }

    public void pointerExit(BaseEventData ed)
    {
        gameObject.SetActive(false);
    }
}
