/*
 * Plays a click when the EventSystem on this object selects a UI Button, then clears the
 * selection. It reuses this object's AudioSource or adds one.
 */
using UnityEngine;

public class ClickSound : MonoBehaviour {
	UnityEngine.EventSystems.EventSystem _ES;
	AudioSource _AS;
	public AudioClip _AC;
	public AudioClip _AEnter;

	// Use this for initialization
	void Start () {
		_ES = gameObject.GetComponent<UnityEngine.EventSystems.EventSystem>();
		if(gameObject.GetComponent<AudioSource>()){
			_AS = gameObject.GetComponent<AudioSource>();
		}
		else
		{
			_AS = gameObject.AddComponent<AudioSource>();
		}
	}

	// Update is called once per frame
	void Update () {
		// Nothing is selected, so there is nothing to click.
		if(_ES.currentSelectedGameObject == null)
		{
			return;
		}
		if(_ES.currentSelectedGameObject.GetComponent<UnityEngine.UI.Button>())
		{
			_AS.PlayOneShot(_AC);
			// Clearing the selection stops the clip repeating every frame and lets the next press
			// select again.
			_ES.SetSelectedGameObject(null);
		}
	}
}
