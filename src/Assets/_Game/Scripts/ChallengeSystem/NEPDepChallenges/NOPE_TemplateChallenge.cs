/*
 * Counts level ends reached without an enemy kill and calls Win once that count reaches the
 * objective. A kill zeroes the count and sets a flag, so the next level end only resets instead of
 * counting.
 */
using UnityEngine;

[System.Serializable]
public class C_TemplateChallenge : Challenge
{
	int objective;
	int counter;
	bool failCondition;

	public override void Init()
	{
		ChallengesManager.Instance.Listen(this, EventType.LEVEL_END, OnFinishLevel);
		ChallengesManager.Instance.Listen(this, EventType.KILL_ENEMY, OnEnemyKilled);
	}

	public void Config(int objective)
	{
		this.objective = objective;
	}

	protected override void Reset()
	{
		counter = 0;
		failCondition = false;
	}

	void OnFinishLevel(TrackingEvent evt)
	{
		if (failCondition)
		{
			Reset();
		}
		else
		{
			// With objective 2, levels played clean, with a kill, clean, clean give counts 1, 0,
			// 1, 2, and the last one wins.
			counter++;
			if (counter >= objective)
			{
				Win();
			}
		}
	}

	void OnEnemyKilled(TrackingEvent evt)
	{
		failCondition = true;
		counter = 0;
	}
}
