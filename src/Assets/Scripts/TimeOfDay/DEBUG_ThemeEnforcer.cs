using UnityEngine;

public class DEBUG_ThemeEnforcer:MonoBehaviour{

    public int Theme;

	// Use this for initialization
	void Start () {
	    // Applies the chosen theme at start, with no transition.
	    ThemeManager.Instance.ShowThemeInstantly(Theme);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
