using UnityEngine;

public class NM_ship : MonoBehaviour {
	private Player_Lite _Player;
	public AudioSource _AS;
	public AudioClip[] _Boom;
	public ParticleSystem _PS;
	public float _Speed = 20f;
	// Use this for initialization
	void Start () {
		_Player = FindObjectOfType<Player_Lite> ();
		_Player.OnRagDoll (); 
	}
	
	// Update is called once per frame
	void Update () {
		float dist = Vector3.Distance (_Player.transform.position, transform.position);
		if (dist < 150) {
			// Within 150 units the second argument runs from 10 at distance 150 up to 40 at
			// contact, so the wave grows as the ship closes in.
			_Player._HeadLook.SetWave (10f, (200f - dist) / 5f);
		}
		float angle = 0;
		Vector3 target = Vector3.Normalize (_Player.transform.position - transform.position);
		// The sign of the x difference picks the side, because Vector3.Angle alone only returns
		// 0..180 degrees.
		float diff=Vector3.forward.x - target.x;
		if (diff < 0) {
			angle = Vector3.Angle (Vector3.forward, target);
		} else {
			angle = 360f - Vector3.Angle (Vector3.forward, target);
		}

		transform.rotation = Quaternion.Euler (0f, angle, 0f);
		// The ship always steers straight at the player on the Y axis only, so any height
		// difference is never closed.
		transform.position += transform.forward * _Speed * Time.deltaTime;
	}

	void OnTriggerEnter (Collider other){
		if (other.CompareTag ("Player")) {
			_Player._Dead = true;
		} else {
			// The sound is parented to the struck object so it follows it; every non-player
			// trigger spawns a new source, gone once its sound has played.
			AudioSource AS=Instantiate (_AS.gameObject, other.transform.position, other.transform.rotation, other.transform).GetComponent<AudioSource>();
			AudioClip boom = _Boom [Random.Range (0, _Boom.Length)];
			AS.PlayOneShot (boom);
			Destroy (AS.gameObject, boom.length);
			_PS.Play ();
		}
			
	}
}
