/*
 * Counts bird-frightened events and declares the challenge won once the count reaches the
 * configured target. Init subscribes OnBirdFrightened, Config sets the target, and Reset zeroes
 * the count. Progress and the localized description read the same two fields.
 */
using UnityEngine;
using System;


[Serializable]
public class C_FrightenXBirds : Challenge {
	#region Members
	private int nbBirdToWin;

	private int nbBirdFrightened = 0;
	#endregion


	#region Listeners
	public override void Init() {
		this.type = ChallengeType.FrightenXBirds;
		ChallengesManager.Instance.Listen(this, EventType.BIRD_FRIGHTENED, OnBirdFrightened);
	}
	#endregion


	#region Configuration
	public Challenge Config(int nbBirdToWin) {
		this.nbBirdToWin = nbBirdToWin;
		
		return this;
	}
	#endregion


	#region Reset
	protected override void Reset() {
		nbBirdFrightened = 0;
	}
	#endregion


	#region Events
	/// <summary>
	/// Each BIRD_FRIGHTENED event counts as one bird, whatever the event carries.
	/// </summary>
	void OnBirdFrightened(TrackingEvent evt) {
		nbBirdFrightened++;
		
		// The test is >=, so a target of 0 wins on the first bird.
		if(nbBirdFrightened >= nbBirdToWin) {
			Win();
		}
	}
	#endregion
	
	
	#region Infos
	[NonSerialized]
	static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription(
		"Frighten X birds",
		"Effraie X oiseaux",
		"asustar X pájaros",
		"Spaventare X uccelli",
		"erschrecken X vögel"
		);






	public override float GetProgression() {
		// A zero or reached target reports 1 without dividing; otherwise 3 of 12 birds gives 0.25.
		if(nbBirdToWin == 0 || nbBirdFrightened >= nbBirdToWin) {
			return 1f;
		}
		
		return (float) nbBirdFrightened/(float) nbBirdToWin;
	}
	
	public override string Description {
		get {
			string localized_s = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
			// Every capital X in the localized text is replaced by the target number.
			return localized_s.Replace("X", nbBirdToWin.ToString());
		}
	}
	#endregion
}
