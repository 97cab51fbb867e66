using UnityEngine;

/// <summary>
/// Base type for overlays such as OverlayMoneyWidget; it defines no behaviour of its own.
/// </summary>
public class Overlay : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
