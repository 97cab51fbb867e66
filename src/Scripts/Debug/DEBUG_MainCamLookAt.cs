using UnityEngine;

public class DEBUG_MainCamLookAt : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Faces the player every frame, so PlayerControl.Instance must be set.
        transform.LookAt(PlayerControl.Instance.transform.position);

    }
}
