/*
 * Counts level-end events and declares the challenge won once the configured number of levels has
 * been finished. Config sets the target and Reset zeroes the count.
 */
using System;


[Serializable]
public class C_GoThroughXLevels : Challenge {
	#region Members
	int nblevelsToWin;
	
	int nbLevelSuccess = 0;
	#endregion
	
	
	#region Listeners
	public override void Init() {
		type = ChallengeType.GoThroughXLevels;
		ChallengesManager.Instance.Listen(this, EventType.LEVEL_END, OnFinishLevel);
	}
	#endregion
	
	
	#region Configuration
	public Challenge Config(int nblevelsToWin) {
		this.nblevelsToWin = nblevelsToWin;
		
		return this;
	}
	#endregion
	
	#region Reset
	protected override void Reset() {
		nbLevelSuccess = 0;
	}


	void OnFinishLevel(TrackingEvent evt) {
		// Every LEVEL_END event counts, with no condition on how the level went.
		nbLevelSuccess++;
		
		// The test is >=, so a target of 0 wins at the first level end.
		if(nbLevelSuccess >= nblevelsToWin) {
			Win();
		}
	}
	#endregion
}
