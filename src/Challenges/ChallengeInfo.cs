/// <summary>
/// Record for one challenge type holding a started counter and the last challenge of that type
/// reported as succeeded. ChallengesManager builds one per listed type, and GetFinishedChallenges
/// replaces the last success through the method below.
/// </summary>
public class ChallengeInfo {

	public ChallengeType challengeType;

	public int nbChallengeStarted;

	public Challenge lastSuccessChallenge { get; private set; }


	public ChallengeInfo(ChallengeType challengeType) {
		this.challengeType = challengeType;
		this.lastSuccessChallenge = null;
		this.nbChallengeStarted = 0;
	}

	public void UpdateLastSuccessChallenge(Challenge lastChallenge) {
		this.lastSuccessChallenge = lastChallenge;
	}
}
