/*
 * Counts mission-success events and declares the challenge won once the count reaches the
 * configured objective. Init subscribes OnUpdateEvent, Config sets the objective, and Reset zeroes
 * the count. Progress and the localized description read the same two fields.
 */
using System;


[Serializable]
public class C_FinishXMissions : Challenge {
	#region Members
	int objective;
	
	int current = 0;
	#endregion
	
	
	#region Listeners
	public override void Init() {
		this.type = ChallengeType.FinishXMissions;
		ChallengesManager.Instance.Listen(this, EventType.MISSION_SUCESS, OnUpdateEvent);
	}
	#endregion
	
	
	#region Configuration
	public Challenge Config(int objective) {
		this.objective = objective;
		
		return this;
	}
	#endregion
	
	
	#region Reset
	protected override void Reset() {
		current = 0;
	}
	#endregion
	
	
	#region Events
	/// <summary>
	/// Each MISSION_SUCESS event adds one; the event's contents are not inspected.
	/// </summary>
	void OnUpdateEvent(TrackingEvent evt) {
		current++;
		
		// The test is >=, so an objective of 0 wins on the first mission.
		if(current >= objective) {
			Win();
		}
	}
	#endregion
	
	
	#region Infos
	[NonSerialized]
	static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription(
		"Finish X missions",
		"Finis X missions",
		"Finalizar X misiones",
		"Finire X missioni",
		"Vollständige X missionen"
		);



	public override float GetProgression() {
		// A zero or reached objective reports 1 without dividing; otherwise 1 of 3 missions gives
		// about 0.33.
		if(objective == 0 || current >= objective) {
			return 1f;
		}
		
		return (float) current/(float) objective;
	}
	
	public override string Description {
		get {
			string localized_s = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
			// Every capital X in the localized text is replaced by the objective.
			return localized_s.Replace("X", objective.ToString());
		}
	}
	#endregion
}
