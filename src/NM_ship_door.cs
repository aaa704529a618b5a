/*
 * Ends the ship sequence when the player reaches this door. Entering its trigger hides the chasing
 * ship, fades the view, grants the achievement if a Steam controller exists and tells the scene
 * loader the run was won. Update activates the character object and sets its Up flag once the door
 * is open.
 */
using UnityEngine;
using System.Collections;

public class NM_ship_door : MonoBehaviour {
	private Player_Lite _Player;
	private NM_ship _Ship;
	private bool Open;
	public GameObject _Krol;
	private Coroutine ENDcor;
	// Use this for initialization
	void Start () {
		_Player = FindObjectOfType<Player_Lite> ();
		_Ship = FindObjectOfType<NM_ship> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Scale grows with distance, one unit per ten metres and never below 1, so at 40 m the
		// door is four times its size, and within 10 m it is at normal size.
		transform.localScale = Vector3.one*Mathf.Max(Vector3.Distance (transform.position, _Player.transform.position)/10,1);
		if (Open) {
			if (!_Krol.activeSelf) {
				_Krol.SetActive (true);
				_Krol.GetComponent<Animator> ().SetBool ("Up", true);
			}
		}
	}
	void OnTriggerEnter (Collider other){
		if (other.CompareTag ("Player")) {
			_Ship.gameObject.SetActive(false);
			_Player._PEC.EyeFade (true);
			_Player._EndNM = true;
			Open = true;
			SteamController _SC = FindObjectOfType<SteamController> ();
			if (_SC != null) {
				_SC.AchievementManager ("ACHIEVEMENT_14");
			}
			
			FindObjectOfType<LoadSceneInScene> ().ESC (true);
		}
	}
	IEnumerator ENDc(){
		yield return new WaitForSeconds (2);

		FindObjectOfType<LoadSceneInScene> ().ESC (true);
	}
}
