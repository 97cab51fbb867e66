/*
 * Map chest: on Start it either hides itself by chance or sets its orb count from the difficulty
 * of its map section. When the player touches it, a chain of tweens lifts it, opens the lid, fades
 * the lens flare in, pays orbs one at a time through GameManager.AddMoney over 1.5 s, then fades
 * and shrinks it away. StopFX saves the user collection after the payout.
 */
using System;
using UnityEngine;

public class Pickable_Chest : Pickable
{
	public GameObject TopLidGO;
	public LensFlare LensFlare;
	public GameObject OrbMeshGO;
	public int OrbsInChest;

	private MapSection m_MapSection;

	// Use this for initialization
	void Start ()
	{
		coll = GetComponent<BoxCollider> ();

		// Range(0,100) yields 0 to 99; if the constant were 30, rolls of 31 to 99 would hide the
		// chest. Chests carrying an EnemyChest component are always kept.
		if (UnityEngine.Random.Range(0, 100) > GameConstants.ChestApparitionPercentage && GetComponent<EnemyChest>() == null )
		{
			coll.enabled = false;
			gameObject.SetActive (false);
		}
		else
		{
			m_MapSection = MapManager.Instance.GetMapSectionForZ(Mathf.RoundToInt ((int)CurrentGridCase.z));
			OrbsInChest = SetOrbCountFromDifficulty (m_MapSection);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Player")) 
		{			
			// Play effect
			coll.enabled = false;

			// The collider is disabled first so a second trigger can't replay the effect.
			ApplyPickableEffect (); 

		}
	}

	/// <summary>
	/// A null section or an unknown type falls back to 5 orbs.
	/// </summary>
	public static int SetOrbCountFromDifficulty(MapSection s)
	{
		if (s == null) 
		{
			Debug.LogError ("Section is null. Can't set orbs in chest");
			return 5;
		}

		switch (s.m_SectionType) 
		{
		case SectionType.EASY:
			return	5;				

		case SectionType.MEDIUM:
			return	10;

		case SectionType.HARD:
			return	25;

		case SectionType.EXTREME:
			return	50;			

		default:
			Debug.LogError ("SectionType not recognized. Can't set orbs in chest");
			return	5;			
		}

	}

	float lastOrbFXTime ;

	public override void ApplyPickableEffect()
	{	

		SoundManager.Instance.Play (PickUpSound);
		LeanTween.cancel (gameObject);


		LeanTween.moveLocalY (gameObject, 15, 0.3f).setOnComplete ((ce) => {

			SoundManager.Instance.Play (SoundManager.Instance.ChestOpenSound);
			LeanTween.rotateLocal (TopLidGO, new Vector3 (-90, 0, 0), 0.2f).setEase (LeanTweenType.easeInOutCubic);
			LeanTween.value (gameObject, updateLensFlareIntensity, 0.0f, 0.45f, 0.2f);

			LeanTween.moveLocalY (OrbMeshGO, 15, 0.4f);

			// Orbs are spread evenly over 1.5 s: with 10 orbs, each OrbFX fires 0.15 s apart, and
			// the last fires at 1.5 s, alongside StopFX.
			float s = 1.5f / OrbsInChest;
			explosionScore.Play ();
			OrbRewardWidget.Instance.DisplayOrbReward (OrbsInChest);
			for (int i = 0; i < OrbsInChest; i++) {
				Invoke ("OrbFX", s * (float)(i + 1));
			}

			SoundManager.Instance.Play (SoundManager.Instance.OrbBonusSound);

			Invoke ("StopFX", 1.5f);

			// Score
			FXManager.Instance.ShowOrbBonus (OrbsInChest, 0.5f * (float)OrbsInChest / 5.0f);

			LeanTween.scale (gameObject, Vector3.one, 2.5f).setOnComplete ((x) => {
				LeanTween.value (gameObject, updateLensFlareIntensity, 0.45f, 0.0f, 0.25f);
				LeanTween.scale (gameObject, Vector3.zero, 0.25f).setOnComplete ((w) => {
				});
			});

		});

		EventManager.Instance.FireEvent (EventType.PICKUP_CHEST);
	}

	void updateLensFlareIntensity(float value)
	{
		LensFlare.brightness = value;
	}

	void OrbFX()
	{
		GameManager.Instance.AddMoney (1);
	}

	void StopFX()
	{
		explosionScore.Stop ();
		UserCollection.Instance.Save ();
	}
}
