/*
 * Animates a settings panel open and closed. Show activates the panel, resets its content position
 * and sets Open; each Update then scales the panel toward full size and fades the background
 * toward opaque. Close clears Open, after which Update shrinks the panel's x scale to 0, then
 * deactivates it and makes the background transparent. Unscaled time keeps the animation running
 * while Time.timeScale is zero.
 */
using UnityEngine;

using UnityEngine.UI;

public class SettingsWindow : MonoBehaviour
{
    public RectTransform _RectTransform;
    bool Open;
    public RectTransform _RectContent;
    public Image _BackGround;
    float _OpenSpeed = 5;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Open)
        {
            if (_RectTransform.localScale.x != 1 || _BackGround.color.a < 250)
            {
                _BackGround.color = Color.Lerp(_BackGround.color, new Color32(109, 151, 186, 255), Time.unscaledDeltaTime);
                // At 5 units per second, a scale of 0 reaches 1 in 0.2 seconds.
                _RectTransform.localScale = Vector3.MoveTowards(_RectTransform.localScale, Vector3.one, _OpenSpeed * Time.unscaledDeltaTime);
            }
        }
        else
        {
            // If the panel sits at anchored x -150, it skips the shrinking and is hidden at once.
            if (_RectTransform.localScale.x != 0 && _RectTransform.anchoredPosition.x != -150f)
            {
                _RectTransform.localScale = Vector3.MoveTowards(_RectTransform.localScale, new Vector3(0, 1, 1), _OpenSpeed * Time.unscaledDeltaTime);
            }
            else if (_RectTransform.gameObject.activeSelf)
            {
                _RectTransform.gameObject.SetActive(false);
                _BackGround.color = new Color32(109, 151, 186, 0);
            }
        }
    }

    public void Show()
    {
        Open = true;
        _RectTransform.gameObject.SetActive(true);
        _RectContent.localPosition = new Vector3(0, 0, 0);
    }
    
    public void Close()
    {
        Open = false;
    }
}
