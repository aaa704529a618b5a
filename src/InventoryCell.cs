using UnityEngine;
using UnityEngine.UI;

public class InventoryCell : MonoBehaviour
{
    public Image _Image;
    public bool isFree = true;//Пусто ли внури

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any Inspector value; Update throws unless this GameObject has an Image.
        _Image = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame, so setting isFree alone recolors the slot.
        if (isFree)
        {
            _Image.color = new Color(1f, 1f, 1f, 0.5f);
        }
        else
        {
            _Image.color = new Color(0f, 0f, 1f, 0.1f);
        }
    }
}
