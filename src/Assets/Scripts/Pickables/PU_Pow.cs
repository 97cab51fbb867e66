/*
 * Power-up that drops a Bomb prefab at the player and grows it to 1.25 scale over 0.25 s. When
 * that tween ends, it sets a blast radius of 20 and detonates the bomb.
 */
using UnityEngine;

public class PU_Pow : PowerUp
{
	public override PowerUpType Type 
	{
		get
		{
			return PowerUpType.PU_POW;
		}
	}
	
	public override void TriggerPowerUp()
	{
		FXManager.Instance.PlayFeedbackText ("POW!!", SoundManager.Instance.CamoStart, 1.0f);

		GameObject bombGO = GameObject.Instantiate (Resources.Load ("Bomb"), PlayerControl.Instance.transform.position, Quaternion.identity) as GameObject;

		LeanTween.scale (bombGO, new Vector3 (1.25f, 1.25f, 1.25f), 0.25f).setLoopOnce ().setOnComplete (
			(t) => 
			{
				Debug.LogError ("BOOM");
				bombGO.GetComponent<Bomb> ().BlastRadius = 20;
				bombGO.GetComponent<Bomb> ().Detonate ();
			}
		);

	}
}
