using UnityEngine;

/// <summary>
/// Holds a light object reference and has no behaviour of its own.
/// </summary>
public class FlashLightItemLight : MonoBehaviour {

    public GameObject _Light;

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
