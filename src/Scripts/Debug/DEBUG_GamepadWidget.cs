using UnityEngine;

public class DEBUG_GamepadWidget : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
        // Shown only when gamepad buttons are enabled in the user config.
        if(!UserConfig.GamepadButtons)
        {
            gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
