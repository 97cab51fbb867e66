/*
 * Wins when the time between a level-start and a level-end event, measured with
 * Time.realtimeSinceStartup, stays within the configured limit. A run that is too slow resets the
 * timing fields for the next attempt.
 */
using UnityEngine;
using System;


[Serializable]
public class C_FinishALevelInXSeconds : Challenge {

	#region Members
	private float secondsMaxToWin;

	private float startTime;
	private float endTime;
	#endregion




	#region Listeners
	public override void Init() {
		this.type = ChallengeType.GoThroughALevelInLessThanXSeconds;
		ChallengesManager.Instance.Listen(this, EventType.LEVEL_START, OnStartLevel);
		ChallengesManager.Instance.Listen(this, EventType.LEVEL_END, OnFinishLevel);
	}
	#endregion


	#region Configuration
	public Challenge Config(int secondsMaxToWin) {
		// The whole-second limit is stored as a float so it compares directly with elapsed real
		// time.
		this.secondsMaxToWin = secondsMaxToWin;
		
		return this;
	}
	#endregion


	#region Reset
	protected override void Reset() {
		this.startTime = 0f;
		// Infinity only marks that no finish has been recorded; OnFinishLevel overwrites it before
		// comparing.
		this.endTime = float.PositiveInfinity;
	}
	#endregion


	#region Events
	void OnStartLevel(TrackingEvent evt) {
		this.startTime = Time.realtimeSinceStartup;
	}

	void OnFinishLevel(TrackingEvent evt) {
		endTime = Time.realtimeSinceStartup;

		// For example, a start at 10.0 and an end at 48.5 gives 38.5, which wins under a 40-second
		// limit. With no start event since Reset, startTime is 0, so the whole time since startup
		// is measured.
		if((endTime - startTime) <= secondsMaxToWin) {
			Win();
		}else {
			Reset();
		}
	}
	#endregion
}
