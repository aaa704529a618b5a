using UnityEngine;

public class GameMenu : MonoBehaviour {
    public SettingsWindow _SW;

	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update ()
    {
        
        // This script only opens the settings window on Escape and never hides it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            _SW.Show();
        }


    }
}
