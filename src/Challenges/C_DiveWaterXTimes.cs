/*
 * Counts underwater events as dives and declares the challenge won once the count reaches the
 * configured target. Init subscribes OnUnderwater, Config sets the target, and Reset zeroes the
 * count. Progress and the localized description read the same two fields.
 */
using UnityEngine;
using System;


[Serializable]
public class C_DiveWaterXTimes : Challenge {
	#region Members
	private int nbDivesToWin;
	
	private int nbTimeDive = 0;
	#endregion
	
	
	#region Listeners
	public override void Init() {
		this.type = ChallengeType.DiveIntoWaterXTimes;
		ChallengesManager.Instance.Listen(this, EventType.UNDERWATER, OnUnderwater);
	}
	#endregion
	
	
	#region Configuration
	public Challenge Config(int nbDivesToWin) {
		this.nbDivesToWin = nbDivesToWin;
		
		return this;
	}
	#endregion
	
	
	#region Reset
	protected override void Reset() {
		nbTimeDive = 0;
	}
	#endregion
	
	
	#region Events
	/// <summary>
	/// Each UNDERWATER event counts as one dive; the event's contents are not inspected.
	/// </summary>
	void OnUnderwater(TrackingEvent evt) {
		nbTimeDive++;
		
		if(nbTimeDive >= nbDivesToWin) {
			Win();
		}
	}
	#endregion
	
	
	#region Infos
	[NonSerialized]
	static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription(
		"Dive X times",
		"Plonge X fois",
		"Bucear X veces",
		"Immergersi X volte",
		"Tauchen X mal"
		);






	public override float GetProgression() {
		// A zero or reached target reports 1 without dividing; otherwise 2 of 8 dives gives 0.25.
		if(nbDivesToWin == 0 || nbTimeDive >= nbDivesToWin) {
			return 1f;
		}
		
		return (float) nbTimeDive/(float) nbDivesToWin;
	}
	
	public override string Description {
		get {
			string localized_s = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
			// Every capital X in the localized text is replaced by the target number.
			return localized_s.Replace("X", nbDivesToWin.ToString());
		}
	}
	#endregion
}
