/*
 * Power-up that shows feedback text and calls MakeItRain on the map section containing the
 * player's cached z.
 */
using UnityEngine;

public class PU_OrbRain : PowerUp
{

	public override PowerUpType Type 
	{
		get
		{
			return PowerUpType.PU_MAKE_IT_RAIN;
		}
	}
	
	public override void TriggerPowerUp()
	{
		FXManager.Instance.PlayFeedbackText ("Make it rain!");
		MapManager.Instance.GetMapSectionForZ((int)PlayerControl.CachedGridCase.z).MakeItRain ();
	}
}
