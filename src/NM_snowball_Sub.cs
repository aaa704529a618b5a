using UnityEngine;

public class NM_snowball_Sub : MonoBehaviour {
	public AudioSource _AS1;
	public AudioSource _AS2;
	public AudioClip _AC;
	public AudioClip _AC2;
	private int ACid;

	// Use this for initialization
	void Start () {
	   
	}
	
	// Update is called once per frame
	void Update () {
	   
	}
	void InDamage(){
		_AS1.Stop ();
		_AS2.Stop ();
		// The first hit plays _AC, and every later hit plays _AC2.
		if (ACid == 0) {
			_AS1.clip = _AC;
			_AS2.clip = _AC;

		} else {
			_AS1.clip = _AC2;
			_AS2.clip = _AC2;
		}
		ACid++;
		_AS1.Play ();
		_AS2.Play ();
	}
}
