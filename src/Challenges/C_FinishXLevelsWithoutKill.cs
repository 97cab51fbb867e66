/*
 * Counts levels finished without killing and wins when that streak reaches the target. A kill
 * zeroes the streak at once. The end of a level with a kill calls Reset, which clears both the
 * flag and the count, so the streak restarts with the next level.
 */
using System;


[Serializable]
public class C_FinishXLevelsWithoutKill : Challenge {

	bool enemyKilled = false;
	int nbLevelSuccess = 0;

	/// <summary>
	/// Used when Config is never called, so a single clean level wins.
	/// </summary>
	int nblevelsToWin = 1;



	// Listeners
	public override void Init() {
		this.type = ChallengeType.GoThroughXLevelsWithoutKillingAnyone;
		ChallengesManager.Instance.Listen(this, EventType.LEVEL_START, OnStartLevel);
		ChallengesManager.Instance.Listen(this, EventType.LEVEL_END, OnFinishLevel);
		
		ChallengesManager.Instance.Listen(this, EventType.KILL_ENEMY, OnEnemyKilled);
	}


	// Configuration
	public Challenge Config(int nblevelsToWin) {
		this.nblevelsToWin = nblevelsToWin;
		
		return this;
	}




	// Resets
	protected override void Reset() {
		this.enemyKilled = false;
		this.nbLevelSuccess = 0;
	}
	
	/// <summary>
	/// This handler only logs; the kill flag is cleared at the end of a failed level, not at level
	/// start.
	/// </summary>
	void OnStartLevel(TrackingEvent evt) {
		UnityEngine.Debug.Log ("   [Challenge] Level started");
	}
	
	void OnFinishLevel(TrackingEvent evt) {
		if(!enemyKilled) {
			nbLevelSuccess++;

			// With a target of 3: clean, clean, then a level with a kill drops the count to 0, so
			// three more clean levels are needed.
			if(nbLevelSuccess >= nblevelsToWin) {
				Win();
			}
		}else {
			Reset();
		}
	}
	
	void OnEnemyKilled(TrackingEvent evt) {
		enemyKilled = true;
		this.nbLevelSuccess = 0;
	}
}
