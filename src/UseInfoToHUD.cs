/*
 * Caches the localized text for _INFOkey at Start or on UpdateText, and GetInfo returns it.
 */
using UnityEngine;

public class UseInfoToHUD : MonoBehaviour {

	public string _INFO    = "null";
	public string _INFOkey = "Play";

	public string GetInfo(){
		return _INFO;
	}

	void Start () {
		UpdateText();
	}

	public void UpdateText(){
		_INFO = loc_settext.GetText(_INFOkey);
	}

	
}
