/*
 * Passes door collisions to the root BoxItem, with a volume of half the impact speed.
 */
using UnityEngine;

public class BoxDoorSound : MonoBehaviour {

	BoxItem bi;
	void Start () {
		bi = transform.root.GetComponent<BoxItem>();
	}

	void OnCollisionEnter(Collision col)
	{
		bi.PlayDoorSound(col.relativeVelocity.magnitude/2);
	}
}
