using UnityEngine;

public class RotateAround : MonoBehaviour {

    public Transform Target;

    protected Vector3 m_TargetPosition;

    public float Speed = 1;

	// Use this for initialization
	void Start () {
        // The target position is captured once here, so later moves of Target are not followed.
        this.m_TargetPosition = this.Target.position;
	}
	
	// Update is called once per frame
	void Update () {
        // Speed is in degrees per second about world up.
        this.transform.RotateAround(m_TargetPosition, Vector3.up,Time.deltaTime * Speed);
    }
}
