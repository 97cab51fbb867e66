/*
 * Clone power-up: it disables the real player in place and spawns a double one case forward, then
 * hands the camera and UI marker to the double and runs a scaled Chronometer for Duration. When
 * the chronometer completes, DestroyClone(true) swaps the double for a log and teleports the
 * original onto it. PlayerClone.Detected calls DestroyClone(false) instead, which leaves the
 * original where it stood. Static fields hold the original player and the chronometer so the
 * static teardown can reach them, and a non-null original marks a clone as active.
 */
using UnityEngine;

public class PU_Clone : PowerUp
{
	public override PowerUpType Type 
	{
		get
		{
			return PowerUpType.PU_CLONE;
		}
	}

	public override bool IsReadyNow 
	{
		get
		{
			// A clone may only start when none is active and the case one up and one forward of
			// the cached case passes both checks; for example, cached (3,0,7) tests (3,1,8).
			if (original == null && PlayerControl.Instance.IsCaseCompatible (MapManager.Instance.GetCaseType (PlayerControl.CachedGridCase + new Vector3 (0, 1, 1)))
			   && PlayerControl.Instance.IsHeightCompatible (MapManager.Instance.GetCaseHeight (PlayerControl.CachedGridCase + new Vector3 (0, 1, 1))) )
			   { 				return true; } 
			return false;
		}
	}

	public override void TriggerPowerUp()
	{
		if (IsReadyNow == false) {
			Debug.LogError ("Not hereh");
			return;
		}

		// Section auto-clearing stays off while the clone lives; both DestroyClone branches turn
		// it back on.
		MapManager.Instance.StopAutoClearSections ();

		FXManager.Instance.PlayFeedbackText ("Stunt Double!", SoundManager.Instance.CloneStart);

		original = PlayerControl.Instance;

		// Spawn clone
		original.enabled = false;
		PlayerControl originalPlayer = PlayerControl.Instance;

		// One case forward in z from the player's cached case, converted to world space.
		Vector3 startPosition = GridElement.GetRealWorldPositionFromGridCase( PlayerControl.CachedGridCase + new Vector3(0, 0, 1));
		GameObject clone = GameObject.Instantiate (Resources.Load("PLAYER CLONE"), startPosition , Quaternion.identity) as GameObject;
		clone.GetComponent<PlayerClone> ().SpoofPlayerControlEvents = originalPlayer;

		chrono = gameObject.AddComponent<Chronometer> ();
		chrono.Init (Duration, ChronometerMode.SCALED, DestroyClone);
		chrono.StartChrono ();

		originalUIFollow = UIFollowGameObject.Instance.TransformToFollow;

		camInitialPosition = FollowGameObject.Instance.transform.position;

		UIFollowGameObject.Instance.SetPosition ();
		UIFollowGameObject.Instance.TransformToFollow = clone.transform;

		FollowGameObject.Instance.SetTargetInstantly(clone.transform.position);
		FollowGameObject.Instance.StartFollowingMovable (clone.GetComponent<MovableObject> ());
		

		// Polls every 0.1 s; UpdateTimerDisplay cancels itself once the chronometer stops running.
		InvokeRepeating ("UpdateTimerDisplay", 0.0f, 0.1f);
	}
		
	static Vector3 camInitialPosition;
	static PlayerControl original;

	static Transform originalUIFollow ;

	static Chronometer chrono;

	public void UpdateTimerDisplay()
	{
		if (chrono.running == true) {
			// Rounds to the nearest second: 3.6 s remaining shows 4, and 3.4 s shows 3.
			PowerUpTimer.Instance.DisplayTime ((int)(chrono.remainingTime + 0.5f));
		} else {
			PowerUpTimer.Instance.DisplayTime ( 0);
			CancelInvoke ("UpdateTimerDisplay");
		}
	}

	/// <summary>
	/// Parameterless overload matches the Chronometer completion callback and always teleports the
	/// player to the clone.
	/// </summary>
	public static void DestroyClone()
	{
		DestroyClone (true);
	}
	
	public static void DestroyClone(bool MovePlayerToClone)
	{
		chrono.StopChrono ();

		chrono.StopChrono ();
		PowerUpTimer.Instance.DisplayTime ( 0);
		
		// PlayerControl.Instance is still the clone here, so these lines disable the clone and
		// drop the log where it stood.
		PlayerControl.Instance.gameObject.SetActive (false);
		PlayerControl.Instance.enabled = false;

		GameObject log = GameObject.Instantiate( Resources.Load("Ninja Log"), PlayerControl.Instance.transform.position , Quaternion.identity) as GameObject;

		// The original must be restored before the lines below, which all act on
		// PlayerControl.Instance.
		PlayerControl.Instance = original;
		PlayerControl.Instance.CacheCurrentGridCase ();
		UIFollowGameObject.Instance.TransformToFollow = original.transform;
		UIFollowGameObject.Instance.SetPosition ();

		PowerUpTimer.Instance.DisplayTime ( 0);
		
		if (MovePlayerToClone) 
		{
			FXManager.Instance.PlayTeleportStartParticles (PlayerControl.Instance.transform.position);
			SoundManager.Instance.Play (SoundManager.Instance.TeleportSound);
			// Teleport: the original takes the log's position, which is the clone's last spot, and
			// then re-caches its grid case before the zero-offset move.
			PlayerControl.Instance.transform.position = log.transform.position;
			PlayerControl.Instance.CacheCurrentGridCase ();
			PlayerControl.Instance.TryMoveToCaseRelative (Vector3.zero);
			endTP ();

		}
		else
		{
			// Clearing original lets IsReadyNow allow another clone.
			original = null;

			FollowGameObject.Instance.SetTargetInstantly (PlayerControl.Instance.transform.position);
			PlayerControl.Instance.enabled = true;
			FXManager.Instance.PlayTeleportEndParticles (PlayerControl.Instance.transform.position);
			FollowGameObject.Instance.StartFollowingMovable (PlayerControl.Instance);
			PlayerControl.Instance.TryMoveToCaseRelative (Vector3.zero);

			MapManager.Instance.StartAutoClearSections ();
		}
	}

	/// <summary>
	/// Tail of the teleport branch: it clears original and returns control, camera follow and
	/// section auto-clear to the real player.
	/// </summary>
	public static void endTP()
	{
		original = null;

		PlayerControl.Instance.enabled = true;
		FXManager.Instance.PlayTeleportEndParticles (PlayerControl.Instance.transform.position);
		FollowGameObject.Instance.StartFollowingMovable (PlayerControl.Instance);
		MapManager.Instance.StartAutoClearSections ();

	}
}
