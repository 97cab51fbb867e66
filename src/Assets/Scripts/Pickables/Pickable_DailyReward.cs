/*
 * Timed magic chest: the next opening time is stored as one DateTime in a binary file under
 * persistentDataPath and loaded in Awake. CheckCooldown in Start then shows either the chest or a
 * placeholder orb. Opening it runs a tween chain like Pickable_Chest's but pays its orbs over 2 s.
 * PlanNextReward then pushes the time forward by the cooldown, schedules a local notification and
 * saves. On a first run with no file, the cooldown starts immediately, so the chest is not
 * available at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class Pickable_DailyReward : Pickable
{
	public GameObject TopLidGO;
	public LensFlare LensFlare;
	public GameObject OrbMeshGO;
	public int OrbsInChest;

	private MapSection m_MapSection;

	public GameObject Orb_IfUnavailableGO;

	public DateTime NextRewardTime;
	public LensFlare ChestFlare;

	void Awake()
	{
		LoadDailyRewardInfo ();
		NotificationManager.ClearBadge ();
	}

	// Use this for initialization
	void Start ()
	{
		coll = GetComponent<BoxCollider> ();
		CheckCooldown ();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Player")) 
		{			
			// Play effect
			coll.enabled = false;

			ApplyPickableEffect (); 

		}
	}

	public void CheckCooldown()
	{
		// Compares against local time; the result holds until CheckCooldown runs again, so a chest
		// that becomes due later stays hidden until then.
		if (DateTime.Now > NextRewardTime) 
		{
			// The amount is the base constant plus the MAGIC_CHEST_BOOST long-run reward, cast to
			// int.
			OrbsInChest = GameConstants.DailyReward_Amounts;
			OrbsInChest += (int)LongRunManager.Instance.GetCurrentRewardFromType (LongRunBonusType.MAGIC_CHEST_BOOST);
			coll.enabled = true;
			gameObject.SetActive (true);
			Orb_IfUnavailableGO.SetActive (false);
		}
		else
		{
			coll.enabled = false;
			gameObject.SetActive (false);
			Orb_IfUnavailableGO.SetActive (true);
		}
	}

	public override void ApplyPickableEffect()
	{	

		SoundManager.Instance.Play (PickUpSound);
		LeanTween.cancel (gameObject);


		LeanTween.moveLocalY (gameObject, 15, 0.3f).setOnComplete ((ce) => {

			SoundManager.Instance.Play (SoundManager.Instance.ChestOpenSound);

			LeanTween.rotateLocal (TopLidGO, new Vector3 (-90, 0, 0), 0.2f).setEase (LeanTweenType.easeInOutCubic);
			LeanTween.value (gameObject, updateLensFlareIntensity, 0.0f, 0.45f, 0.2f);
			LeanTween.value (gameObject, updateChestLensFlareIntensity, 0.45f, 0.0f, 0.25f);

			LeanTween.moveLocalY (OrbMeshGO, 15, 0.4f);

			// Orbs are spread over 2 s; for example, 20 orbs fire every 0.1 s, with StopFX at 2 s.
			float s = 2.0f / OrbsInChest;
			explosionScore.Play ();
			OrbRewardWidget.Instance.DisplayOrbReward (OrbsInChest);
			for (int i = 0; i < OrbsInChest; i++) {
				Invoke ("OrbFX", s * (float)(i + 1));
			}

			Invoke ("StopFX", 2.0f);

			// The cooldown is planned and saved as soon as the chest opens, before the payout
			// finishes.
			PlanNextReward ();

			SoundManager.Instance.Play (SoundManager.Instance.OrbBonusSound);
			FXManager.Instance.PlayFeedbackText (LanguageManager.LocalizedText_MagicChestCooldown, null, 5.0f);

			// Score

			LeanTween.scale (gameObject, Vector3.one, 2.5f).setOnComplete ((x) => {
				LeanTween.value (gameObject, updateLensFlareIntensity, 0.45f, 0.0f, 0.25f);
				LeanTween.scale (gameObject, Vector3.zero, 0.25f).setOnComplete ((w) => {
				});
			});

		});

		// The Google Analytics event is skipped when its instance is absent; the Unity Analytics
		// event is sent regardless.
		if (GoogleAnalyticsV3.instance != null) {
			GoogleAnalyticsV3.instance.LogEvent ("Orb Flow", "Open Daily Reward", string.Empty, OrbsInChest);
		}

		UnityEngine.Analytics.Analytics.CustomEvent("Open Daily Reward",  new Dictionary<string, object>()	);
	}

	public void PlanNextReward()
	{
		// The notification delay is in seconds: a 60-minute cooldown schedules it 3600 s ahead,
		// matching NextRewardTime.
		NextRewardTime = DateTime.Now + TimeSpan.FromMinutes (GameConstants.MagicChestMinutesCooldown);
		NotificationManager.ScheduleNotification (LanguageManager.LocalizedText_MagicChestNotificationTicker, LanguageManager.LocalizedText_MagicChestNotificationText, GameConstants.MagicChestMinutesCooldown * 60);
		SaveDailyRewardInfo ();
	}

	void updateLensFlareIntensity(float value)
	{
		LensFlare.brightness = value;
	}

	void updateChestLensFlareIntensity(float value)
	{
		ChestFlare.brightness = value;
	}

	float lastOrbFXTime ;
	void OrbFX()
	{
		SoundManager.Instance.Play (SoundManager.Instance.AddMoneySound);
		lastOrbFXTime = Time.time;
		GameManager.Instance.AddMoney (1);
	}

	void StopFX()
	{
		explosionScore.Stop ();
		UserCollection.Instance.Save ();
	}

	public string GetSaveFilePath()
	{
		return Path.Combine (Application.persistentDataPath, saveFilename);
	}

	private const string saveFilename = "dr.sec";

	public void SaveDailyRewardInfo()
	{
		// File.Create overwrites any earlier save; the file holds only the 8-byte Int64 from
		// DateTime.ToBinary.
		FileStream file = File.Create (GetSaveFilePath () );
		BinaryWriter writer = new BinaryWriter (file);

		bool success = true;
		string logInfos = string.Empty;

		try{
			writer.Write (NextRewardTime.ToBinary ());
			writer.Flush ();
			logInfos = "Saved file to : " + GetSaveFilePath ();
		} catch (Exception e) {
			success = false;
			logInfos = "Unable to serialize Daily Reward: "+e;
			Debug.Log (logInfos);
		}
		file.Close ();
	}

	public void LoadDailyRewardInfo()
	{
		bool success = true;
		string logInfos = string.Empty;

		if (File.Exists (GetSaveFilePath ())) {
			FileStream file = File.Open (GetSaveFilePath (), FileMode.Open);
			BinaryReader reader = new BinaryReader (file);

			try {
				// Reads back that same Int64; DateTime.FromBinary restores the DateTimeKind as
				// well as the ticks.
				NextRewardTime = DateTime.FromBinary (reader.ReadInt64 ());
				logInfos = "Loaded file from : " + GetSaveFilePath ();
			} catch (Exception e) {
				success = false;
				logInfos = "Unable to deserialize Challenges: "+e;
				Debug.Log (logInfos);
			}

			file.Close ();
		} else {
			success = false;
			logInfos = "No file to load at path : "+GetSaveFilePath();
			Debug.LogWarning (logInfos);

			// With no file yet, the first reward is a full cooldown away, and it is saved so the
			// delay persists across restarts.
			NextRewardTime = DateTime.Now + TimeSpan.FromMinutes (GameConstants.MagicChestMinutesCooldown);
			SaveDailyRewardInfo ();
		}
	}
}
