using UnityEngine;


public class UIHACK : MonoBehaviour {
	
	public int n;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Runs on the first frame only, because the component removes itself right after.
		UIGameplayController.Instance.ShowScreen(n);
		Destroy(this);
	}
}
