/*
 * Hides the player as a bush for morphDuration seconds of scaled time. TriggerAbility adds a
 * Chronometer that calls StopMorphing when it ends. StartMorphing then activates this object, sets
 * BushState to HIDDEN and starts the timer. StopMorphing reverses these steps, then CancelAbility
 * destroys the Chronometer.
 */
using UnityEngine;

public class SA_MorphBush : InstantAbility
{
    private Chronometer chrono;
    public float morphDuration;

    public override void TriggerAbility()
    {
        chrono = gameObject.AddComponent<Chronometer>();
        chrono.Init(morphDuration, ChronometerMode.SCALED, StopMorphing);
        StartMorphing();
    }

    public void StartMorphing()
    {
        Debug.Log("George W. Mode ON");
        gameObject.SetActive(true);
        PlayerControl.Instance.BushState = MovableState.HIDDEN;
        if (chrono != null)
        {
            chrono.StartChrono();
        }
    }

    public void StopMorphing()
    {
        Debug.Log("George W. Mode OFF");
        gameObject.SetActive(false);
        PlayerControl.Instance.BushState = MovableState.NORMAL;
        if (chrono != null)
        {
            chrono.StopChrono();
        }
        CancelAbility();
    }

    public override void CancelAbility()
    {
        if (chrono != null && chrono.running)
        {
            StopMorphing(); // stops the chrono, then comes back here to destroy it
        }
        // This runs whether or not the timer was still running, so an expired Chronometer is also
        // removed.
        if (chrono != null)
        {
            Destroy(chrono);
            chrono = null;
        }
    }
}
