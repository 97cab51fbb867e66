/*
 * Counts every enemy kill event, whatever the manner of the kill, and calls Win once the count
 * reaches the target from Config. Reset zeroes the count.
 */
using UnityEngine;

[System.Serializable]
public class C_KnockOutXEnemies : Challenge
{
	int nbEnemiesTokill;
	int nbKilledEnemy;

	static ChallengeLocalizedDescription m_DescriptionLocalized;
	private static ChallengeLocalizedDescription MDescriptionLocalized => m_DescriptionLocalized ?? (m_DescriptionLocalized = new ChallengeLocalizedDescription("Attack X enemies", "Attaque X ennemis", "atacar X enemigos", "Attaccare X nemici", "Angriff X feinde"));

	public override void Init()
	{
		type = ChallengeType.KnockOutXEnemies;
		ChallengesManager.Instance.Listen(this, EventType.KILL_ENEMY, OnEnemyKilled);
	}

	public Challenge Config(int nbEnemiesTokill)
	{
		this.nbEnemiesTokill = nbEnemiesTokill;

		return this;
	}

	protected override void Reset()
	{
		nbKilledEnemy = 0;
	}

	void OnEnemyKilled(TrackingEvent evt)
	{
		nbKilledEnemy++;

		// With a target of 0, the first kill already wins.
		if (nbKilledEnemy >= nbEnemiesTokill)
		{
			Win();
		}
	}

	public override float GetProgression()
	{
		// Progress is the plain ratio, e.g. 3 of 10 kills gives 0.3; a target of 0 reports 1.
		if (nbEnemiesTokill == 0) return 1;

		return (float)nbKilledEnemy / (float)nbEnemiesTokill;
	}

	public override string Description
	{
		get
		{
			string s = MDescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
			return s.Replace("X", nbEnemiesTokill.ToString());
		}
	}
}
