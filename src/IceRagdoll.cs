/*
 * Logs the impulse of every collision this object receives; its Start and Update methods are
 * empty.
 */
using UnityEngine;

public class IceRagdoll : MonoBehaviour {

    void Start () {
		
	}
	
	void Update () {
		
	}

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log(collision.impulse);
    }
}
