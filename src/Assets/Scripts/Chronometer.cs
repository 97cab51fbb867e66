/*
 * Countdown timer driven by Update. Init sets the duration, mode and finish callback but leaves
 * the timer stopped, and StartChrono begins counting. Each frame then subtracts the elapsed time,
 * and once remainingTime reaches zero the timer stops and calls finishAction.
 */
using UnityEngine;
using System;

public class Chronometer:MonoBehaviour{

    public float initialDuration;
    public float remainingTime;
    public Action finishAction;



    public bool running;

    public ChronometerMode mode;

    float lastRealtimeCheck;
    float realtimeCheck;



    public void Init (float time, ChronometerMode mode, Action finishAction) {
        initialDuration = time;
        remainingTime = time;
        this.mode = mode;
        this.finishAction = finishAction;
        this.running = false;
    }
	
    void Update () {
        if (!running) {
            return;
        }
        switch (mode) {
            case ChronometerMode.REALTIME:
                UpdateRealTime ();
                break;
            case ChronometerMode.SCALED:
                UpdateScaledTime ()
                ;
                break;
            default:
                UpdateRealTime ();
                break;
        }
        // Stopping before the callback lets finishAction restart the timer through Init and
        // StartChrono without being stopped again afterwards.
        if (remainingTime <= 0f) {
            StopChrono ();
            finishAction();
        }
    }

    public void StartChrono () {
        running = true;
        // Resets the real-time baseline, so time spent before starting or while stopped is not
        // subtracted.
        lastRealtimeCheck = Time.realtimeSinceStartup;
    }

    public void StopChrono () {
        running = false;
    }

    void UpdateRealTime () {
        realtimeCheck = Time.realtimeSinceStartup;
        // Unscaled time since the last check; unlike the SCALED path, which uses deltaTime, it
        // ignores Time.timeScale.
        remainingTime -= (realtimeCheck - lastRealtimeCheck);
        lastRealtimeCheck = realtimeCheck;
    }

    public void UpdateScaledTime () {
        remainingTime -= Time.deltaTime;
    }
}
