/*
 * Slows game time for slowDuration seconds, timed with ChronometerMode.REALTIME. StartSlowTime
 * enables TimeManager slow motion and scales the player's movement to match. StopSlowTime restores
 * both, then CancelAbility destroys the Chronometer and the object deactivates.
 */
using UnityEngine;

public class SA_SlowTime : InstantAbility
{
    private Chronometer chrono;
    public float slowDuration;

    public override void TriggerAbility()
    {
        chrono = gameObject.AddComponent<Chronometer>();
        chrono.Init(slowDuration, ChronometerMode.REALTIME, StopSlowTime);
        StartSlowTime();
    }

    public void StartSlowTime()
    {
        Debug.Log("It's Slow Time !");
        gameObject.SetActive(true);
        TimeManager.Instance.EnableSlowMo();
        // A zero slowed scale is skipped, so the movement multiplier is left unchanged instead of
        // being set to 0.
        if (TimeManager.Instance.SlowedTimeScale != 0)
        {
            PlayerControl.Instance.SetMovementMultiplier(TimeManager.Instance.SlowedTimeScale);
        }
        if (chrono != null)
        {
            chrono.StartChrono();
        }
    }

    public void StopSlowTime()
    {
        Debug.Log("Slow Time Mode OFF");
        TimeManager.Instance.DisableSlowMo();
        PlayerControl.Instance.SetMovementMultiplier(1);
        if (chrono != null)
        {
            chrono.StopChrono();
        }
        CancelAbility();
        // The object is deactivated last, after CancelAbility has removed the timer.
        gameObject.SetActive(false);
    }

    public override void CancelAbility()
    {
        if (chrono != null && chrono.running)
        {
            StopSlowTime(); // stops the chrono, then comes back here to destroy it
        }
        if (chrono != null)
        {
            Destroy(chrono);
            chrono = null;
        }
    }
}
