using UnityEngine;

public class WorldController_NM : MonoBehaviour {

	// Use this for initialization
	void Start () {
	   
	}
	
	// Update is called once per frame
	void Update () {
	   
	}
}
