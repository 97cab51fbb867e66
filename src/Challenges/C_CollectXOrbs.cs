/*
 * Counts item-pickup events and declares the challenge won once the count reaches the configured
 * target. Init subscribes OnPickupItem, Config sets the target, and Reset zeroes the count.
 * Progress and the localized description read the same two fields.
 */
using System;


[Serializable]
public class C_CollectXOrbs : Challenge {
	#region Members
	private int nbOrbsToWin;
	
	private int nbOrbsPickedUp = 0;
	#endregion


	#region Listeners
	public override void Init() {
		this.type = ChallengeType.CollectXOrbs;
		ChallengesManager.Instance.Listen(this, EventType.PICKUP_ITEM, OnPickupItem);
	}
	#endregion


	#region Configuration
	public Challenge Config(int nbOrbsToWin) {
		this.nbOrbsToWin = nbOrbsToWin;
		
		return this;
	}
	#endregion


	#region Reset
	protected override void Reset() {
		nbOrbsPickedUp = 0;
	}
	#endregion


	#region Events
	/// <summary>
	/// The event's contents are ignored, so every PICKUP_ITEM event adds one, whatever was picked
	/// up.
	/// </summary>
	void OnPickupItem(TrackingEvent evt) {
		nbOrbsPickedUp++;
		
		if(nbOrbsPickedUp >= nbOrbsToWin) {
			Win();
		}
	}
	#endregion
	
	
	#region Infos
	[NonSerialized]
	static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription(
		"Collect X orbs",
		"Ramasse X diamants",
		"Recoger X diamantes",
		"Raccogli X diamanti",
		"Sammeln X diamanten"
		);






	public override float GetProgression() {
		// A zero or reached target reports 1 without dividing; otherwise 5 of 20 pickups gives
		// 0.25.
		if(nbOrbsToWin == 0 || nbOrbsPickedUp >= nbOrbsToWin) {
			return 1f;
		}
		
		return (float) nbOrbsPickedUp/(float) nbOrbsToWin;
	}
	
	public override string Description {
		get {
			string localized_s = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
			// Every capital X in the localized text is replaced by the target number.
			return localized_s.Replace("X", nbOrbsToWin.ToString());
		}
	}
	#endregion
}
