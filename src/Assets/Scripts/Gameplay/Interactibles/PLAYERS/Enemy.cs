/*
 * Drives a grid enemy that patrols a list of path steps, reacts to nearby sounds and bombs, and
 * can be killed by the player. Start subscribes to player, clone, bomb, sound and pause events,
 * tidies the patrol list and pathfinds to the first step. Each arrival runs that step's queued
 * actions through repeated Invoke calls, then advances, wraps or reverses the list and pathfinds
 * again. The static OnAlert flag and lastCritical timestamp are shared by every enemy. TryKill and
 * OnDestroy undo the Start subscriptions and cancel pending invokes so a dead or destroyed enemy
 * stops reacting.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;

public class Enemy : MovableObject
{

	/// <summary>
	/// Static, so it keeps handlers from every enemy until ClearEventListeners sets it to null.
	/// </summary>
	public static event EnemyKilled OnEnemyKilled;

	/// <summary>
	/// One flag for all enemies; while true, MovementMultiplier multiplies each enemy's own
	/// multiplier by OnAlertSpeedMultiplier.
	/// </summary>
	public static bool OnAlert = false;
	public static float OnAlertSpeedMultiplier = 0.7f;

	public EnemyType m_EnemyType;

	public bool ReversePathOnEnd = true;


	public List<MovablePathStep> PatrolSteps = new List<MovablePathStep>();

	public EnemyState CurrentState;

	protected int CurrentStep = -1;

	/// <summary>
	/// Index into PatrolSteps of the current target; ArrivedAtCurrentDestination wraps it to 0 past
	/// the end.
	/// </summary>
	protected int currentPathStepIndex = 0;
	/// <summary>
	/// Index into the current step's m_ActionsOnStepReached; reset to 0 whenever the enemy leaves a
	/// step.
	/// </summary>
	protected int currentPathStepActionIndex = 0;

	protected int nextPathIndex = 1;

	protected AudioSource m_AudioSource;

	public AudioClip m_BecomeSuspicious;
	public AudioClip m_BecomeAlerted;

	public GameObject m_SuspiciousGO;
	public GameObject m_AlertedGO;

	/// <summary>
	/// Static, so the three-second critical cooldown in TryKill is shared by all enemies; starting
	/// at -1 lets the first critical fire once Time.time exceeds 2.
	/// </summary>
	private static float lastCritical = -1;

	/// <summary>
	/// Resets only the static state; per-instance subscriptions are removed in TryKill and
	/// OnDestroy.
	/// </summary>
	public static void ClearEventListeners() {
		OnEnemyKilled = null;
		OnAlert = false;
	}

	/// <summary>
	/// The result scales tween and action durations, so a smaller value means shorter animations.
	/// Example: suspicious (0.75) during a global alert gives 0.75 × 0.7 = 0.525.
	/// </summary>
	public override float MovementMultiplier {
		get {
			if (OnAlert) {
				return m_MovementMultiplier * OnAlertSpeedMultiplier;
			}
			return m_MovementMultiplier;
		}
	}
	/// <summary>
	/// Only the DEAD state counts as not alive; NORMAL, SUSPICIOUS and ALERTED all pass.
	/// </summary>
	protected bool IsAlive {
		get {
			return CurrentState != EnemyState.DEAD;
		}
	}
	void Start() {

		PlayerClone.OnCloneMovement += UpdateFOV;
		PlayerControl.OnPlayerMovement += UpdateFOV;

		m_AudioSource = gameObject.AddComponent<AudioSource>();
		m_AudioSource.playOnAwake = false;
		m_AudioSource.clip = SoundManager.Instance.Basic_Move;
		m_AudioSource.spatialBlend = 1;

		// Falls back to a child named "BODY"; if that child is missing, Find returns null and the
		// .gameObject access throws.
		if (m_Body == null) {
			m_Body = transform.Find("BODY").gameObject;
		}
		if (m_FieldOfDetection == null) {
			m_FieldOfDetection = GetComponentInChildren<DetectionField>();
		}

		if (GroundWalkingParticleSystem == null) {
			// Checks the child exists first because the particle system is optional.
			if (transform.Find ("BODY/walking ground particles") != null) {
				GroundWalkingParticleSystem = transform.Find("BODY/walking ground particles").GetComponent<ParticleSystem>();
			}
		}

		CurrentStep = -1;

		CleanDefaultPath();
		// Keeps the gap between path steps at least as long as one movement animation.
		if (TimeBetweenPathSteps < MovementAnimationDuration) {
			TimeBetweenPathSteps = MovementAnimationDuration;
		}

		// Snaps the enemy's height to the grid case it starts on, keeping x and z.
		transform.position = new Vector3(transform.position.x, MapManager.Instance.GetCaseHeight(CurrentGridCase), transform.position.z);

		Bomb.OnDetonation += OnBombDetonation;
		GridSound.OnSoundPlay += OnSoundPlayed;

		TryFindPathToNextPatrolStep();
		UpdateFOV(true);

		// Indicators start at scale zero so BecomeSuspicious and BecomeAlarmed can tween them up
		// to one.
		if (m_SuspiciousGO != null) {
			m_SuspiciousGO.transform.localScale = Vector3.zero;
		}
		if (m_AlertedGO != null) {
			m_AlertedGO.transform.localScale = Vector3.zero;
		}

		StartIdle();

		// Paired with Forget in OnDestroy.
		EventManager.Instance.Listen(EventType.PAUSE_GAME, onPauseGame);
		EventManager.Instance.Listen(EventType.RESUME_GAME, onResumeGame);
	}

	public void onPauseGame(TrackingEvent t) {
		PausePath();
	}
	public void onResumeGame(TrackingEvent t) {
		ResumePath();
	}

	/// <summary>
	/// Only SUSPICIOUS calms down; an ALERTED enemy stays alerted.
	/// </summary>
	public void BecomeNormal() {
		if (CurrentState != EnemyState.SUSPICIOUS) {
			return;
		}

		CurrentState = EnemyState.NORMAL;
		m_MovementMultiplier = 1;
	}

	/// <summary>
	/// A second suspicion while already suspicious escalates to a global alert through TriggerAlert
	/// instead of repeating the reaction.
	/// </summary>
	public void BecomeSuspicious() {
		if (CurrentState == EnemyState.SUSPICIOUS) {
			Debug.LogWarning(name + " already Suspicious, Alert everyone!");
			TriggerAlert();
			return;
		}
		if (CurrentState == EnemyState.ALERTED) {
			Debug.LogWarning(name + " already Alerted.");
			return;
		}

		Debug.LogError(name + "BECOMING SUSPICIOUS");

		CurrentState = EnemyState.SUSPICIOUS;
		m_MovementMultiplier = 0.75f;
		SoundManager.Instance.Play(m_BecomeSuspicious);
		if (m_SuspiciousGO != null) {
			LeanTween.scale(m_SuspiciousGO, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBounce);
		}
	}

	/// <summary>
	/// Any state other than ALERTED switches here and halves the enemy's multiplier.
	/// </summary>
	public void BecomeAlarmed() {
		if (CurrentState == EnemyState.ALERTED) {
			Debug.LogWarning(name + " already Alerted.");
			return;
		}

		CurrentState = EnemyState.ALERTED;
		m_MovementMultiplier = 0.5f;
		SoundManager.Instance.Play(m_BecomeAlerted);
		if (m_AlertedGO != null) {
			LeanTween.scale(m_AlertedGO, Vector3.one, 0.5f);
		}
	}

	#region Action Manage

	public virtual bool TryKill() {
		return TryKill (false);
	}

	/// <summary>
	/// Armored enemies and watchtowers resist unless forceKill is true, which the bomb handler
	/// passes; crows always refuse. On success, teardown runs before the kill is announced, and
	/// rewards and effects run last.
	/// </summary>
	public virtual bool TryKill(bool forceKill) {
		if (!IsAlive) {
			return false;
		}
		if (m_EnemyType == EnemyType.ARMORED && !forceKill) {
			SoundManager.Instance.Play(SoundManager.Instance.ArmoredHit);
			return false;
		}
		if (m_EnemyType == EnemyType.CROW) {
			Debug.LogError("Crows can't be killed");
			return false;
		}
		if (m_EnemyType == EnemyType.WATCHTOWER && !forceKill) {
			Debug.LogError("Watchtower can be killed by bombs only.");
			return false;
		}

		if (m_SelfGameObject != null) {
			LeanTween.cancel(m_SelfGameObject);
		}
		if (m_Body != null) {
			LeanTween.cancel(m_Body);
		}

		// Unsubscribing stops sounds, bombs and player movement from reaching this enemy once
		// dead.
		GridSound.OnSoundPlay -= OnSoundPlayed;

		Bomb.OnDetonation -= OnBombDetonation;
		PlayerClone.OnCloneMovement -= UpdateFOV;
		PlayerControl.OnPlayerMovement -= UpdateFOV;
		CancelInvoke("MoveToNextPathStep");
		CancelInvoke("UpdateFOV");

		CancelInvoke("ArrivedAtCurrentDestination");

		m_FieldOfDetection.Disable();

		if (m_SuspiciousGO != null) {
			m_SuspiciousGO.SetActive(false);
		}
		if (m_AlertedGO != null) {
			m_AlertedGO.SetActive(false);
		}

		// The state is set before OnEnemyKilled fires, so a handler that calls TryKill again gets
		// false from the IsAlive check.
		CurrentState = EnemyState.DEAD;

		if (OnEnemyKilled != null) {
			OnEnemyKilled(this);
		}

		MapManager.Instance.CurrentActiveMovingObjects.Remove(this);
		// The integer Random.Range excludes its upper bound, giving 0..99, so a value of p yields
		// a p percent chance.
		if (Random.Range (0, 100) < GameConstants.OrbOnKillPercentage) {
			Instantiate (Resources.Load ("PICKABLES/Orb Score"), transform.position, Quaternion.identity);
		}

		DeathAnimation();

		TimeManager.Instance.StartSlowMoEffect (0.25f, 1);

		int killCount = PlayerPrefs.GetInt("TotalGuardKiled", 0) + 1;
		// The 1.0f factor forces float division, and progress reaches 100 at 25 kills. Example: 10
		// kills gives 10 / 25 × 100 = 40.
		float progression = Mathf.Clamp((1.0f * killCount) / 25 * 100, 0, 100);
		Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", progression, null);
		PlayerPrefs.SetInt("TotalGuardKiled", killCount);

		// The reward is truncated to an int chance; Random.Range(1, 100) yields 1..99, so a chance
		// of 10 matches 10 of 99 values.
		int criticalChance = (int)LongRunManager.Instance.GetCurrentRewardFromType(LongRunBonusType.CRITICAL_HIT);
		if (Random.Range (1, 100) <= criticalChance && Time.time > lastCritical + 3) {
			lastCritical = Time.time;
		
			FXManager.Instance.PlayFeedbackText ("CRITICAL!");
			// Spawns a bomb at the player, grows it over 0.25 s, then detonates it with a blast
			// radius of 20.
			GameObject bombGO = (GameObject)Instantiate (Resources.Load("Bomb"), PlayerControl.Instance.transform.position, Quaternion.identity);
			LeanTween.scale (bombGO, new Vector3 (1.25f, 1.25f, 1.25f), 0.25f).setLoopOnce().setOnComplete((object t) => {
				bombGO.GetComponent<Bomb>().BlastRadius = 20;
				bombGO.GetComponent<Bomb>().Detonate();
			});
		}

		return true;
	}

	/// <summary>
	/// Tips the body 90 degrees about its local x axis and drops it to local z 0, then starts the
	/// death idle once the drop tween completes.
	/// </summary>
	protected virtual void DeathAnimation() {
		LeanTween.cancel(m_Body);
		LeanTween.rotateAroundLocal(m_Body, new Vector3(1, 0, 0), -90, 0.25f);
		LeanTween.moveLocalZ(m_Body, 0f, 0.25f).setEase(LeanTweenType.easeOutBounce).setOnComplete((object w) => {
			StartIdleDeath();
		});

		FXManager.Instance.PlayEnemyKillParticles(transform.position);
		FXManager.Instance.HeavyScreenShake();
		SoundManager.Instance.Play(PlayerControl.Instance.m_KillingEnemySound);



		FXManager.Instance.PlayEnemyKillParticles(transform.position);
	}

	#endregion

	/// <summary>
	/// The loudness enum's integer value is the hearing radius in grid distance. Example: loudness
	/// value 3 heard from 2 cases away makes the enemy suspicious and sends it to the sound's case
	/// first.
	/// </summary>
	protected void OnSoundPlayed(SoundLoudness loudness, int x, int y, int z) {
		int distanceFromGridCase = DistanceFromGridCase(x, y, z);
		if (distanceFromGridCase <= (int)loudness) {
			BecomeSuspicious();
			InsertTemporaryPatrolStep(x,y,z);
		}
	}
	/// <summary>
	/// Mirrors the TryKill teardown and also stops listening for pause events; removing a handler
	/// that is already gone does nothing.
	/// </summary>
	void OnDestroy() {
		GridSound.OnSoundPlay -= OnSoundPlayed;

		Bomb.OnDetonation -= OnBombDetonation;
		PlayerClone.OnCloneMovement -= UpdateFOV;
		PlayerControl.OnPlayerMovement -= UpdateFOV;

		CancelInvoke("MoveToNextPathStep");
		CancelInvoke("UpdateFOV");
		CancelInvoke("ArrivedAtCurrentDestination");

		EventManager.Instance.Forget(EventType.PAUSE_GAME, onPauseGame);
		EventManager.Instance.Forget(EventType.RESUME_GAME, onResumeGame);
	}

	/// <summary>
	/// Forces the kill, so armored enemies and watchtowers die inside the radius; crows still
	/// refuse.
	/// </summary>
	protected void OnBombDetonation(int x, int y, int z, int blastRadius) {
		int distanceFromGridCase = DistanceFromGridCase(x, y, z);
		if (distanceFromGridCase <= blastRadius) {
			TryKill(true);
		}
	}

	/// <summary>
	/// Only sets the flag; enemies feel it through MovementMultiplier.
	/// </summary>
	public static void TriggerAlert() {
		// All Enemies become alert
		OnAlert = true;
	}
	public static void StopAlert() {
		OnAlert = false;
	}

	#region Player behaviour

	/// <summary>
	/// Only FREE cases are walkable; every other listed type, and any unlisted one, returns false.
	/// </summary>
	public override bool IsCaseCompatible(CaseType _caseType) {
		bool isCompatible = false;
		switch (_caseType) {
		case CaseType.OBSTACLE:
			isCompatible = false;
			break;
		case CaseType.LOW_OBSTACLE:
			isCompatible = false;
			break;
		case CaseType.FREE:
			isCompatible = true;
			break;
		case CaseType.HIDING_SPOT:
			isCompatible = false;
			break;
		case CaseType.WATER:
			isCompatible = false;
			break;
		case CaseType.BREAKABLE:
			isCompatible = false;
			break;
		case CaseType.WATER_HIDING_SPOT:
			isCompatible = false;
			break;
		default:
			Debug.LogError("No casetype recognized");
			isCompatible = false;
			break;
		}
		return isCompatible;
	}
	/// <summary>
	/// A player teleporting onto this enemy attempts an unforced kill, so armored enemies survive
	/// it.
	/// </summary>
	public override void ApplyInteractionTeleportRelative(Interactable interaction, int x, int y, int z, CaseType _destinationCaseType) {
		if (!IsAlive) {
			return;
		}

		if (interaction.ActorType == ActorType.PLAYER) {
			TryKill();
		}
	}
	/// <summary>
	/// Same rule as the teleport case: a player moving onto the enemy attempts an unforced kill.
	/// </summary>
	public override void ApplyInteractionRelative(Interactable interaction, int x, int y, int z, CaseType _destinationCaseType) {
		if (!IsAlive) {
			return;
		}

		if (interaction.ActorType == ActorType.PLAYER) {
			TryKill();
		}
	}

	/// <summary>
	/// A move starts only when no tween is running on the enemy; otherwise, when differentTouch is
	/// set, the move is stored in m_NextMovement.
	/// </summary>
	public override void TryMoveToCaseRelative(int x, int y, int z) {
		if (!IsAlive) {
			return;
		}
		if (!LeanTween.isTweening(m_SelfGameObject)) {
			ResultGridCase = CurrentGridCase + new Vector3((float)x, (float)y, (float)z);
			CaseType desinationCaseType = MapManager.Instance.GetCaseType(ResultGridCase);
			if (IsCaseCompatible(desinationCaseType)) {

				float DiffHeight = MapManager.Instance.GetCaseHeight(ResultGridCase) - transform.position.y;
				// Going downhill gives a negative difference, so descending always passes the
				// climb check.
				if (DiffHeight < MaxClimbHeight) {
					Interactable interaction = MapManager.Instance.GetMovableOnCase(ResultGridCase, true);
					if (interaction != null) {
                  		// An occupant on the target case gets the interaction, and the enemy still
                  		// moves onto the case.
                  		ApplyInteractionRelative(interaction, x, y, z, desinationCaseType);
						ApplyMovementRelative(x, y, z, desinationCaseType);
					}
					else {
						ApplyMovementRelative(x, y, z, desinationCaseType);
					}
				} else {
					CancelMovement(x, y, z);
				}
			}
			else {
				CancelMovement(x, y, z);
			}
		}
		else if (differentTouch) {
			m_NextMovement = new Vector3(x, y, z);
		}
		differentTouch = false;
	}

	public override void TryTeleportToCaseRelative(int x, int y, int z) {
		if (!IsAlive) {
			return;
		}
		Vector3 relativeMovement = new Vector3((float)x, (float)y, (float)z);
		ResultGridCase = CurrentGridCase + relativeMovement;
		CaseType desinationCaseType = MapManager.Instance.GetCaseType(ResultGridCase);
		if (IsCaseCompatible(desinationCaseType)) {
			HideFOV();
			FXManager.Instance.PlayTeleportStartParticles(transform.position);


			CancelIdle();

			Interactable interaction = MapManager.Instance.GetMovableOnCase(ResultGridCase, true);
			// The occupant is looked up before the body shrinks, over half of
			// TimeBetweenPathSteps, and that occupant decides between interaction and plain
			// teleport when the tween ends.
			ltBodyid = LeanTween.scale(m_Body, Vector3.zero, TimeBetweenPathSteps / 2).setOnComplete((object w) => {
				if (interaction != null) {
					ApplyInteractionTeleportRelative(interaction, (int)relativeMovement.x, (int)relativeMovement.y, (int)relativeMovement.z, desinationCaseType);
				}
				else {
					ApplyTeleportRelative((int)relativeMovement.x, (int)relativeMovement.y, (int)relativeMovement.z, desinationCaseType);
				}

			}).id;
		}
		else {
			CancelMovement(x, y, z);
		}
		differentTouch = false;
	}

	/// <summary>
	/// With no patrol steps, or no path to the target step, MoveToNextPathStep is not called and
	/// the enemy stays where it is.
	/// </summary>
	public virtual void TryFindPathToNextPatrolStep() {
		if (!IsAlive) {
			return;
		}
		if (PatrolSteps.Count == 0) {
			return;
		}

		m_MainPath = FindPathTo(PatrolSteps[currentPathStepIndex].CurrentGridCase);

		if (m_MainPath != null && m_MainPath.Count > 0 ) {
			MoveToNextPathStep();
		}
		else {
			Debug.LogError(name + "No path found to path step index : " + currentPathStepIndex);
		}
	}

	/// <summary>
	/// On free ground the hop takes two 0.4 phases up and down plus two 0.1 squash phases, one full
	/// scaled duration in total. Example: a 0.5 s duration at multiplier 1 gives 0.2 s up, 0.2 s
	/// down and 0.05 s + 0.05 s of squash.
	/// </summary>
	public override void PlayMovementAnimation(int x, int y, int z, CaseType destinationCaseType, bool running, bool dashing) {
		if (!IsAlive) {
			return;
		}

		CancelIdle();
		switch (destinationCaseType) {
		case CaseType.FREE:
			if (TubaGO != null) {
				TubaGO.SetActive(false);
			}
			WaterState = MovableState.NORMAL;

			SoundManager.Instance.Play(m_StartMovementFromGround);

			if (m_Body != null) {
				LeanTween.scaleY(m_Body, 1.25f, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInOutCubic);
			} else {
				Debug.LogError(name + "No Body attached");
			}
			LeanTween.moveLocalY(m_Body, MovementJumpHeight, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeOutCubic).setOnComplete((object part1) => {

				LeanTween.scaleY(m_Body, 1.0f, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInOutCubic);
				SoundManager.Instance.Play(m_EndMovementOnGround);

				LeanTween.moveLocalY(m_Body, 0f, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInCubic).setOnComplete((object part2) => {
					
					if (GroundWalkingParticleSystem != null) {
						GroundWalkingParticleSystem.Play();
					}
					if (UserConfig.SoundFX) {
						m_AudioSource.Play();
					}
					StartIdle();
					LeanTween.scaleY(m_Body, 0.9f, MovementAnimationDuration * MovementMultiplier * 0.1f).setEase(LeanTweenType.easeInOutCubic).setOnComplete((object part3) => {
						LeanTween.scaleY(m_Body, 1.0f, MovementAnimationDuration * MovementMultiplier * 0.1f).setEase(LeanTweenType.easeInOutCubic);
					});
				});
			});

			break;
		case CaseType.HIDING_SPOT:
			SoundManager.Instance.Play(m_MovementInBush);
			FXManager.Instance.PlayBushParticles(transform.position);
			break;
		case CaseType.WATER:
		case CaseType.WATER_HIDING_SPOT:

			// BECOMING SUBMERGED
			switch (WaterState) {
			case MovableState.NORMAL:
				if (m_Body != null) {
					SoundManager.Instance.Play(m_StartMovementFromWater);
					if (running) {
						LeanTween.moveLocalY(m_Body, MovementJumpHeight, MovementAnimationDuration * MovementMultiplier * 0.4f)
							.setEase(LeanTweenType.easeOutCubic)
							.setOnComplete((object part2) => {
								LeanTween.moveLocalY(m_Body, 0f, MovementAnimationDuration * MovementMultiplier * 0.4f)
									.setEase(LeanTweenType.easeInCubic)
									.setOnComplete((object part3) => {
										if (WaterWalkingParticleSystem != null) {
											WaterWalkingParticleSystem.Play();
										}
										SoundManager.Instance.Play (m_EndMovementOnWater);
									});
							});
                     	}
					else {
						LeanTween.moveLocalY(m_Body, MovementJumpHeight, MovementAnimationDuration * MovementMultiplier * 0.5f)
							.setEase(LeanTweenType.easeOutCubic)
								.setOnComplete((object part2) => {
									LeanTween.moveLocalY(m_Body, 0f, MovementAnimationDuration * MovementMultiplier * 0.5f).setEase(LeanTweenType.easeInCubic).setOnComplete((object part3) => {
										if (WaterWalkingParticleSystem != null) {
											WaterWalkingParticleSystem.Play();
										}
										SoundManager.Instance.Play (m_EndMovementOnWater);
									});
								});
                     	}
                 	}

				// Submerging waits a full scaled duration plus 0.1 s, which outlasts both the
				// running (2 × 0.4) and walking (2 × 0.5) hops.
				Invoke("BecomeSubmerged", MovementAnimationDuration * MovementMultiplier + 0.1f);
				break;
			case MovableState.SUBMERGED:
				Invoke("Dive", TimeBeforeDiving);
				SoundManager.Instance.Play (m_Swimming);
				break;
			case MovableState.HIDDEN:
				BecomeSubmerged();
				SoundManager.Instance.Play (m_Swimming);
				break;
			default:
				break;
			}

			break;
		default:
			
			break;
		}
		// The case type is recorded only after the animation branch has read WaterState, then the
		// field of view is refreshed for the new case.
		currentCaseType = destinationCaseType;
		UpdateFOV();
	}
	/// <summary>
	/// Each call applies one queued action and re-invokes itself after ActionDuration ×
	/// MovementMultiplier. When the actions run out, a removable step is deleted, which keeps the
	/// index so the following step slides into place. Otherwise the index advances and the enemy
	/// calms down. Past the end the index wraps to 0, and if ReversePathOnEnd is set the list is
	/// reversed. Example: for steps A, B, C, reaching C wraps the list to C, B, A, so the next
	/// target is the step just reached.
	/// </summary>
	public override void ArrivedAtCurrentDestination() {
		if (!IsAlive) {
			return;
		}
		if (PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached != null
			&& currentPathStepActionIndex < PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached.Count) {
			ApplyMovementDirection(PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached[currentPathStepActionIndex]);
			currentPathStepActionIndex++;
			Invoke("ArrivedAtCurrentDestination", PatrolSteps[currentPathStepIndex].ActionDuration * MovementMultiplier);
		}
			else {
			if (PatrolSteps[currentPathStepIndex].RemoveStepOnArrivel) {
				Destroy(PatrolSteps[currentPathStepIndex].gameObject);
				PatrolSteps.RemoveAt(currentPathStepIndex);
			}
			else {
				BecomeNormal();
				currentPathStepIndex++;
			}
			currentPathStepActionIndex = 0;
			if (currentPathStepIndex >= PatrolSteps.Count) {
				currentPathStepIndex = 0;

				if (ReversePathOnEnd) {
					ReversePath();
				}
			}

			TryFindPathToNextPatrolStep();
		}
	}
	/// <summary>
	/// Pauses only the scheduled invokes; ResumePath pathfinds again to the current step rather
	/// than continuing a stored path.
	/// </summary>
	public void PausePath() {
		CancelInvoke("MoveToNextPathStep");
		CancelInvoke("ArrivedAtCurrentDestination");
	}

	public void ResumePath() {
		if (IsAlive) {
			TryFindPathToNextPatrolStep();
		}
	}

	/// <summary>
	/// Builds a new list, so currentPathStepIndex, which is 0 at its call site, now names the old
	/// last step.
	/// </summary>
	public void ReversePath() {
		List<MovablePathStep> reversedPath = new List<MovablePathStep>();
		for (int i = PatrolSteps.Count - 1; i >= 0; i--) {
			reversedPath.Add(PatrolSteps[i]);
		}

		PatrolSteps = reversedPath;
	}

	public void InsertTemporaryPatrolStep(Vector3 pos) {
		InsertTemporaryPatrolStep((int)pos.x, (int)pos.y, (int)pos.z);
	}
	/// <summary>
	/// With an empty patrol list, it first plants a return step at the enemy's position, facing its
	/// current orientation; this relies on the prefab's action list having at least one entry. The
	/// temporary step is then inserted at the current index, ahead of that step, so the enemy
	/// investigates the sound before returning.
	/// </summary>
	public virtual void InsertTemporaryPatrolStep(int x, int y, int z) {
		if (PatrolSteps.Count == 0) {
			GameObject patrolStepGO = (GameObject)Instantiate(Resources.Load("Patrol Step"), transform.position, Quaternion.identity);
			MovablePathStep patrolStep = patrolStepGO.GetComponent<MovablePathStep>();
			if (patrolStep != null) {
				patrolStep.m_ActionsOnStepReached[0] = GetCurrentOrientation();
				CancelInvoke("MoveToNextPathStep");
				PatrolSteps.Insert(currentPathStepIndex, patrolStep);
			}
		}

		GameObject tempPatrolStepGO = (GameObject)Instantiate(Resources.Load("Temporary Patrol Step"), GridElement.GetRealWorldPositionFromGridCase(x, y, z), Quaternion.identity);
		MovablePathStep tempPatrolStep = tempPatrolStepGO.GetComponent<MovablePathStep>();
		if (tempPatrolStep != null) {
			CancelInvoke("MoveToNextPathStep");
			PatrolSteps.Insert(currentPathStepIndex, tempPatrolStep);
			TryFindPathToNextPatrolStep();
		}
	}
	/// <summary>
	/// Removal shifts later items, so each removal restarts the scan recursively until no null
	/// remains; Unity's == null also matches destroyed steps.
	/// </summary>
	protected void CleanDefaultPath() {
		if (PatrolSteps == null || PatrolSteps.Count == 0) {
			return;
		}
		for (int i = 0; i < PatrolSteps.Count; i++) {
			if (PatrolSteps[i] == null) {
				PatrolSteps.RemoveAt(i);
				Debug.LogError(name + " : Found null path step on this enemy.");
				CleanDefaultPath();
			}
		}
	}

	#endregion
}
