/*
 * Counts wall-break events and declares the challenge won once the count reaches the configured
 * target. Init subscribes OnBreak, Config sets the target, and Reset zeroes the count. Progress
 * and the localized description read the same two fields.
 */
using System;

[Serializable]
public class C_BreakXWalls : Challenge {
	#region Members
	private int nbBreakToWin;

	private int nbBrake = 0;
	#endregion


	#region Listeners
	public override void Init() {
		this.type = ChallengeType.BreakXWalls;
		ChallengesManager.Instance.Listen(this, EventType.BREAK, OnBreak);
	}
	#endregion


	#region Configuration
	public Challenge Config(int nbBreakToWin) {
		this.nbBreakToWin = nbBreakToWin;
		
		return this;
	}
	#endregion


	#region Reset
	protected override void Reset() {
		nbBrake = 0;
	}
	#endregion


	#region Events
	void OnBreak(TrackingEvent evt) {
		nbBrake++;
		
		// The test is >=, so a target of 0 wins on the first break.
		if(nbBrake >= nbBreakToWin) {
			Win();
		}
	}
	#endregion
	
	
	#region Infos
	[NonSerialized]
	static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription(
		"Break X walls",
		"Casse X murs",
		"Romper X paredes",
		"Rompere X muri",
		"Brechen X mal"
		);




	public override float GetProgression() {
		// A zero or reached target reports 1 without dividing; otherwise 1 of 4 breaks gives 0.25.
		if(nbBreakToWin == 0 || nbBrake >= nbBreakToWin) {
			return 1f;
		}
		
		return (float) nbBrake/(float) nbBreakToWin;
	}
	
	public override string Description {
		get {
			string localized_s = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
			// Every capital X in the localized text is replaced by the target number.
			return localized_s.Replace("X", nbBreakToWin.ToString());
		}
	}
	#endregion
}
