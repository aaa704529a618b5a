using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the scroll hint references; the fading itself is done in InventoryMain.
/// </summary>
public class ScrollUpDownInfo : MonoBehaviour {
	public Text img_ScrollUp;
	public Text img_ScrollDown;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
