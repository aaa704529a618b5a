/*
 * Drops the player into the water-fall state on entering this trigger and on every frame this
 * object is higher than the player.
 */
using UnityEngine;

public class NM_waterSend : MonoBehaviour {
	private Player_Lite _Player;
	// Use this for initialization
	void Start () {
		_Player = FindObjectOfType<Player_Lite> ();
	}
	void OnTriggerEnter (Collider other){
		if (other.CompareTag ("Player")) {
			_Player.FallWater ();
		}
	}
	void Update(){
		if (transform.position.y > _Player.transform.position.y) {
			_Player.FallWater ();
		}
	}

}
