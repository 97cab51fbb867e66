/*
 * Counts dash events and declares the challenge won once the count reaches the configured target.
 * Init subscribes OnDash through ChallengesManager, Config sets the target, and Reset clears the
 * count. Progress, the localized description and the harder follow-up challenge are all derived
 * from the same two fields.
 */
using System;

[Serializable]
public class C_BlinkXTimes : Challenge {
	#region Members
	private int nbDashToWin;

	/// <summary>
	/// Cleared by Reset; this is the only value compared against nbDashToWin.
	/// </summary>
	private int nbDashed = 0;
	#endregion


	#region Listeners
	public override void Init() {
		this.type = ChallengeType.BlinkXTimes;
		ChallengesManager.Instance.Listen(this, EventType.DASH, OnDash);
	}
	#endregion


	#region Configuration
	public Challenge Config(int nbDashToWin) {
		this.nbDashToWin = nbDashToWin;
		
		return this;
	}
	#endregion


	#region Reset
	protected override void Reset() {
		nbDashed = 0;
	}
	#endregion


	#region Events
	void OnDash(TrackingEvent evt) {
		nbDashed++;
		
		// The test is >=, so a target of 0 wins on the first dash.
		if(nbDashed >= nbDashToWin) {
			Win();
		}
	}
	#endregion
	
	
	#region Infos
	[NonSerialized]
	static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription(
		"Dash X times",
		"Dash X fois",
		"Dash X veces",
		"Dash X volte",
		"Dash X mal"
		);






	/// <summary>
	/// Builds a new instance needing one more dash and paying five more money than this one's
	/// reward, e.g. target 4 with reward 10 gives target 5 with reward 15; Init is not called here.
	/// </summary>
	public override Challenge GetLevelUpChallenge() {
		return new C_BlinkXTimes().Config(nbDashToWin + 1)
			.AddReward(new Reward(reward.money + 5));
	}



	public override float GetProgression() {
		// A zero target or a reached target reports 1, which also avoids dividing by zero;
		// otherwise 3 of 5 dashes gives 0.6.
		if(nbDashToWin == 0 || nbDashed >= nbDashToWin) {
			return 1f;
		}
		
		return (float) nbDashed/(float) nbDashToWin;
	}


	public override string Description {
		get {
			string localized_s = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
			// Every capital X in the current language's text becomes the target, so a target of 3
			// turns "Dash X times" into "Dash 3 times".
			return localized_s.Replace("X", nbDashToWin.ToString());
		}
	}
	#endregion
}
