/*
 * Drives a HUD eye-overlay value, picking a target each frame from the world controller's weather
 * setting, glasses, hood and the wind direction relative to the camera. Start must run first: it
 * fetches sibling HeadLook_Lite and Player_Lite, finds the undwater component on the head camera,
 * and copies the HUD eye material so that writing "_A" changes only this copy. Update shows
 * _Boobles while _UndWater is set and otherwise disables the undwater component. CloseEye and
 * EyeFade let other code override the value.
 */
using UnityEngine;

public class PEC_Lite : MonoBehaviour {

	float OnGlassesFadeValue, OnGlassesFadeTarget, OnGlassesFadeSpeed = 1;
	public bool _BlurMenuIsOn;
	HeadLook_Lite _HeadLook;
	Player_Lite _Player;
	public bool _Glasses, _UndWater;
	undwater _UndwaterS;
	public GameObject _Boobles;
	public UnityEngine.UI.Image _UIBlur;
	Material _UIBlurMat, _UIEyeMat;
	/// <summary>
	/// _EyeVzyhTime is a countdown in seconds; the first snap comes 0.5 s after facing the wind.
	/// </summary>
	float _EyeTarget, _EyeValue, _EyeVzyhTime = 0.5f;
	bool _EyeFade;

	public float GetEyeValue(){
		return _EyeValue;
	}

	void Start () {
		_HeadLook = GetComponent<HeadLook_Lite>();
		_Player = GetComponent<Player_Lite>();
		_UndwaterS = _HeadLook._Cam.GetComponent<undwater>();
		_UIEyeMat = new Material (_Player._HUD._Eye.material);
		_Player._HUD._Eye.material = _UIEyeMat;
	}

	void Update () {
		if (ControllSettings._Cursor && _Player._InGameMenu._IsOpen) {
			OnBlurMenu ();
		} else {
			OffBlurMenu ();
		}
		if (_UndWater) {
			_Boobles.SetActive (true);
		} else if(_UndwaterS.enabled){
			_UndwaterS.enabled = false;
		}
		EyeControl ();
	}

	public void OnGlassesFade(bool on){
		OnGlassesFadeSpeed = 4;
		if (on) {OnGlassesFadeTarget = 1;} else {OnGlassesFadeTarget = 0;}
	}

	void OnBlurMenu(){
	}

	void OffBlurMenu(){
	}

	public void UndWaterOff(){
		_UndWater = false;
		_UndwaterS.enabled = false;
	}

	void OnDestroy(){
		UndWaterOff ();
	}

	void EyeControl (){
		if (!_EyeFade) {
			switch (_Player._WorldControler.WeatherSet) {
			case 2:
				if (_Glasses) {
					_EyeTarget = 0;
				} else if (_Player._Hood) {
					_EyeTarget = 0.1f;
				} else {
					_EyeTarget = 0.2f;
				}
				break;
			case 3:
				if (_Glasses) {
					_EyeTarget = 0;
				} else {
					EyeVzyh ();
				}
				break;
			default:
				_EyeTarget = 0;
				break;
			}
		} else if(_EyeFade) {
			_EyeTarget = 1;
		}
		// Moves at 0.5 per second, so 0 to 1 takes 2 s, and 1.5 from CloseEye takes 3 s back to 0.
		_EyeValue = Mathf.MoveTowards (_EyeValue, _EyeTarget, Time.deltaTime*0.5f);
		_UIEyeMat.SetFloat ("_A", _EyeValue);
	}

	float Wangle;

	void EyeVzyh(){
		// Example: wind 30, camera yaw 350 gives -320, wrapped to 40; that is outside 80–280, so
		// the target is 0.2.
		Wangle = _Player._WorldControler._WindAngle - _Player._Cam.transform.eulerAngles.y;
		if (Wangle > 360) {Wangle -= 360;}
		if (Wangle < 0) {Wangle += 360;}

		if (Wangle > 80 && Wangle < 280) {
			_EyeTarget = 0.5f;
			_EyeVzyhTime -= Time.deltaTime;
			// Snaps the value straight to 1, then re-arms the countdown for a random 1–4 s.
			if (_EyeVzyhTime < 0) {_EyeValue = 1;_EyeVzyhTime = Random.Range (1f, 4f);}
		}
		else {_EyeTarget = 0.2f;}
	}
	public void CloseEye(){
		_EyeValue = 1.5f;
	}
	public void CloseEye(float value){
		_EyeValue = value;
	}
	public void EyeFade(bool val){
		_EyeFade = val;
	}
}
