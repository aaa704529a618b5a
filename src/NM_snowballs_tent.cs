/*
 * Tracks the tent's health and shows it on the UI. The snowball fight is lost through the
 * controller's ReSleep when health reaches zero. It is won through EndSleep once no zombies remain
 * and health is still above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class NM_snowballs_tent : MonoBehaviour {
	NM_snowball_ZombieSpawner _ZS;
	public Text _HDui;
	private float _HP = 100;
	// Use this for initialization
	public void InDamage(int damage){
		_HP -= damage;
	}
	void Start () {
		_ZS = GetComponent<NM_snowball_ZombieSpawner> ();
	}
	
	// Update is called once per frame
	void Update () {
		// The "0." format rounds to a whole number, so 87.6 shows as 88.
		_HDui.text = loc_settext.GetText ("Tent") + ": " + _HP.ToString ("0.");
		if (_HP <= 0) {
			END ();
		}
		if (_ZS.GetZcountD () <= 0) {
			WinEND ();
		}
	}
	void END(){
		FindObjectOfType<SnowBallsController> ().ReSleep ();
	}
	void WinEND(){
		if (_HP > 0) {
			FindObjectOfType<SnowBallsController> ().EndSleep ();
		}
	}
}
