/*
 * Speed power-up: it sets the player's PowerUpMultiplier to 0.3 and turns on slow motion and a
 * vignette for Duration seconds of real time. CancelPowerUp, the chronometer's callback, restores
 * all three. The static RunningChrono tracks the newest boost, so a second pickup can absorb the
 * remaining time of the first.
 */
using UnityEngine;

public class PU_Speed : PowerUp
{
	public override PowerUpType Type 
	{
		get
		{
			return PowerUpType.PU_SPEED;
		}
	}

	public override bool IsReadyNow 
	{
		get
		{
			if (Time.timeScale == 1.0f)
			{
				return true;
			}
			return false;
		}
	}

	static Chronometer RunningChrono;

	private Chronometer CurrentChrono;

	public override void TriggerPowerUp()
	{
		FXManager.Instance.PlayFeedbackText ("Speed boost!");
		PlayerControl.Instance.PowerUpMultiplier = 0.3f;
		TimeManager.Instance.EnableSlowMo ();
		
		CurrentChrono = gameObject.AddComponent<Chronometer> ();

		float alreadyElapsed = 0;
		if (RunningChrono != null)
		{			
			// Stacking: with 4 s left and a Duration of 12, the new chronometer runs 16 s. The old
			// chronometer is stopped and its display polling cancelled.
			alreadyElapsed = RunningChrono.remainingTime;
			RunningChrono.StopChrono ();
			RunningChrono.GetComponent<PU_Speed> ().CancelInvoke ("UpdateTimerDisplay");
		}
		RunningChrono = CurrentChrono;

		CurrentChrono.Init (Duration + alreadyElapsed, ChronometerMode.REALTIME, CancelPowerUp);
		CurrentChrono.StartChrono ();

		FXManager.Instance.ShowVignette();

		InvokeRepeating("UpdateTimerDisplay", 0.0f, 0.25f);
	}


	public void UpdateTimerDisplay()
	{
		PowerUpTimer.Instance.DisplayTime ((int)CurrentChrono.remainingTime);
	}

	public void CancelPowerUp()
	{
		TimeManager.Instance.DisableSlowMo ();
		FXManager.Instance.HideVignette ();
		PlayerControl.Instance.PowerUpMultiplier = 1.0f;	
		CancelInvoke ("UpdateTimerDisplay");
	}
}
