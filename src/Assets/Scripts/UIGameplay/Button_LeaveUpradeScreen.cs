using UnityEngine;

/// <summary>
/// Start and Update have empty bodies, so attaching this changes nothing.
/// </summary>
public class Button_LeaveUpradeScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
