using UnityEngine;

public class StatBGrotate : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // Turns at 2 degrees per second about the local Y axis, independent of frame rate.
        transform.Rotate(0, -(Time.deltaTime * 2), 0);
    }
}
