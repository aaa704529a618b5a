/*
 * Handles a thrown snowball's first collision; _FirstContact makes it ignore every later one.
 * Hitting anything but the player freezes its body and pushes nearby rigidbodies outward. A zombie
 * root then gets InDamage with no argument and the ball is removed, while any other root gets
 * InDamage with 10.
 */
using UnityEngine;

public class NM_snowball : MonoBehaviour {
	private Rigidbody _RB;
	public bool _FirstContact;
	private RaycastHit[] rhit;
	 
	// Use this for initialization
	void Start () {
		_RB = GetComponent<Rigidbody> ();
	}
	void OnCollisionEnter(Collision collision){
		if (_FirstContact) {
			return;
		}
		if (!collision.collider.CompareTag ("Player")) {
			_RB.isKinematic = true;
			// The zombie's InDamage takes no parameter, which is why this call passes none, unlike
			// the one below.
			if (collision.transform.root.CompareTag ("Zombie")) {
				collision.transform.root.SendMessage ("InDamage", SendMessageOptions.DontRequireReceiver);
				Ray ray = new Ray (transform.position, Vector3.one);
				// The sphere cast gathers bodies within a radius of 100, but the explosion radius
				// is 10, so only bodies within 10 units are pushed.
				rhit = Physics.SphereCastAll (ray, 100);
				if (rhit != null) {
					foreach (RaycastHit hit in rhit) {
						if (hit.rigidbody != null) {
							hit.rigidbody.AddExplosionForce (1000, transform.position, 10f);
						}
					}
				}
				Destroy (gameObject);
			} else {
				Ray ray = new Ray (transform.position, Vector3.one);
				rhit = Physics.SphereCastAll (ray, 100);
				if (rhit != null) {
					foreach (RaycastHit hit in rhit) {
						if (hit.rigidbody != null) {
							hit.rigidbody.AddExplosionForce (1000, transform.position, 10f);
						}
					}
				}
				collision.transform.root.SendMessage ("InDamage",10, SendMessageOptions.DontRequireReceiver);
			}

		}
		// When not destroyed, the ball stays where it hit, with its collider off, pinned to the
		// first contact point.
		GetComponent<Collider> ().enabled = false;
		transform.position = collision.contacts [0].point;
		_FirstContact = true;
	}
}
