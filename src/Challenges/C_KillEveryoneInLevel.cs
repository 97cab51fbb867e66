/*
 * Wins when the number of kill events in a level reaches the enemy count reported by that level's
 * start event. The start event supplies the enemy total, each kill increments the tally, and the
 * level end clears the tally through Reset.
 */
using System;


[Serializable]
public class C_KillEveryoneInLevel : Challenge {

	int nbEnemiesInLevel = 0;
	int nbKilledEnemy = 0;


	// Listeners
	public override void Init() {
		this.type = ChallengeType.KillEveryoneInOneEntireLevel;
		ChallengesManager.Instance.Listen(this, EventType.LEVEL_START, OnStartLevel);
		ChallengesManager.Instance.Listen(this, EventType.LEVEL_END, OnFinishLevel);
		
		ChallengesManager.Instance.Listen(this, EventType.KILL_ENEMY, OnEnemyKilled);
	}




	// Resets
	protected override void Reset() {
		this.nbKilledEnemy = 0;
	}
	
	void OnStartLevel(TrackingEvent evt) {
		// The cast throws InvalidCastException if a LEVEL_START event arrives as any other
		// TrackingEvent class.
		TE_LevelStartEvent tevt = (TE_LevelStartEvent) evt;
		this.nbEnemiesInLevel = tevt.GetEnemyNumber();
	}
	
	void OnFinishLevel(TrackingEvent evt) {
		// Reset clears only the kill tally; the enemy total stays until the next start event
		// replaces it.
		Reset();
	}
	
	void OnEnemyKilled(TrackingEvent evt) {
		this.nbKilledEnemy++;
		
		// The test is >=, so a level reporting 0 enemies wins on the first kill.
		if(this.nbKilledEnemy >= this.nbEnemiesInLevel) {
			Win();
		}
	}
}
