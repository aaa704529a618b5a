using UnityEngine;

public class NM_setTime : MonoBehaviour {
	public int MinTick = 540;
	public int MaxTick = 900;
	// Use this for initialization
	void Start () {
		// Random.Range with ints excludes the upper bound, so the result lies in
		// MinTick..MaxTick-1.
		FindObjectOfType<WorldController> ().MinTick = Random.Range (MinTick, MaxTick);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
