/*
 * Activates one of three difficulty layouts from the loader's level, using the first when no
 * loader exists or the level is unknown, and plays horn clips at random intervals during the
 * scene. On the player's death it plays the first clip, shows the HUD fade and asks the loader to
 * restart.
 */
using UnityEngine;

public class NM_ship_setHARD : MonoBehaviour {
	public GameObject _Hard0;
	public GameObject _Hard1;
	public GameObject _Hard2;
	public LoadSceneInScene _LSIS;
	public Player_Lite _Player;
	public AudioSource _AS;
	public AudioClip[] _Gudok;
	private float _TimeToGudok;
	private bool ESCcalled;
	// Use this for initialization
	void Start () {
		_LSIS = FindObjectOfType<LoadSceneInScene> ();
		_Player = FindObjectOfType<Player_Lite> ();
		if (_LSIS != null) {
			if (_LSIS) {
				switch (_LSIS.GetHARD ()) {
				case 0:
					_Hard0.gameObject.SetActive (true);
					break;
				case 1:
					_Hard1.gameObject.SetActive (true);
					break;
				case 2:
					_Hard2.gameObject.SetActive (true);
					break;

				default:
					_Hard0.gameObject.SetActive (true);
					break;
				}
			}
		} else {
			_Hard0.gameObject.SetActive (true);  
		}
	}
	void Update(){
		// ESCcalled makes the death response run once even though _Dead stays true.
		if (_Player._Dead&&!ESCcalled) {
			_AS.PlayOneShot (_Gudok [0]);
			ESCcalled = true;
			ESC (false);
		}
		// The timer starts at zero, so a horn sounds on the first frame; later gaps are whole
		// seconds from 10 to 19, since the int Range excludes 20.
		_TimeToGudok -=Time.deltaTime;
		if (_TimeToGudok < 0) {
			_AS.PlayOneShot (_Gudok [Random.Range(0,_Gudok.Length)]);
			_TimeToGudok = Random.Range (10, 20);
		}
	}
	public void ESC (bool win){
		_Player._HUD._Fade.gameObject.SetActive (true);
		RestartLVL ();
	}
	void RestartLVL ()
	{
		// Without a loader only the fade is shown and nothing restarts.
		if (_LSIS != null) {
			_LSIS.ReSleep ();
		}
	}
}
