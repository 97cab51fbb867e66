/*
 * Keeps the scene's long-run bonuses and a per-type cache of their current rewards, using the
 * invested amounts stored by LongRunProgression. Awake sets the static Instance, loads the saved
 * progression, then fills the cache. That order matters, because the cache reads invested amounts.
 * Investing updates the progression, saves it, rebuilds the cache and then removes the money.
 * Reward reads come from the cache and are not recomputed.
 */
using UnityEngine;
using System.Collections.Generic;

public class LongRunManager: MonoBehaviour
{
	public static LongRunManager Instance;
	
	public List<LongRunBonus> ExistingBonuses = new List<LongRunBonus>();
	
	public List<int> InvestedAmounts = new List<int>();

	// Reward cache system, indexed by bonus type
	private List<float> m_CachedRewards = new List<float>(32);


	private void Awake()
	{
		Instance = this;
		LongRunProgression.Load();
        CacheCurrentRewards();

    }
	
	/// <summary>
	/// Linear search that returns the first bonus whose Type matches, or null when none does.
	/// </summary>
	public LongRunBonus GetLongRunBonusFromType(LongRunBonusType t) {
		foreach (LongRunBonus lrb in ExistingBonuses) {
			if(lrb.Type.Equals(t)) {
				return lrb;
			}
		}
		
		return null;
	}
	

	
	
	public static int GetInvestedAmount(LongRunBonusType t) {
		return LongRunProgression.GetLRIndividualProgression(t).currentAmount;
	}
	
	public static void AddToInvestedAmount(LongRunBonusType t, int n) {
        if(GoogleAnalyticsV3.instance != null)
            GoogleAnalyticsV3.instance.LogEvent ("Upgrades", "Invest Orb", t.ToString(), (long)n);

		LongRunProgression.AddToInvestedAmount(t,n);
		LongRunProgression.Save();
		// Instance must already be set by Awake, since this static method reaches the cache
		// through it.
		Instance.CacheCurrentRewards();
		UserCollection.Instance.RemoveMoney(n, t.ToString(), true);
	}

    public void CacheCurrentRewards()
    {
        m_CachedRewards.Clear();
        // The cache is refilled with 32 zero slots, so any bonus type whose int value is 32 or
        // more would index past the end and throw.
        for (int i = 0; i < 32; i++)
        {
            m_CachedRewards.Add(0f);
        }
        foreach (LongRunBonus bonus in ExistingBonuses)
        {
            // Types with no entry in ExistingBonuses keep the reward 0.
            m_CachedRewards[(int)bonus.Type] = bonus.GetCurrentReward(LongRunProgression.GetInvestedAmount(bonus.Type));
        }
    }

    public float GetCurrentRewardFromType(LongRunBonusType t)
    {
        return m_CachedRewards[(int)t];
    }
}
