/*
 * Wins when a level ends with no enemy-kill event since that level's start event. The start event
 * clears the flag through Reset, any kill sets it, and the end event checks it.
 */
using System;


[Serializable]
public class C_FinishLevelWithoutKill : Challenge {
	
	bool enemyKilled = false;


	
	// Listeners
	public override void Init() {
		this.type = ChallengeType.GoThroughXLevelsWithoutKillingAnyone;
		ChallengesManager.Instance.Listen(this, EventType.LEVEL_START, OnStartLevel);
		ChallengesManager.Instance.Listen(this, EventType.LEVEL_END, OnFinishLevel);
		ChallengesManager.Instance.Listen(this, EventType.KILL_ENEMY, OnEnemyKilled);
	}




	// Resets
	protected override void Reset() {
		this.enemyKilled = false;
	}
	
	/// <summary>
	/// Clearing here means a kill in an earlier level does not count against the level now
	/// starting.
	/// </summary>
	void OnStartLevel(TrackingEvent evt) {
		Reset();
	}
	
	void OnFinishLevel(TrackingEvent evt) {
		if(!enemyKilled) {
			Win();
		}
	}

	void OnEnemyKilled(TrackingEvent evt) {
		enemyKilled = true;
	}
}
