/*
 * A MonoBehaviour whose Start and Update bodies are empty, so it adds no behavior.
 */
using UnityEngine;

public class NewBehaviourScript1 : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
