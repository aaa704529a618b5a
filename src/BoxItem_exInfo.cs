/*
 * Shows a localized message in red that fades in, stays for one second and fades out. Show sets
 * the text and restarts the one-second hold. Update raises alpha at 2 per second to full, which
 * takes 0.5 s, counts down the hold, then fades back to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxItem_exInfo : MonoBehaviour {
	public Text _Text;
	private float _ViewDelay = 1f;
	/// <summary>
	/// Red with zero alpha, so the text starts hidden.
	/// </summary>
	Color _TextColor = new Color(1,0,0,0);

	// Use this for initialization
	void Start () {
		_Text.color = _TextColor;
	}

	public void Show(string key_text)
	{
		_ViewDelay = 1f;
		_Text.text = loc_settext.GetText(key_text);
	}

	// Update is called once per frame
	void Update () {
		// The hold timer only counts once the text is fully opaque.
		if(_ViewDelay > 0)
		{
			if (_TextColor.a < 1)
				_TextColor.a = Mathf.MoveTowards(_TextColor.a, 1, Time.deltaTime * 2);
            else
				_ViewDelay -= Time.deltaTime;
        }
		else{
			if (_TextColor.a > 0)
				_TextColor.a = Mathf.MoveTowards(_TextColor.a, 0, Time.deltaTime * 2);
		}
		// Color is a struct, so the edited copy must be written back to the Text each frame.
		_Text.color = _TextColor;
	}
}
