/*
 * Runs a melee fight in which the player, after an animated pickup, swings a held object at
 * zombies while a health bar shows the damage taken. Start locks the player into the item-taking
 * state and runs StandUp. StandUp waits on the base animator layer, attaches the object to the
 * right-hand item point and eases it into a grip pose before handing control back. A click starts
 * shootC, which makes the object's collider solid only during part of the swing on animator layer
 * 1. Update ends the run as a loss when health reaches zero or the player dies. It ends it as a
 * win once the spawner's remaining-zombie count drops to zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NM_ZA_Bur : MonoBehaviour {
	public Player_Lite _Player;
	public GameObject _Bur;
	private Collider _BurCol;
	public Image _HPimg;
	private float _HP = 100;
	private bool _SootStart;
	public NM_snowball_ZombieSpawner _ZS;
	private int shoot_state;
	private Coroutine shootCor;
	public AudioClip[] _PopadanieSound;
	// Use this for initialization
	void Start () {
		_Player = gameObject.GetComponent<Player_Lite> ();
		_Player._HeadLook.BlockControlOff ();
		_Player.getitem = true;
		StartCoroutine (StandUp ());
		_Player._PEC.CloseEye (1);
		_BurCol = _Bur.GetComponent<Collider> ();
		_ZS = FindObjectOfType<NM_snowball_ZombieSpawner> ();
	}
	IEnumerator StandUp(){
		yield return new WaitUntil (() => _Player._Animator.GetCurrentAnimatorStateInfo (0).IsName ("GiveBur"));
		// The object is re-parented only after 20% of GiveBur, and the pose blend starts at 35%,
		// so the hand has reached it before it is moved.
		yield return new WaitUntil (() => _Player._Animator.GetCurrentAnimatorStateInfo (0).normalizedTime>0.2f);
		_Bur.transform.SetParent (_Player._PlayerIK._PointForItemR.transform);
		yield return new WaitUntil (() => _Player._Animator.GetCurrentAnimatorStateInfo (0).normalizedTime>0.35f);
		Vector3 prePos=_Bur.transform.localPosition;
		Quaternion preRot=_Bur.transform.localRotation;
		Vector3 newPos =new Vector3(0.001432f,0.001115f,0.000406f);
		Quaternion newRot =Quaternion.Euler(-174.862f,-100.228f,18.461f);
		float plerp = 0;
		// plerp grows by twice deltaTime, so the blend takes about half a second; the last step
		// may pass 1, which Lerp clamps to the target pose.
		while (plerp < 1f) {
			plerp += Time.deltaTime * 2;
			_Bur.transform.localPosition = Vector3.Lerp (prePos, newPos, plerp);
			_Bur.transform.localRotation = Quaternion.Lerp (preRot, newRot, plerp);
			yield return null;
		}
		yield return new WaitUntil (() => _Player._Animator.GetCurrentAnimatorStateInfo (0).IsName ("Idle"));
		_Player.getitem = false;
	}
	// Update is called once per frame
	void Update () {
		// shootCor stays set until the swing reaches Idle or Walk on layer 1, so clicks during a
		// swing are ignored.
		if (Input.GetKeyDown (KeyCode.Mouse0)&&shootCor==null) {
			shootCor = StartCoroutine (shootC ());
		}
		// END disables this component, so this loss path runs once rather than every frame.
		if (_Player._Dead||_HP<=0) {
			_Player._Dead = true;
			END ();
		}
		if (_ZS.GetZcountD () <= 0) {
			WinEND ();
		}
		// Health runs from 100 down, so 100 fills the bar and 40 shows it at 0.4.
		_HPimg.fillAmount = _HP / 100;
	}
	IEnumerator shootC(){
		// The value sent is the one before the increment, so clicks send 0, 1, 2, 0, and so on,
		// cycling the three swing variants.
		_Player._Animator.SetFloat ("ShootState", shoot_state);
		shoot_state ++;
		if (shoot_state > 2) {
			shoot_state = 0;
		}
		_Player._Animator.SetTrigger ("Shoot");
		yield return new WaitUntil (() => _Player._Animator.GetCurrentAnimatorStateInfo (1).IsName ("Shoot0") ||
		_Player._Animator.GetCurrentAnimatorStateInfo (1).IsName ("Shoot1") ||_Player._Animator.GetCurrentAnimatorStateInfo (1).IsName ("Shoot2") );
		yield return new WaitUntil (() => _Player._Animator.GetCurrentAnimatorStateInfo (1).normalizedTime > 0.3f);
		// The collider is solid only between 30% and 50% of the swing and is a trigger otherwise,
		// so it strikes only in that window.
		_BurCol.isTrigger = false;
		yield return new WaitUntil (() => _Player._Animator.GetCurrentAnimatorStateInfo (1).normalizedTime > 0.5f);
		_BurCol.isTrigger = true;
		yield return new WaitUntil (() => _Player._Animator.GetCurrentAnimatorStateInfo (1).IsName ("Idle")||_Player._Animator.GetCurrentAnimatorStateInfo (1).IsName ("Walk"));
		shootCor = null;

	}
	void InDamage(float dmg){
		_HP -= dmg;
		// Random.Range with ints excludes the upper bound, so any clip in the array can be chosen.
		_Player._PAS._HeadAS.PlayOneShot (_PopadanieSound [Random.Range (0, _PopadanieSound.Length)]);
	}
	void END(){
		_Player._PEC.EyeFade (true);
		if (_Player._InWater) {
			_Player._HUD._Fade.gameObject.SetActive (true);
		}
		FindObjectOfType<LoadSceneInScene> ().ESC (false);
		enabled = false;
	}
	void WinEND(){
		// Win only counts if the player has not died, so a death in the same frame keeps the loss.
		if (_Player._Dead == false) {
			SteamController _SC = FindObjectOfType<SteamController> ();
			if (_SC != null) {
				_SC.AchievementManager ("ACHIEVEMENT_16");
			}
			_Player._PEC.EyeFade (true);
			_Player.getitem = true;
			FindObjectOfType<LoadSceneInScene> ().ESC (true);
			enabled = false;
		}
	}
}
