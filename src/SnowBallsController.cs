/*
 * Lets the player pick up and throw snowballs, one at a time. A 1.2-unit camera ray sets the HUD
 * prompt for Item targets, and pressing Use on one starts GetSnowball. The GetSnowballEvent and
 * ShootEvent animation events create the held ball and launch it. ReSleep and EndSleep are the
 * loss and win exits the tent calls.
 */
using UnityEngine;
using System.Collections;

public class SnowBallsController : MonoBehaviour {
	private int SnowballsCount;
	public Player_Lite _Player;
	private RaycastHit _RayUse;
	public GameObject _Snowball;
	private GameObject _InstantSnowball;
	public float _SnowballForce=100;
	private LoadSceneInScene _LSIS;
	private Coroutine GetSnowballCor;
	// Use this for initialization
	void Start () {
		_Player = transform.GetComponent<Player_Lite> ();
		_LSIS = FindObjectOfType<LoadSceneInScene> ();
	}
	
	// Update is called once per frame
	void Update () {
		Ray ray = new Ray (_Player._Cam.transform.position, _Player._Cam.transform.forward);
		if (Physics.Raycast (ray, out _RayUse, 1.2f)) {
			if (_RayUse.collider.CompareTag ("Item")) {
				_Player._HUD._InfoTargetText = loc_settext.GetText("Get");
			}
		} else {
			// The prompt is cleared only when the ray hits nothing; hitting a non-Item object
			// keeps the previous text.
			_Player._HUD._InfoTargetText = string.Empty;
		}
		// ShootB is true only on the click frame and only while a ball is held.
		if (Input.GetKeyDown (KeyCode.Mouse0)&&SnowballsCount>0) {
			_Player._Animator.SetBool ("ShootB", true);
		} else {
			_Player._Animator.SetBool ("ShootB", false);
		}
		if (Input.GetKeyDown (ControllSettings._Use)) {
			if (_RayUse.collider != null) {
				// A pickup starts only with empty hands and no pickup already running.
				if (SnowballsCount < 1 && GetSnowballCor == null) {
					if (_RayUse.collider.CompareTag ("Item")) {
						GetSnowballCor=StartCoroutine (GetSnowball (_RayUse.transform));
					}
				}
			}

		}
		// IdleState 1 selects the holding idle while a ball is in hand.
		if (_InstantSnowball != null) {
			_Player._Animator.SetFloat ("IdleState", 1);
		} else {
			_Player._Animator.SetFloat ("IdleState", 0);
		}
	}
	public void ShootEvent(){
		_InstantSnowball.transform.SetParent (null);
		// The ball is shifted 0.14 units to the player's left before release.
		_InstantSnowball.transform.position -= _Player.transform.right*0.14f;
		_InstantSnowball.GetComponent<Rigidbody> ().isKinematic = false;
		// The impulse is camera forward tilted up by 0.16, times _SnowballForce; looking level at
		// 100 gives 100 forward and 16 up. It is applied at the player's position, not the ball's,
		// so it can also spin the ball.
		_InstantSnowball.GetComponent<Rigidbody> ().AddForceAtPosition ((_Player._Cam.transform.forward+Vector3.up*0.16f) * _SnowballForce, _Player.transform.position, ForceMode.Impulse);
		_InstantSnowball = null;
		SnowballsCount--;
	}
	public void GetSnowballEvent(){
		_InstantSnowball = Instantiate (_Snowball, _Player._PlayerIK._PointForItemR.transform);
		_InstantSnowball.transform.position = _Player._PlayerIK._PointForItemR.transform.position + _Player._PlayerIK._PointForItemR.transform.up * 0.05f;
		SnowballsCount++;
	}
	IEnumerator GetSnowball (Transform sbt){
		_Player._Animator.SetBool ("GetSnow", true);
		_Player.reloaditem = true;

		Vector3 prePos = transform.position;
		// The target point lies 0.8 units from the ball on the player's side, at the player's own
		// height.
		Vector3 newPos = sbt.position+Vector3.Normalize(transform.position-sbt.position)*0.8f;
        newPos.y = transform.position.y;
		float plerp = 0;
		while (plerp < 1) {
			// plerp grows by five times deltaTime, so the slide takes about 0.2 seconds.
			plerp+=Time.deltaTime*5f;
			transform.position = Vector3.Lerp (prePos, newPos, plerp);
			yield return null;
		}
		yield return new WaitUntil (() => _Player._Animator.GetCurrentAnimatorStateInfo (0).IsName ("TakeSnowBall"));
		_Player._Animator.SetBool ("GetSnow", false);
		_Player.reloaditem = false;
		GetSnowballCor = null;
	}
	public void ReSleep(){
		_Player._PEC.EyeFade (true);
		_LSIS.ReSleep ();
	}
	public void EndSleep(){
		SteamController _SC = FindObjectOfType<SteamController> ();
		if (_SC != null) {
			_SC.AchievementManager ("ACHIEVEMENT_15");
		}
		_Player._PEC.EyeFade (true);
		_LSIS.ESC (true);
	}
}
