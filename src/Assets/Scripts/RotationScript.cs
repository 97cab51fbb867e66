/*
 * Spins the object at rotationSpeed degrees per second on each axis, scaled by frame time.
 */
using UnityEngine;

public class RotationScript : MonoBehaviour {

    public Vector3 rotationSpeed;
    private float startingRotationSpeed;

    public float maxRotationSpeed;
    public float speedVariation = 0.2f;

    public bool speedUp;
    bool speedDown;

    Transform selfTransform;

	// Use this for initialization
	void Start () {

        selfTransform = this.transform;

	}
	
	// Update is called once per frame
	void Update () {

        // For example, rotationSpeed.y of 90 at 0.02 s per frame turns the object 1.8 degrees that
        // frame.
        selfTransform.Rotate(rotationSpeed.x * Time.deltaTime, rotationSpeed.y * Time.deltaTime, rotationSpeed.z * Time.deltaTime);

	}


}
