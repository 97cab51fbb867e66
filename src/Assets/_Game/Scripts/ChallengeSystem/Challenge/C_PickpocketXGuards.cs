/*
 * Wins at the end of a level if no enemy was killed since that level started. The LEVEL_START
 * handler clears the kill flag, any KILL_ENEMY event sets it, and the LEVEL_END handler checks it.
 */
using UnityEngine;

// Never kill guards
[System.Serializable]
public class C_PickpocketXGuards : Challenge
{
	bool enemyKilled;

	public override void Init()
	{
		ChallengesManager.Instance.Listen(this, EventType.LEVEL_START, OnStartLevel);
		ChallengesManager.Instance.Listen(this, EventType.LEVEL_END, OnFinishLevel);
		ChallengesManager.Instance.Listen(this, EventType.KILL_ENEMY, OnEnemyKilled);
	}

	protected override void Reset()
	{
		enemyKilled = false;
	}

	void OnStartLevel(TrackingEvent evt)
	{
		Reset();
	}

	void OnFinishLevel(TrackingEvent evt)
	{
		if (!enemyKilled)
		{
			Win();
		}
	}

	void OnEnemyKilled(TrackingEvent evt)
	{
		enemyKilled = true;
	}
}
