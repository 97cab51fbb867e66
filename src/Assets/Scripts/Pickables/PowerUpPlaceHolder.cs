/*
 * Pickup placeholder that decides on Start which PowerUp component, if any, to attach to its own
 * GameObject: either a forced type with ForceDuration or a random roll. When the attached power-up
 * is touched, TriggerPickUp pulses and lifts the placeholder, stores the power-up with
 * PowerUpManager, and flies the placeholder toward the power-up button while shrinking it.
 */
using System;
using UnityEngine;

public class PowerUpPlaceHolder : Snappable
{
	public ParticleSystem PickUpParticles;
	public AudioClip PickUpSound;

	public bool ForcePowerUpType = false;
	public PowerUpType TypeForced = PowerUpType.PU_UNDEFINED;
	public int ForceDuration = 12;

	void Start()
	{
		if (ForcePowerUpType) 
		{
			if (TypeForced == PowerUpType.PU_UNDEFINED) {
				// An undefined forced type becomes one of enum values 0 to 4, since the integer
				// Range(0,5) excludes 5.
				TypeForced = (PowerUpType)UnityEngine.Random.Range (0, 5);
			}
			ReplaceWithPowerUp (TypeForced, ForceDuration);
		}
		else
		{
			TryReplaceWithPowerUp ();
		}
	}

	public void TryReplaceWithPowerUp()
	{
		
		// Rolls 0 to 99 against PowerUpApparitionPercentage; above it, the placeholder is hidden
		// and nothing is attached.
		if (UnityEngine.Random.Range(0, 100) > GameConstants.PowerUpApparitionPercentage )
		{
			gameObject.SetActive (false);
			return;
		}
		
		// This random draw covers enum values 0 to 3 only.
		PowerUpType puType = (PowerUpType)UnityEngine.Random.Range (0, 4);

		ReplaceWithPowerUp (puType, GameConstants.PowerUpDuration);
	}


	public void ReplaceWithPowerUp(PowerUpType puType, int duration)
	{
		switch (puType) 
		{
		case PowerUpType.PU_CAMO:
			PowerUp powerUp = gameObject.AddComponent<PU_Camo> ();
			powerUp.Appearance = this;
			powerUp.Duration = duration;
			break;

		case PowerUpType.PU_CLONE:
			powerUp = gameObject.AddComponent<PU_Clone> ();
			powerUp.Appearance = this;
			powerUp.Duration = duration;
			break;

		case PowerUpType.PU_MAKE_IT_RAIN:
			// Orb rain and pow get no Duration, because their TriggerPowerUp never reads it.
			powerUp = gameObject.AddComponent<PU_OrbRain> ();
			powerUp.Appearance = this;
			break;

		case PowerUpType.PU_POW:
			powerUp = gameObject.AddComponent<PU_Pow> ();
			powerUp.Appearance = this;
			break;


		case PowerUpType.PU_SPEED:
			powerUp = gameObject.AddComponent<PU_Speed> ();
			powerUp.Duration = duration;
			powerUp.Appearance = this;
			break;

		default:
			Debug.LogError ("ERROR WITH TYPE OF POWER UP");
			break;
			
		}

	}

	public void TriggerPickUp(PowerUp pu)
	{
		SoundManager.Instance.Play (PickUpSound);
		LeanTween.cancel (gameObject);
		LeanTween.moveLocalY (gameObject, 15, 0.2f);
		LeanTween.scale (gameObject, new Vector3 (1.5f, 1.5f, 1.5f), 0.1f).setLoopPingPong (2).setOnComplete ((x) => 
			{ 
				PickUpParticles.Play(); 
				SoundManager.Instance.Play(SoundManager.Instance.PowerUpSound);
				FXManager.Instance.HeavyScreenShake();
				PowerUpManager.Instance.StorePowerUp(pu);
				LeanTween.move(this.gameObject, Button_AvailablePowerUp.Instance.WorldPosition , 0.5f );
				LeanTween.scale (this.gameObject, Vector3.zero, 0.5f).setOnComplete((w) =>
					{
					});
			});

		EventManager.Instance.FireEvent (EventType.PICKUP_POWERUP);
	}

}
