using UnityEngine;

public class FingerTapAnimation : MonoBehaviour
{
    public GameObject fingerSprite;
    public GameObject fingerSplash;
    /// <summary>
    /// Starting at -1 makes the first Update play a tap straight away.
    /// </summary>
    float lastTap = -1f;

    /// <summary>
    /// Collects the finger sprite and its tap splash child on Start
    /// </summary>
    void Start()
    {
        fingerSprite = this.gameObject;
        fingerSplash = transform.Find("Tap Splash").gameObject;
    }
    /// <summary>
    /// Plays a finger tap every half second
    /// </summary>
    void Update()
    {
        // A tap sequence lasts 0.2 + 0.1 + 0.2 = 0.5s, so a new tap starts as the previous one
        // ends.
        if (Time.time > lastTap + .5f)
        {
            MakeFingerTap();
            lastTap = Time.time;
        }
    }
    /// <summary>
    /// Does the fingersprite move animation
    /// to simulate a tap
    /// </summary>
    void MakeFingerTap()
    {
        fingerSprite.gameObject.SetActive(true);
        LeanTween.scale(fingerSprite.gameObject, new Vector3(.75f, .75f, .75f), 0.2f)
        .setOnComplete(delegate (object w)
        {
            fingerSplash.SetActive(true);
            // Scaling to the same size holds the pressed pose for 0.1s while the splash shows.
            LeanTween.scale(fingerSprite.gameObject, new Vector3(.75f, .75f, .75f), 0.1f)
            .setOnComplete(delegate (object t)
            {
                fingerSplash.SetActive(false);
                LeanTween.scale(fingerSprite.gameObject, Vector3.one, 0.2f);

            });
        });
    }
}
