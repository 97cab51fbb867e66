/*
 * Pins the object's world rotation to its value at Start by writing it back every frame.
 */
using UnityEngine;

public class RotationCompensator : MonoBehaviour
{
	public Quaternion rotation;


	
	void Start ()
	{
		rotation = transform.rotation;
	}

	void Update ()
	{
		transform.rotation = rotation;
	}
}
