/*
 * Power-up that dresses the player as an enemy for a number of movements. TriggerPowerUp starts
 * the costume, arms the shared MovementTimer with Duration and CancelPowerUp as its callback, and
 * refreshes the timer display four times a second. CancelPowerUp undoes each of those steps.
 */
using UnityEngine;

public class PU_Camo : PowerUp
{
	public override PowerUpType Type 
	{
		get
		{
			return PowerUpType.PU_CAMO;
		}
	}

	public static MovementTimer CurrentChrono = new MovementTimer ();

	public override void TriggerPowerUp()
	{
		FXManager.Instance.PlayFeedbackText ("Camouflage", SoundManager.Instance.CamoStart);
		PlayerControl.Instance.StartEnemyCostume ();

		CurrentChrono.Init (Duration, CancelPowerUp);

		InvokeRepeating ("UpdateTimerDisplay", 0.0f, 0.25f);
	}

	public void UpdateTimerDisplay()
	{
		PowerUpTimer.Instance.DisplayTime (CurrentChrono.RemainingMovements -1, true);
	}

	public void CancelPowerUp()
	{
		SoundManager.Instance.Play (SoundManager.Instance.CamoEnd);
		PlayerControl.Instance.StopEnemyCostume ();
		CancelInvoke ("UpdateTimerDisplay");
		PowerUpTimer.Instance.DisplayTime (-1);
	}
}
